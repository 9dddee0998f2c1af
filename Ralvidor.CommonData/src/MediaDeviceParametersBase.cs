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

        /// <summary>The device's address; kept in DeviceUri_ (null when that is empty or no URI).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public Uri DeviceUri
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(DeviceUri_, UriKind.RelativeOrAbsolute, out uri) && DeviceUri_.Length > 0 ? uri : null;
            }
            set { DeviceUri_ = value == null ? null : value.OriginalString; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string DeviceUri_;

        /// <summary>The caption text of the device: its location, else its kind.</summary>
        public virtual string GetDescription()
        {
            return string.IsNullOrEmpty(Location) ? DeviceType.ToString() : Location;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
