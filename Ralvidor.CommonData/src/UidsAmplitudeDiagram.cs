using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The curves of the amplitude diagram trend that the library's standard and extended board
    /// layouts show (power, FCS, the FFT of the first channel): all drawn from the lead the slot is
    /// calculated on. They name no lead of the UID table, so a slot given them takes its lead as a
    /// slot with no lead chosen does, the view's first (the channel selector chooses another).
    /// </summary>
    public static class UidsAmplitudeDiagram
    {
        public const UID Power = UID.Undefined;
        public const UID FCS = UID.Undefined;
        public const UID FFT_CH1 = UID.Undefined;
    }
}
