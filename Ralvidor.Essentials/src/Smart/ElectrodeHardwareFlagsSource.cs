/*
 * Sources of an electrode flags change; the explicit values 5 to 11 continue the implicit 0 to 4
 * without a gap.
 */
namespace Ralvidor.Essentials.Smart
{
    public enum ElectrodeHardwareFlagsSource
    {
        Forced,
        PrepareInputStart,
        PrepareInputStop,
        Event,
        Start,

        // names other parts use
        DerivedFromResource = 5,
        DeviceChange = 6,
        DeviceStart = 7,
        Montage = 8,
        ReopenInput = 9,
        Review = 10,
        UserInterface = 11,
    }
}
