/*
 * B2Generators has the value zero, so it is the default configuration.
 */
namespace Ralvidor.CommonData
{
    public enum ElectrodeConfiguration
    {
        B2Generators = 0,
    }
}
