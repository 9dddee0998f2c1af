using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// The complex channels' range (COMPLEX, from 700): 101 ICA components, then 63 microphone/extra inputs.
    /// </summary>
    public enum UIDLocalD700
    {
        ICA00 = (int)UID.COMPLEX0,
        ICA100 = ICA00 + 100,
        MIC01 = ICA100 + 1,
        MIC63 = MIC01 + 62
    }
}
