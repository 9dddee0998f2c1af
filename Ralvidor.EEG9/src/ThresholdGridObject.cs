/*
 * Holds one threshold band as shown in a ThresholdGridEditor row: its on/off flag, its lower and
 * upper bounds, its colour and its line-wideness factor. It exposes the wideness as its single
 * listed integer property and treats a band as valid only when its lower bound is strictly below
 * its upper bound.
 */
using System;
using System.Drawing;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    using Ralvidor.EEG9.GridEditor;

    class ThresholdGridObject : GridEditorObject, IListedGridProperty
    {
        public bool Using { get; set; }
        public decimal RangeFrom { get; set; }
        public decimal RangeTo { get; set; }
        public Color ElementColor { get; set; }
        public int LineWidenessFactor { get; set; }
        #region Interface IListedGridProperty
        /// <summary>
        /// Index is ignored; LineWidenessFactor is the only listed property.
        /// </summary>
        public int GetListedProperty(int Index)
        {
            return LineWidenessFactor;
        }
        public void SetListedProperty(int Index, int Value)
        {
            LineWidenessFactor = Value;
        }
        /// <summary>
        /// 50 is the same fallback wideness the editor uses.
        /// </summary>
        public int GetDefaultValue(int Index)
        {
            return 50;
        }
        #endregion
        public override bool IsUsing()
        {
            return Using;
        }
        /// <summary>
        /// An empty band, where From equals To, counts as invalid, as does an inverted one.
        /// </summary>
        public override bool IsValid()
        {
            if (RangeFrom >= RangeTo)
                return false;
            return true;
        }

        public override string ToString()
        {
            return Using.ToString() + " " + RangeFrom.ToString() + "-" + RangeTo.ToString();
        }
    }
}
