using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of WinHRV.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersWinHRV : ExportTypeParametersBase
    {
        /// <summary>The heart channel to export; CHANNEL_INVALID lets the export find it.</summary>
        [System.Xml.Serialization.XmlAttribute]
        public Ralvidor.Essentials.UID ChannelUID = Ralvidor.Essentials.UID.CHANNEL_INVALID;

        public Ralvidor.Essentials.UID GetUID()
        {
            return ChannelUID;
        }

        public ExportTypeParametersWinHRV()
            : base(ForeignDataFileType.Foreign_WinHRV, null)
        {
        }

        public ExportTypeParametersWinHRV(string Extention)
            : base(ForeignDataFileType.Foreign_WinHRV, Extention)
        {
        }
    }
}
