using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of the own record format.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersGARLARA : ExportTypeParametersBase
    {
        /// <summary>The recording's video files are copied beside the exported document.</summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool MediaExportEnabled = true;

        /// <summary>A 250 Hz recording is written at this rate (250, 500, 750, 1000 or 2000); any other value keeps its rate.</summary>
        [System.Xml.Serialization.XmlAttribute]
        public int OverideSamplingRate;

        public ExportTypeParametersGARLARA()
            : base(ForeignDataFileType.GARLARA, null)
        {
        }

        public ExportTypeParametersGARLARA(string Extention)
            : base(ForeignDataFileType.GARLARA, Extention)
        {
        }
    }
}
