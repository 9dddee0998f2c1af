/*
 * Lists eight consecutive 16-bit version codes, 0x0106 to 0x010D, which is 262 to 269; any other
 * value casts without error but has no name.
 */
namespace Ralvidor.Converters.WinHRV
{
    internal enum HRVResourceVersion : short
    {
        REG_VERSION_ELREVEX201_EEG_NB      = 0x0106,
        REG_VERSION_ELREVEX201_EEG_WB      = 0x0107,
        REG_VERSION_ELREVEX201_EEG_NB_FTDI = 0x0108,
        REG_VERSION_ELREVEX201_EEG_WB_FTDI = 0x0109,
        REG_VERSION_ELREVEX202_EEG_DC      = 0x010A,
        REG_VERSION_ELREVEX202_EEG_AC      = 0x010B,
        REG_VERSION_ELREVEX201M_EEG_WB     = 0x010C,
        REG_VERSION_ELREVEX201M_EEG_NB     = 0x010D,
    }
}
