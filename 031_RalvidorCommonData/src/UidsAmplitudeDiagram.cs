using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Identifiers of the curves the amplitude diagram trend can draw.
    /// </summary>
    public static class UidsAmplitudeDiagram
    {
        public const UID Power = (UID)0x7F01;
        public const UID FCS = (UID)0x7F02;
        public const UID FFT_CH1 = (UID)0x7F03;
    }
}
