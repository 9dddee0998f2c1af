using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A camera or microphone chosen for recording, and the slot it serves.
    /// </summary>
    [Serializable]
    public class MediaDeviceDescription : MediaDeviceParametersBase
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public MediaDeviceRole Role;

        /// <summary>A role outside the known slots falls back to Unused.</summary>
        public void Validate()
        {
            if (!Enum.IsDefined(typeof(MediaDeviceRole), Role)) Role = MediaDeviceRole.Unused;
        }
    }
}
