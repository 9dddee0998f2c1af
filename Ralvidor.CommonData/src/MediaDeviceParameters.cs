using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>The settings a document keeps for one media device, under its own device ID.</summary>
    [Serializable]
    public class MediaDeviceParameters : MediaDeviceParametersBase
    {
        [XmlAttribute]
        public string DeviceID;

        [XmlAttribute]
        public string Name;

        public MediaDeviceParameters()
        {
        }

        public MediaDeviceParameters(MediaDeviceDescription Description)
        {
            Name = Description.Name;
            DeviceType = Description.DeviceType;
            Location = Description.Location;
            DeviceUri = Description.DeviceUri;
            DeviceUri_ = Description.DeviceUri_;
        }

        /// <summary>The device's name, else the base description.</summary>
        public override string GetDescription()
        {
            return string.IsNullOrEmpty(Name) ? base.GetDescription() : Name;
        }

        /// <summary>The prefix of the device IDs of one device kind.</summary>
        public static string GetDeviceTypePrefix(MediaDeviceDescriptionType DeviceType)
        {
            switch (DeviceType)
            {
                case MediaDeviceDescriptionType.Microphone: return "MIC";
                case MediaDeviceDescriptionType.CameraOnvif: return "ONVIF";
                case MediaDeviceDescriptionType.Test: return "TEST";
                default: return "CAM";
            }
        }
    }
}
