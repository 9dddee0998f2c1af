using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Common base of the media device settings.
    /// </summary>
    [Serializable]
    public class MediaDeviceParametersBase : ICloneable
    {
        [System.Xml.Serialization.XmlAttribute]
        public MediaDeviceDescriptionType DeviceType;

        [System.Xml.Serialization.XmlAttribute]
        public string Location;

        [System.Xml.Serialization.XmlAttribute]
        public string DeviceUri;

        [System.Xml.Serialization.XmlAttribute]
        public string DeviceUri_;

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
