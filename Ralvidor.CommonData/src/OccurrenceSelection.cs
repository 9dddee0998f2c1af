using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An occurrence picked in an interval tree, kept by its kind, text and start so that it can be
    /// found again in the recording.
    /// </summary>
    [Serializable]
    public class OccurrenceSelection
    {
        public GlobalOccurrenceType GlobalType { get; set; }

        public string Text { get; set; }

        public long ExpandedOffsetStart { get; set; }

        /// <summary>Where the occurrence's tail ends, when it has one.</summary>
        public long ExpandedOffsetStop { get; set; }

        public OccurrenceSelection()
        {
        }

        public OccurrenceSelection(GlobalOccurrenceType GlobalType, string Text, long ExpandedOffsetStart)
        {
            this.GlobalType = GlobalType;
            this.Text = Text;
            this.ExpandedOffsetStart = ExpandedOffsetStart;
        }
    }
}
