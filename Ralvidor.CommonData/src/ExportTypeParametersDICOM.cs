using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of DICOM.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersDICOM : ExportTypeParametersBase
    {
        /// <summary>The size of the image taken of the EEG, in pixels.</summary>
        [System.Xml.Serialization.XmlAttribute]
        public int ImageWidth = 1920;

        [System.Xml.Serialization.XmlAttribute]
        public int ImageHeight = 1080;

        /// <summary>The text the image carries (its Text Value element).</summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Descriptions = "";

        public ExportTypeParametersDICOM()
            : base(ForeignDataFileType.Dicom, null)
        {
        }

        public ExportTypeParametersDICOM(string Extention)
            : base(ForeignDataFileType.Dicom, Extention)
        {
        }
    }
}
