/*
 * Impedance assembly states; OFF, value 0, is the only member and default.
 */
namespace Ralvidor.CommonData
{
    public enum ImpedanceAssemblyState
    {
        OFF = 0,
    }
}
