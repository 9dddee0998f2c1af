namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Gains come as raw bytes, one 8-bit value per input signal.
    /// </summary>
    public interface IInfoBoxGains
    {
        /// <summary>For each input signal, gains have a 8-bit value</summary>
        byte[] GetGains();
    }
}
