/*
 * Export settings of the Test file type; both constructors set DataType to Test.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of the test format.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersTest : ExportTypeParametersBase
    {
        public ExportTypeParametersTest()
            : base(ForeignDataFileType.Test, null)
        {
        }

        /// <summary>
        /// A given extension without a leading dot gets one only when Validate runs.
        /// </summary>
        public ExportTypeParametersTest(string Extention)
            : base(ForeignDataFileType.Test, Extention)
        {
        }
    }
}
