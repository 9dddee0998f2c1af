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

        /// <summary>Identifies the device with its address and login, so that two entries of one camera differ by login.</summary>
        [XmlAttribute]
        public string InstanceID;

        [XmlAttribute]
        public string LoginStr;

        [XmlAttribute]
        public string PasswordStr;

        /// <summary>Wait (ms) before connecting to the device.</summary>
        [XmlAttribute]
        public int DelayMilliseconds;

        /// <summary>Added by the user by its address rather than found.</summary>
        [XmlAttribute]
        public bool Manual;

        /// <summary>The stream profile chosen on the device; null for its default.</summary>
        public MediaDeviceProfile MediaProfile;

        /// <summary>The device answered the last search.</summary>
        [XmlIgnore]
        public bool Available;

        /// <summary>The address the device is reached by.</summary>
        [XmlIgnore]
        public string _deviceUri { get { return DeviceUri_; } set { DeviceUri_ = value; } }

        public void GenerateInstanceID()
        {
            InstanceID = (DeviceUri_ ?? "") + "|" + (LoginStr ?? "");
        }

        /// <summary>A role outside the known slots falls back to Unused.</summary>
        public void Validate()
        {
            if (!Enum.IsDefined(typeof(MediaDeviceRole), Role)) Role = MediaDeviceRole.Unused;
        }
    }
}
