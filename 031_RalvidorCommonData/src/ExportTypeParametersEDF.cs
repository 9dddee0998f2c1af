using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of EDF.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersEDF : ExportTypeParametersBase
    {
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
