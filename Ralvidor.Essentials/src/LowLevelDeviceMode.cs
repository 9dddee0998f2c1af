namespace Ralvidor.Essentials {
	/// <summary>
	/// Режим работы USB-устройства
	/// </summary>
	public enum LowLevelDeviceMode { Unknown = 0, Bluetooth = 1, LAN = 2, Silabs = 3, VCOM = 4, BT122 = 5 };

}
