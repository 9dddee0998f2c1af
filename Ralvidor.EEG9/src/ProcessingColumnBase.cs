/*
 * Shared base for processing columns: it holds the index, enabled state and texts, and derives a
 * shortened display title whenever Title is assigned.
 */
using System;

namespace Ralvidor.EEG9
{
    public class ProcessingColumnBase
    {
        public Ralvidor.CommonData.ColumnEnabledState EnabledState;

        public int Index;
        public string _title;
        public string Title 
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                CompactTitle = value;
                // A title longer than CompactTitleLengthMax keeps its first max-3 characters plus
                // an ellipsis; with 21, a 30-character title becomes 18 characters and "…".
                // Changing the maximum later does not recompute CompactTitle.
                if ((!string.IsNullOrEmpty(CompactTitle))
                    &&
                    (CompactTitle.Length > CompactTitleLengthMax))
                {
                    CompactTitle = CompactTitle.Substring(0, CompactTitleLengthMax - 3) + "…";
                }
            }
        }

        public string CompactTitle { get; private set; }

        public int CompactTitleLengthMax = 21;

        public string SubTitle;
        public string Description;
    }
}
