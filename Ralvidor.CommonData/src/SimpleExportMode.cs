using System;

namespace Ralvidor.CommonData
{
    /// <summary>What an export reads (the montage's view or the recorded input), which channels, and how.</summary>
    [Flags]
    public enum SimpleExportMode
    {
        None = 0,
        ExportFromView = 1 << 0,
        ExportFromInput = 1 << 1,
        DisplayedChannels = 1 << 2,
        AllChannels = 1 << 3,
        /// <summary>The base fills each channel's data box segment by segment before the writer runs.</summary>
        IterationAllChannels = 1 << 4,
    }
}
