using System;
using System.Collections.Generic;
using System.Management;

namespace Ralvidor.EEG9.Managers
{
	/// <summary>
	/// The USB devices plugged into the computer, by their plug-and-play hardware IDs
	/// (e.g. "USB\VID_0A89&amp;PID_0008\..."), as the device manager lists them.
	/// </summary>
	public static class UsbDeviceManager
	{
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>The hardware IDs of the USB devices present, or null when they cannot be listed.</summary>
		public static List<string> GetPresentedUsbHardwareIds()
		{
			try
			{
				List<string> ids = new List<string>();
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity WHERE DeviceID LIKE 'USB%'"))
				{
					foreach (ManagementBaseObject device in searcher.Get())
					{
						string id = device["DeviceID"] as string;
						if (!string.IsNullOrEmpty(id))
							ids.Add(id);
					}
				}
				return ids;
			}
			catch (Exception ex)
			{
				logger.Error(ex, "USB devices cannot be listed");
				return null;
			}
		}
	}
}
