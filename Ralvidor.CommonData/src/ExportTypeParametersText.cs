using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of plain text.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersText : ExportTypeParametersBaseEx
    {
        /// <summary>The file starts with the patient and recording header.</summary>
        [XmlAttribute]
        public bool HeaderEnabled = true;

        public ExportTypeParametersText()
            : base(ForeignDataFileType.TXT, null)
        {
        }

        public ExportTypeParametersText(string Extention)
            : base(ForeignDataFileType.TXT, Extention)
        {
        }

        protected ExportTypeParametersText(ForeignDataFileType DataType, string Extention)
            : base(DataType, Extention)
        {
        }
    }
}
