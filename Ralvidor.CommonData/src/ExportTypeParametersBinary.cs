/*
 * Export settings of the BinaryRalvidor file type, with nothing added to the base settings.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of the own binary format.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersBinary : ExportTypeParametersBase
    {
        /// <summary>
        /// Used by XmlSerializer. The extension stays null, and Validate leaves a null extension
        /// unchanged.
        /// </summary>
        public ExportTypeParametersBinary()
            : base(ForeignDataFileType.BinaryRalvidor, null)
        {
        }

        public ExportTypeParametersBinary(string Extention)
            : base(ForeignDataFileType.BinaryRalvidor, Extention)
        {
        }
    }
}
