using System;
using System.ComponentModel.Composition;
using MediaLibraryContracts;

namespace MediaLibrary
{
    /// <summary>
    /// Exports a video maker through MEF with the file extension it writes as metadata.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class VideoMakerExportAttribute : ExportAttribute
    {
        public VideoMakerExportAttribute(string extension)
            : base(typeof(IVideoMaker))
        {
            Extension = extension;
        }

        public string Extension { get; private set; }
    }
}
