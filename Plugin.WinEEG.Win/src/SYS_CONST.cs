/*
 * Holds a fixed GUID string that identifies one examination type.
 */
namespace Plugin.WinEEG.Win
{
    public static class SYS_CONST
    {
        public const string SX_EXAMINATION_TYPE_EEG_WINEEG = @"{09EC563B-4064-4D0E-8DBA-0F7C9E216543}";
    }
}
