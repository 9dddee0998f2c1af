using System.Collections;
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The impedances of a device's electrodes, found by logical UID, with the threshold and the
    /// restrictions they are judged by.
    /// </summary>
    public class ImpedanceElementArray : IEnumerable<ImpedanceElement>
    {
        private readonly List<ImpedanceElement> elements = new List<ImpedanceElement>();
        private readonly Dictionary<UID, ImpedanceElement> byUID = new Dictionary<UID, ImpedanceElement>();

        /// <summary>The montage's electrodes, to find an electrode for a physical contact.</summary>
        public List<Electrode> ElectrodeList;

        public int ActiveImpedanceThresholdValue;

        public ImpedanceRestrictionCode ImpedanceRestrictions;

        public ImpedanceElementArray(List<Electrode> ElectrodeList, IEnumerable<ImpedanceElement> Elements)
        {
            this.ElectrodeList = ElectrodeList;
            if (Elements != null)
            {
                foreach (ImpedanceElement e in Elements) Add(e);
                PrepareIndices();
            }
        }

        public void Add(ImpedanceElement element)
        {
            elements.Add(element);
        }

        /// <summary>Orders the elements as the device sends them and indexes them by UID.</summary>
        public void PrepareIndices()
        {
            elements.Sort((a, b) => a.UIDIndex.CompareTo(b.UIDIndex));
            byUID.Clear();
            foreach (ImpedanceElement e in elements)
            {
                if (!byUID.ContainsKey(e.LogicalUID)) byUID.Add(e.LogicalUID, e);
            }
        }

        public ImpedanceElement GetElement(UID uid)
        {
            ImpedanceElement e;
            return byUID.TryGetValue(uid, out e) ? e : elements.Find(x => x.LogicalUID == uid);
        }

        /// <summary>Forgets every measured value.</summary>
        public void Reset()
        {
            foreach (ImpedanceElement e in elements)
            {
                e.ResultValue = 0;
                e.PreliminaryValue = 0;
                e.Over_Critical = false;
                e.SpecialValue = false;
            }
        }

        /// <summary>The impedance of the ground electrode (0 when not measured).</summary>
        public double GNDValue
        {
            get { ImpedanceElement e = GetElement(UID.GND); return e != null ? e.ResultValue : 0; }
        }

        /// <summary>The impedance of the hardware referent (0 when not measured).</summary>
        public double HardwareReferentValue
        {
            get { ImpedanceElement e = elements.Find(x => x.HardwareReferent); return e != null ? e.ResultValue : 0; }
        }

        public IEnumerator<ImpedanceElement> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }
}
