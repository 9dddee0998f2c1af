using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of plain text.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersText : ExportTypeParametersBase
    {
        public ExportTypeParametersText()
            : base(ForeignDataFileType.TXT, null)
        {
        }

        public ExportTypeParametersText(string Extention)
            : base(ForeignDataFileType.TXT, Extention)
        {
        }
    }
}
