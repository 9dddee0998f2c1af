using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of comma-separated values: the column divider and the decimal mark.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersCSV : ExportTypeParametersText
    {
        [XmlAttribute]
        public string Divider;

        [XmlAttribute]
        public string DecimalSepatorOverride;

        public ExportTypeParametersCSV()
            : base(ForeignDataFileType.CSV, null)
        {
        }

        public ExportTypeParametersCSV(string Extention)
            : base(ForeignDataFileType.CSV, Extention)
        {
        }
    }
}
