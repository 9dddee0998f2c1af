namespace Ralvidor.Converters.WinEEG
{
    /// <summary>
    /// Members after None are numbered implicitly from 1, so inserting one in the middle renumbers
    /// every later value.
    /// </summary>
    public enum EquipmentType
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Ralvidor 202 FTDI device.
        /// </summary>
        Ralvidor202Ftdi,

        /// <summary>
        /// Ralvidor 202 USB device.
        /// </summary>
        Ralvidor202Usb,

        /// <summary>
        /// Implicitly 3; later members follow as 4, 5 and 6.
        /// </summary>
        Ralvidor201MFtdi,

        Ralvidor201Ftdi,

        Ralvidor201Usb,

        Ralvidor201,
    }
}
