using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of compressed MKV video.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersVideo : ExportTypeParametersBase
    {
        public ExportTypeParametersVideo()
            : base(ForeignDataFileType.VideoCompressedMkv, null)
        {
        }

        public ExportTypeParametersVideo(string Extention)
            : base(ForeignDataFileType.VideoCompressedMkv, Extention)
        {
        }
    }
}
