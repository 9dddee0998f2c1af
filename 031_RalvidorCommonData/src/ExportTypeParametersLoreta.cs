using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of LORETA.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersLoreta : ExportTypeParametersBase
    {
        public ExportTypeParametersLoreta()
            : base(ForeignDataFileType.LORETA, null)
        {
        }

        public ExportTypeParametersLoreta(string Extention)
            : base(ForeignDataFileType.LORETA, Extention)
        {
        }
    }
}
