using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An ICA mode and the window it is shown in (-1 = none).
    /// </summary>
    [Serializable]
    public class ICAModeDescription
    {
        [XmlAttribute]
        public ICAMode Mode;

        [XmlAttribute]
        public int WindowsMode = -1;

        public ICAModeDescription()
        {
        }

        public ICAModeDescription(ICAMode Mode)
        {
            this.Mode = Mode;
        }

        public ICAModeDescription(ICAMode Mode, int WindowsMode)
        {
            this.Mode = Mode;
            this.WindowsMode = WindowsMode;
        }
    }
}
