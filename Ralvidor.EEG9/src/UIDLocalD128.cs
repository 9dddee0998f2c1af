using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// The scalp sites' range (from 128): F3 through TP9.
    /// </summary>
    public enum UIDLocalD128
    {
        F3_D = (int)UID.F3,
        TP9_A = (int)UID.TP9
    }
}
