/*
 * Export settings of the SLORETA file type; both constructors set DataType to SLORETA.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of sLORETA.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersSLoreta : ExportTypeParametersBase
    {
        /// <summary>
        /// This parameterless form, needed for XML reading, leaves the extension null.
        /// </summary>
        public ExportTypeParametersSLoreta()
            : base(ForeignDataFileType.SLORETA, null)
        {
        }

        public ExportTypeParametersSLoreta(string Extention)
            : base(ForeignDataFileType.SLORETA, Extention)
        {
        }
    }
}
