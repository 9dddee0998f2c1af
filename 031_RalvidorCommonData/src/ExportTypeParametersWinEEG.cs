using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of WinEEG.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersWinEEG : ExportTypeParametersBase
    {
        public ExportTypeParametersWinEEG()
            : base(ForeignDataFileType.Foreign_WinEEG, null)
        {
        }

        public ExportTypeParametersWinEEG(string Extention)
            : base(ForeignDataFileType.Foreign_WinEEG, Extention)
        {
        }
    }
}
