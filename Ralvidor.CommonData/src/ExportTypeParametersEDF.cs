using System;
using System.Xml.Serialization;
using Ralvidor.Converters.EDF;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of EDF: plain EDF or EDF+, and whether EDF+ carries the events as annotations.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersEDF : ExportTypeParametersBaseEx
    {
        [XmlAttribute]
        public EDFFormatMode FormatMode = EDFFormatMode.EDFPlus;

        [XmlAttribute]
        public bool AnnotationsEnabled = true;

        public ExportTypeParametersEDF()
            : base(ForeignDataFileType.Foreign_EDF, null)
        {
        }

        public ExportTypeParametersEDF(string Extention)
            : base(ForeignDataFileType.Foreign_EDF, Extention)
        {
        }
    }
}
