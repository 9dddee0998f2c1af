using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of DICOM.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersDICOM : ExportTypeParametersBase
    {
        public ExportTypeParametersDICOM()
            : base(ForeignDataFileType.Dicom, null)
        {
        }

        public ExportTypeParametersDICOM(string Extention)
            : base(ForeignDataFileType.Dicom, Extention)
        {
        }
    }
}
