using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of the own record format.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersGARLARA : ExportTypeParametersBase
    {
        public ExportTypeParametersGARLARA()
            : base(ForeignDataFileType.GARLARA, null)
        {
        }

        public ExportTypeParametersGARLARA(string Extention)
            : base(ForeignDataFileType.GARLARA, Extention)
        {
        }
    }
}
