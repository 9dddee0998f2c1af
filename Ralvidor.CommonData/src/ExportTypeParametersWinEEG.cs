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

        /// <summary>
        /// A WinEEG file holds the recorded input (its channels, their montage beside them): the
        /// writer reads it from the input, whatever the raw data setting.
        /// </summary>
        public override SimpleExportMode GetSimpleExportMode()
        {
            return SimpleExportMode.ExportFromInput | SimpleExportMode.AllChannels;
        }
    }
}
