using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A test of a biofeedback protocol: its channels and its formula.
    /// </summary>
    [Serializable]
    public class BioProtocolTest : ICloneable
    {
        [XmlElement("Channel")]
        public List<BioTestChannelConfig> ChannelConfigList = new List<BioTestChannelConfig>();

        public BioTestFormula Formula;

        /// <summary>How strongly the feedback value is smoothed.</summary>
        [XmlAttribute]
        public int SmoothFactor;

        /// <summary>Whether the feedback rewards the formula's value above or below its threshold.</summary>
        [XmlAttribute]
        public BioTrackingMode TrackingMode;

        /// <summary>
        /// The channel numbered ChannelID (-1: the first channel); with Create it is added when
        /// missing, channel 0 for -1.
        /// </summary>
        public BioTestChannelConfig GetChannelConfig(int ChannelID, bool Create)
        {
            if (ChannelID < 0)
                return GetAnyChannelConfig(Create);
            BioTestChannelConfig config = ChannelConfigList.Find(x => x.ChID == ChannelID);
            if (config == null && Create)
            {
                config = new BioTestChannelConfig(ChannelID);
                ChannelConfigList.Add(config);
            }
            return config;
        }

        /// <summary>The first channel of the test; with Create channel 0 is added to a test without one.</summary>
        public BioTestChannelConfig GetAnyChannelConfig(bool Create)
        {
            if (ChannelConfigList.Count == 0 && Create)
                ChannelConfigList.Add(new BioTestChannelConfig(0));
            return (ChannelConfigList.Count > 0) ? ChannelConfigList[0] : null;
        }

        /// <summary>A copy with its own channels and formula.</summary>
        public object Clone()
        {
            BioProtocolTest result = (BioProtocolTest)MemberwiseClone();
            result.ChannelConfigList = ChannelConfigList.ConvertAll(x => (BioTestChannelConfig)x.Clone());
            if (Formula != null) result.Formula = (BioTestFormula)Formula.Clone();
            return result;
        }
    }
}
