namespace MediaLibraryContracts
{
    /// <summary>
    /// An event a capture device raises: its code and the code's parameters.
    /// </summary>
    public class CaptureDeviceEvent
    {
        public CaptureDeviceEvent(MediaEventCode code, object[] parameters = null)
        {
            Code = code;
            Params = parameters;
        }

        public MediaEventCode Code { get; private set; }
        public object[] Params { get; private set; }
    }
}
