using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of comma-separated values.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersCSV : ExportTypeParametersBase
    {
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
