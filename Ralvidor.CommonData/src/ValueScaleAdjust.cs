/*
 * Holds a trend slot's value scale as a list with one entry for each dimension, serialized as
 * repeated Value elements. Clone gives the copy its own list and its own entries, so editing the
 * copy leaves the original alone.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>The value scale of a trend slot, one value a dimension.</summary>
    [Serializable]
    public class ValueScaleAdjust : ICloneable
    {
        [XmlElement("Value")]
        public List<ValueScaleAdjustValue> __Values = new List<ValueScaleAdjustValue>();

        /// <summary>
        /// Counts a missing list as zero dimensions.
        /// </summary>
        [XmlIgnore]
        public int Dimensions { get { return __Values == null ? 0 : __Values.Count; } }

        public ValueScaleAdjustValue this[int Index]
        {
            get { return __Values[Index]; }
        }

        public object Clone()
        {
            ValueScaleAdjust result = (ValueScaleAdjust)MemberwiseClone();
            // A null list stays null in the copy, because MemberwiseClone copied only the
            // reference.
            if (__Values != null)
            {
                result.__Values = new List<ValueScaleAdjustValue>();
                foreach (ValueScaleAdjustValue v in __Values)
                    result.__Values.Add(new ValueScaleAdjustValue { Value = v.Value, DefaultValue = v.DefaultValue });
            }
            return result;
        }
    }
}
