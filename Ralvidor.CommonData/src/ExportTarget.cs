using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where an export goes: a file here, or a file uploaded to the web service after it is written.
    /// </summary>
    [Flags]
    public enum ExportTarget
    {
        Local = 0x1,
        Online = 0x2
    }
}
