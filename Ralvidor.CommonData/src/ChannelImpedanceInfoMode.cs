/*
 * Lists thirteen impedance-information modes of a channel as plain values 0 to 12, not flags, so
 * each value stands alone.
 */
namespace Ralvidor.CommonData
{
    public enum ChannelImpedanceInfoMode
    {
        SPLITTED = 0,
        UNITED = 1,
        NONE = 2,
        RealtimeImpedance = 3,
        NoImpedance = 4,
        Disable = 5,
        Bipolar = 6,
        Visible = 7,
        Absent = 8,
        ActiveOnly = 9,
        ActiveAndAux = 10,
        None = 11,
        Commutated = 12,
    }
}
