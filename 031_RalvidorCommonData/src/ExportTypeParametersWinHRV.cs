using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of WinHRV.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersWinHRV : ExportTypeParametersBase
    {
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
