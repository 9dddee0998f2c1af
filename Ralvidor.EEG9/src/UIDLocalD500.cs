using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// The body electrodes' range (BIO, from 500): the ECG electrodes, ECG2 and ECG32 the next ones.
    /// </summary>
    public enum UIDLocalD500
    {
        Electrode_ECG = (int)UID.ECG,
        Electrode_ECG2 = Electrode_ECG + 1,
        Electrode_ECG32 = Electrode_ECG + 31
    }
}
