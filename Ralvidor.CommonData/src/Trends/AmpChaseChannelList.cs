using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData.Trends
{
    /// <summary>The amplitude tracks the chaser trend follows, each on its channel.</summary>
    [Serializable]
    public class AmpChaseChannelList : ICloneable
    {
        [XmlElement("Track")]
        public List<AmpChaseTrackParameters> Items = new List<AmpChaseTrackParameters>();

        /// <summary>The tracks of the channels among the given UIDs (a bank's channel and its referent).</summary>
        public List<AmpChaseTrackParameters> GetAmpChaseTrackParametersList(List<UID> UIDs)
        {
            return Items.FindAll(item => UIDs != null && UIDs.Contains(item.UID));
        }

        public object Clone()
        {
            var result = new AmpChaseChannelList();
            foreach (AmpChaseTrackParameters item in Items) result.Items.Add((AmpChaseTrackParameters)item.Clone());
            return result;
        }
    }
}
