using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A way of writing exported video: its Id, a name shown to the user, and the encoders of its
    /// streams.
    /// </summary>
    public class MuxingProfile
    {
        public MuxingProfile()
        {
        }

        public MuxingProfile(string Id, params object[] Encoders)
        {
            this.Id = Id;
            EncoderList.AddRange(Encoders);
        }

        [XmlAttribute]
        public string Id;

        /// <summary>Empty: the dialog names the profile by its Id and first video encoder.</summary>
        [XmlAttribute]
        public string Name;

        [XmlArrayItem(typeof(VideoEncoderDescription))]
        public List<object> EncoderList = new List<object>();
    }
}
