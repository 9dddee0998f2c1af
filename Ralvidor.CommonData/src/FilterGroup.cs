using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>The filters of one displayed channel: low-pass, high-pass and notch sections, and inversion.</summary>
    public class FilterGroup
    {
        public Biquad[] LowFilter;
        public HighPassFilter HighFilter;
        public List<Biquad> NotchFilterList;
        public bool Inverted;
        public FilterState State = FilterState.Ready;

        public IEnumerable<Biquad> Sections(bool Low, bool High, bool Notch)
        {
            if (High && HighFilter != null) foreach (var s in HighFilter) yield return s;
            if (Low && LowFilter != null) foreach (var s in LowFilter) yield return s;
            if (Notch && NotchFilterList != null) foreach (var s in NotchFilterList) yield return s;
        }

        /// <summary>A new state restarts the sections; Ready keeps them as they are.</summary>
        public void SetState(FilterState State)
        {
            this.State = State;
            if (State != FilterState.Ready)
                foreach (var s in Sections(true, true, true)) s.Reset();
        }

        public FilterHistoryData GetHistoryData()
        {
            var states = new List<double[]>();
            foreach (var s in Sections(true, true, true)) states.Add(s.GetState());
            return new FilterHistoryData { States = states.ToArray() };
        }

        /// <summary>Restores the section states; a history of another shape restarts them.</summary>
        public void SetHistoryData(FilterHistoryData Data)
        {
            var sections = new List<Biquad>(Sections(true, true, true));
            bool fits = Data != null && Data.States != null && Data.States.Length == sections.Count;
            for (int i = 0; i < sections.Count; i++)
                sections[i].SetState(fits ? Data.States[i] : null);
            State = FilterState.Adapted;
        }
    }
}
