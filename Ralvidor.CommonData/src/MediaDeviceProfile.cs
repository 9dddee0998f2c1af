using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A stream profile of a network camera, kept by its id.
    /// </summary>
    [Serializable]
    public class MediaDeviceProfile
    {
        [XmlAttribute]
        public string Id;

        [XmlAttribute]
        public string Name;
    }
}
