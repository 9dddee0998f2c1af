namespace Ralvidor.Hardware
{
    /// <summary>
    /// The last error a device reported: its code, the data-flow event, the device it came
    /// from and the text to show.
    /// </summary>
    public class HALErrorContainer
    {
        public HALErrorCode Code;

        public HALCoreErrorCode CoreCode;

        public DeviceDescription Description;

        public string Message;

        public void Assign(DeviceDescription Description, HALErrorCode Code, string Message = null)
        {
            this.Description = Description;
            this.Code = Code;
            this.Message = Message;
        }

        /// <summary>A loss the program found while writing the device's data: a full disk is the device layer's DiskFull, any other an internal storage error.</summary>
        public void Assign(DeviceDescription Description, Ralvidor.Essentials.EEG9ErrorCode Code, string Message = null)
        {
            Assign(Description, Code == Ralvidor.Essentials.EEG9ErrorCode.InputLossDiskFull ? HALErrorCode.DiskFull : HALErrorCode.InternalStorageError, Message);
        }
    }
}
