/*
 * Enumerates a media window's display size and whether it shows capture, playback or blank
 * content.
 */
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    public enum MediaWindowMode
    {
        Unknown = 0,
        Standart,
        FullScreen
    }
    public enum MediaWindowTransmissionMode
    { 
        Unknown = 0,
        Capture,
        Playback,
        Blank
    }
}
