/*
 * Export settings of the Foreign_BrainLoc file type, with no options beyond the base settings.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of BrainLoc.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersBrainLoc : ExportTypeParametersBase
    {
        /// <summary>
        /// XmlSerializer uses this constructor. The extension stays null until set or read from
        /// XML.
        /// </summary>
        public ExportTypeParametersBrainLoc()
            : base(ForeignDataFileType.Foreign_BrainLoc, null)
        {
        }

        public ExportTypeParametersBrainLoc(string Extention)
            : base(ForeignDataFileType.Foreign_BrainLoc, Extention)
        {
        }
    }
}
