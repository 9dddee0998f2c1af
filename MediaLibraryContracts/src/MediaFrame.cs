using System.Runtime.InteropServices;

namespace MediaLibraryContracts
{
    /// <summary>
    /// A decoded frame as the sources hand it on; its pts carries the time in milliseconds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MediaFrame : AvFrame
    {
        public long Timestamp
        {
            get { return pts; }
            set { pts = value; }
        }
    }
}
