/*
 * Derives an installation identifier for activation. It reads the Windows product ID from the
 * 64-bit registry view, or falls back to the operating system serial number from WMI. Whichever
 * value is found is hashed with MD5 and returned as 32 uppercase hex characters. Returns null when
 * neither source yields a value.
 */
using System;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;
using System.Management;

namespace Ralvidor.EEG9.Protection
{
	static class ActivationCodeHelper 
	{
		public static string GetInstallationID()
		{
			string installID = ActivationCodeHelper.GetViaRegisty();
			
			if(string.IsNullOrEmpty(installID))
			{
				installID = ActivationCodeHelper.GetViaManagementObject();
			}

			if(!string.IsNullOrEmpty(installID))
			{
				return ActivationCodeHelper.Encode(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(installID)));
			}
			
			return null;
		}
		
		private static string GetViaManagementObject()
		{
			ManagementObjectSearcher cpu_moSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
				
			string serialNum = null;
			
			try
			{
				foreach (ManagementObject process in cpu_moSearcher.Get())
				{
					// Takes SerialNumber from the first Win32_OperatingSystem instance only; any
					// failure, including a missing property, gives an empty string, which
					// GetInstallationID treats as no value.
					serialNum = process["SerialNumber"].ToString();
					break;
				}
			}
			catch(Exception)
			{
				serialNum = "";
			}
			
			return serialNum;
		}

		private static string GetViaRegisty()
		{
			object obj = null;
			
			RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
			
			// Under Mono the host's key may be missing: no value then.
			using(RegistryKey sub = root.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion"))
			{
				obj = sub?.GetValue("ProductId");
			}
			
			return obj as string;
		}
		
		private static string Encode(byte[] data)
		{
			string str = "";
			
			if(data.Length > 0)
			{
				str += data[0].ToString("X2");
			}
			
			for(int i=1; i<data.Length; i++)
			{
				str += data[i].ToString("X2");
			}
			
			return str;
		}
	}
}
