using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Which EEGStudio programs are installed: recording (Aquistion), processing, or both.
    /// </summary>
    [Flags]
    public enum EEGStudioMode
    {
        None = 0,
        Aquistion = 1,
        Process = 2,
        Both = Aquistion | Process,
    }
}
