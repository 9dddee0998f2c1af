/*
 * Extra battery states with None as zero; ExternalPower is 1 and Charging is 2.
 */
namespace Ralvidor.Essentials.Smart
{
    public enum BatteryExtraFlags
    {
        None = 0,
        ExternalPower = 1,
        Charging = 2
    }
}
