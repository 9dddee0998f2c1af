using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// The EMG electrodes, left through right.
    /// </summary>
    public enum UIDLocalD640
    {
        EMG_Left = (int)UID.EMG_L,
        EMG_Right = (int)UID.EMG_R
    }
}
