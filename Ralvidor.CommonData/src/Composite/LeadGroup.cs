using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData.Composite
{
    /// <summary>Display and filter settings shared by the leads of one group. ID 0 is the master group.</summary>
    [Serializable]
    public class LeadGroup : ICloneable
    {
        [XmlAttribute]
        public int ID;
        public SoftFilter LowCut;
        public SoftFilter HighCut;
        public SoftFilter Notch;
        [XmlAttribute]
        public GainCode Gain;
        [XmlAttribute]
        public bool Inverted;
        [XmlAttribute]
        public bool SensitivityLocked;

        /// <summary>How many leads the group manager has given this group (see LeadGroupManager.IncorporateGroup).</summary>
        [XmlIgnore]
        public int RefCount;

        /// <summary>True when both groups filter, scale and invert alike (IDs aside).</summary>
        public bool SettingsEqual(LeadGroup other)
        {
            return other != null && LowCut == other.LowCut && HighCut == other.HighCut && Notch == other.Notch &&
                Gain == other.Gain && Inverted == other.Inverted && SensitivityLocked == other.SensitivityLocked;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
