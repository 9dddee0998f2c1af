using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Results of a device command, as the device controller reports them.
    /// </summary>
    public static class GeneralCommandResult
    {
        public const EEG9ErrorCode Error_OK = EEG9ErrorCode.NoError;
    }
}
