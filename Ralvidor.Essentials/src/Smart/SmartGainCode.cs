namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// What the service slots 9 and 18 of a 16 µV Smart packet carry, chosen by the packet's
    /// 3-bit sequence counter (0-7). Each slot's codes differ and fit in three bits; counter k carries the
    /// impedances of emitters 6k..6k+5 (E-referent group in slot 9, D-referent group in slot 18),
    /// then the ground impedance and the referent selection share counter 4 and the accelerometer
    /// takes counter 5.
    /// </summary>
    public enum SmartGainCode
    {
        Impedance_E_REF_E_G = 0,
        Impedance_E_REF_T_B = 1,
        Impedance_E_REF_T_F = 2,
        Impedance_E_REF_CEL5 = 3,
        Impedance_E_REF_E_GND = 4,
        AccelerometerData = 5,

        Impedance_D_REF_E_G = 0,
        Impedance_D_REF_T_B = 1,
        Impedance_D_REF_T_F = 2,
        Impedance_D_REF_CEL5 = 3,
        ReferenSelection = 4,
    }
}
