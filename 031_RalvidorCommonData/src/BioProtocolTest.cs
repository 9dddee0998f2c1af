using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A test of a biofeedback protocol: its channels and its formula.
    /// </summary>
    [Serializable]
    public class BioProtocolTest
    {
        [XmlElement("Channel")]
        public List<BioTestChannelConfig> ChannelConfigList = new List<BioTestChannelConfig>();

        public BioTestFormula Formula;
    }
}
