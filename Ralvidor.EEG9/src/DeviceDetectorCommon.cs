/*
 * Maps device states and protocol classes to the icons and display strings shown for hardware, and
 * holds the vendor and interface names used as labels. Each method is a standalone lookup that
 * keeps no state between calls. Vendor properties read Config.Data's language flag on every
 * access, and the protocol description reads Program.TestModeEnabled, so their results can change
 * while the program runs.
 */
using System;
using System.Drawing;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
	internal static class DeviceDetectorCommon
	{
		#region Images. Getting an image for current device state.

		/// <summary>
		/// Running and NotOpened share the locked sign, and IdentifyFailed and StartFailed share
		/// the problems sign. Any value without a case gets the fail sign, the same as
		/// NotSupported. OpenFailed has no case here, so it shows as fail.
		/// </summary>
		internal static Bitmap GetStateImage(DeviceState iDeviceState)
		{
			switch (iDeviceState)
			{
				case DeviceState.OK: return Properties.Resources.Sign_Ok;
				case DeviceState.Running: return Properties.Resources.Sign_Locked;
				case DeviceState.NotOpened: return Properties.Resources.Sign_Locked;
				case DeviceState.NotChecked: return Properties.Resources.Sign_NotDetected;
				case DeviceState.PowerFail: return Properties.Resources.Sign_NoPower;
				case DeviceState.NotSupported: return Properties.Resources.Sign_Fail;
				case DeviceState.IdentifyFailed:
				case DeviceState.StartFailed: return Properties.Resources.Sign_Problems;
				case DeviceState.IdentifyPending: return Properties.Resources.Sign_Pending;
				default: return Properties.Resources.Sign_Fail;
			}
		}

		#endregion


		#region Texts. Getting a text for current device state.

		/// <summary>
		/// Grouping differs from the image lookup: OpenFailed has its own text here, while
		/// NotOpened and Running both read as busy. Any unlisted state gives the unknown-failure
		/// text.
		/// </summary>
		internal static String GetDeviceStateString(DeviceState iDeviceState)
		{
			switch (iDeviceState)
			{
				case DeviceState.OK: return Strings.HardwareOptionsPage_State_OK;
				case DeviceState.NotOpened:
				case DeviceState.Running: return Strings.HardwareOptionsPage_State_Busy;
				case DeviceState.NotChecked: return Strings.HardwareOptionsPage_State_NotChecked;
				case DeviceState.PowerFail: return Strings.HardwareOptionsPage_State_PowerFail;
				case DeviceState.NotSupported: return Strings.HardwareOptionsPage_State_Unsupported;
				case DeviceState.StartFailed: return Strings.HardwareOptionsPage_State_StartFail;
				case DeviceState.IdentifyFailed: return Strings.HardwareOptionsPage_State_IdentifyFail;
				case DeviceState.IdentifyPending: return Strings.HardwareOptionsPage_State_IdentifyPending;
				case DeviceState.OpenFailed: return Strings.HardwareOptionsPage_State_OpenFail;
				default: return Strings.HardwareOptionsPage_State_UnknownFail;
			}
		}

		/// <summary>
		/// Checks run in order and the first match wins, so a class caught by an earlier helper
		/// predicate never reaches the explicit USB list. A class matched by none of the checks
		/// yields null, not a default image.
		/// </summary>
		public static Bitmap GetProtocolImage(ProtocolClassID protocolID)
		{
			// Classic Bluetooth and Bluetooth LE share one icon, although their text descriptions
			// differ.
			if (protocolID.IsBluetooth()) return Properties.Resources.Protocol_Bluetooth_16;
			if (protocolID.IsBLE()) return Properties.Resources.Protocol_Bluetooth_16;
			if (protocolID==ProtocolClassID.ESB_FTDI) return Properties.Resources.Protocol_Bridge_FTDI_16;
			if (protocolID == ProtocolClassID.ESB_BGX) return Properties.Resources.Protocol_Bridge_BGX_16;
			if (protocolID == ProtocolClassID.ESB_BT122) return Properties.Resources.Protocol_Bridge_Bt122_16;
			if (protocolID.IsSimulator()) return Properties.Resources.Protocol_Simulator_16;
			if (protocolID.IsLAN()) return Properties.Resources.Protocol_TCPIP_16;
			if (protocolID==ProtocolClassID.USB_FTDI || 
				protocolID==ProtocolClassID.CLASS_AMP_9M2 || 
				protocolID==ProtocolClassID.CLASS_AMP_NoShake || 
				protocolID==ProtocolClassID.MCS_AMP ||
				protocolID==ProtocolClassID.USB_CDC_AMP
				)
				return Properties.Resources.Protocol_USB_16;
			return null;
		}

		#endregion

		#region Vendors

		public const String String_VendorRalvidorRD = "RalvidorEU OU";

		/// <summary>
		/// These are properties rather than constants so that the label follows the current
		/// language setting at each read. MCS below works the same way.
		/// </summary>
		public static String String_VendorRalvidor		{ get { return Config.Data.IsCyrillicLanguage ? "Акме" : "Ralvidor"; } }
        public const String String_VendorMicrosoft = "Microsoft";
        public const String String_VendorBrainMaster = "BrainMaster Technologies, Inc.";
        public static String String_VendorMCS			{ get { return Config.Data.IsCyrillicLanguage ? "МКС" : "MCS"; } }
        public static String String_VendorElratro		{ get { return "Elratro"; } }
        public static String String_VendorFarmed      { get { return "Farmed"; } }
        public static String String_VendorCalibri     { get { return "Callibri"; } }
        public const String String_VendorSimulator = "Simulated";

		#endregion
	
		#region Interfaces: Bluetooth, USB, TCP/IP, Virtual Device

		public const String String_Bluetooth = "Bluetooth";
        public const String String_BluetoothLE = "Bluetooth (LE)";
        public const String String_Bluetooth_Short = "BT";
        public const String String_BluetoothLE_Short = "BLE";
        public const String String_BridgeBGX = "SmartAIR (BGX)";
        public const String String_BridgeBT122 = "SmartAIR (BT122)";
        public const String String_Bridge_Auto = "SmartAIR (Auto)";
        public const String String_Bridge = "SmartAIR";
		public const String String_LAN = "TCP/IP";
        public const String String_USB = "USB";
		/// <summary>
		/// This has the same text as String_USB, so USB_FTDI and the amplifier classes look
		/// identical in the UI.
		/// </summary>
		public const String String_USBVirtualCOM = "USB";
        public const String String_SIM_ = "Virtual";

		/// <summary>
		/// A null description gives null instead of throwing. Otherwise the call is delegated by
		/// the description's ProtocolClass.
		/// </summary>
		public static String GetProtocolDescription(Ralvidor.Hardware.DeviceDescription devDesc)
		{
			return devDesc == null ? null : GetProtocolDescription(devDesc.ProtocolClass);
		}

		/// <summary>
		/// Classes not listed, including any new enum value, return null. Callers therefore get no
		/// text rather than a fallback label.
		/// </summary>
		public static String GetProtocolDescription(ProtocolClassID protocolID)
		{
			switch (protocolID)
			{
				case ProtocolClassID.ESB:
				case ProtocolClassID.ESB_SHAKE:
				case ProtocolClassID.ESB_NO_SHAKE:
				case ProtocolClassID.ESB_D2:
                case ProtocolClassID.CLASS_AMP_9M2:
                case ProtocolClassID.CLASS_AMP_NoShake:
                case ProtocolClassID.MCS_AMP:
                case ProtocolClassID.USB_CDC_AMP:
					return DeviceDetectorCommon.String_USB;
				case ProtocolClassID.ESB_BT:
				case ProtocolClassID.MCS_AMP_BT:
				case ProtocolClassID.MCS_AMP_BT2:
					return DeviceDetectorCommon.String_Bluetooth;
                case ProtocolClassID.ESB_BLE:
                    return DeviceDetectorCommon.String_BluetoothLE;
                case ProtocolClassID.USB_FTDI:
					return DeviceDetectorCommon.String_USBVirtualCOM;
                case ProtocolClassID.ESB_BGX:
                    // The BGX bridge shows its model-specific name only in test mode and the
                    // generic bridge name otherwise. BT122 always shows its model name.
                    if (Program.TestModeEnabled) return DeviceDetectorCommon.String_BridgeBGX;
                    return DeviceDetectorCommon.String_Bridge;
                case ProtocolClassID.ESB_BT122:
                    return DeviceDetectorCommon.String_BridgeBT122;
                case ProtocolClassID.ESB_BRIDGE_AUTO_CREATION:
                    return DeviceDetectorCommon.String_Bridge_Auto;
                case ProtocolClassID.TCP_ES_BT:
				case ProtocolClassID.TCP_CLASS_AMP:
					return DeviceDetectorCommon.String_LAN;
				case ProtocolClassID.ESB_SIM:
				case ProtocolClassID.SIMULATOR:
				case ProtocolClassID.TCP_SIMULATOR:
					// Virtual classes use a localized resource string and not the String_SIM_
					// constant.
					return Strings.HardwareOptionsPage_InterfaceName_Virtual;
				default: 
					return null;
			}
		}

		#endregion
	}
}
