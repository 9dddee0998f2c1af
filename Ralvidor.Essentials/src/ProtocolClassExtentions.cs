/*
 * Answers capability questions about a ProtocolClassID. Transport family is tested through bit
 * masks. Detection time, identification time, firmware update, required native libraries and
 * depository storage are tested through explicit value lists. A mask test is true if any bit of
 * its mask is set, whereas a list test matches exact values only, so a new protocol value has to
 * be added to each list that should include it.
 */
namespace Ralvidor.Essentials
{
	public static class ProtocolClassExtentions
	{
		public static bool IsFTDI(this ProtocolClassID protocolClass)
		{
			return (protocolClass & ProtocolClassID.FTDI_MASK_) != 0;
		}

		public static bool IsBluetooth(this ProtocolClassID protocolClass)
		{
			return (protocolClass & ProtocolClassID.BLUETOOTH_MASK_) != 0;
		}

		public static bool IsAnyBluetooth(this ProtocolClassID protocolClass)
		{
			// Uses a different mask from IsBluetooth, so the two tests can give different answers
			// for the same value.
			return (protocolClass & ProtocolClassID.BLUETOOTH_ANY_MASK_) != 0;
		}


		public static bool IsBLE(this ProtocolClassID protocolClass)
		{
			return (protocolClass & ProtocolClassID.BLE_MASK_) != 0;
		}

		public static bool IsSilabs(this ProtocolClassID protocolClass)
		{
			return (protocolClass & ProtocolClassID.SILABS_MASK_) != 0;
		}

		public static bool IsSimulator(this ProtocolClassID protocolClass)
		{
			// An exact match only, unlike the mask tests above.
			return protocolClass == ProtocolClassID.SIM;
		}
		
		public static bool IsLAN(this ProtocolClassID protocolClass)
		{
			return (protocolClass & ProtocolClassID.LAN_MASK_) != 0;
		}

		public static bool IsDongle(this ProtocolClassID protocolClass)
		{
			// All three dongle protocols also appear in IsLongDetection, IsLongIdentify,
			// RequiresSmartLowLevelLibrary, RequiresFTDILibrary and StoredInDepository.
			return protocolClass == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122;
		}

		/// <summary>
		/// Plain BT and ELRATRO_LOWLEVEL_BT are absent here but present in IsLongIdentify; VCOM is
		/// the reverse.
		/// </summary>
		public static bool IsLongDetection(this ProtocolClassID protocolClass)
		{
			return protocolClass == ProtocolClassID.SMART_LOWLEVEL_IP 
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_VCOM
				|| protocolClass == ProtocolClassID.SMART_BLE
				|| protocolClass == ProtocolClassID.MKS_BLE
				|| protocolClass == ProtocolClassID.CALIBRI_BLE_LIB
				|| protocolClass == ProtocolClassID.ELRATRO_BLE;
		}

		public static bool IsLongIdentify(this ProtocolClassID protocolClass)
		{
			return protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_IP
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122
				|| protocolClass == ProtocolClassID.SMART_BLE
				|| protocolClass == ProtocolClassID.MKS_BLE
				|| protocolClass == ProtocolClassID.CALIBRI_BLE_LIB
				|| protocolClass == ProtocolClassID.ELRATRO_LOWLEVEL_BT
				|| protocolClass == ProtocolClassID.ELRATRO_BLE;
		}

		public static bool SupportsFirmwareUpdate(this ProtocolClassID protocolClass)
		{
			// Only FTDI and SMART_LOWLEVEL_VCOM qualify.
			return protocolClass == ProtocolClassID.FTDI
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_VCOM;
		}

		public static bool RequiresSmartLowLevelLibrary(this ProtocolClassID protocolClass)
		{
			// Every SMART_LOWLEVEL_ value tested anywhere in this class, plus ELRATRO_LOWLEVEL_BT.
			return protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_IP
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_VCOM
				|| protocolClass == ProtocolClassID.ELRATRO_LOWLEVEL_BT;
		}

		public static bool RequiresFTDILibrary(this ProtocolClassID protocolClass)
		{
			// Any protocol with bit 0x10000000 set qualifies by mask, and the three dongle
			// protocols qualify by exact match.
			return ((uint)protocolClass & 0x10000000u) > 0
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122;
		}
		
		public static bool RequiresNVXLibrary(this ProtocolClassID protocolClass)
		{
			return protocolClass == ProtocolClassID.MKS_NVX
				|| protocolClass == ProtocolClassID.MKS_FSS;
		}

		public static bool RequiresBTHLELibrary(this ProtocolClassID protocolClass)
		{
			// The same four BLE protocols that IsLongDetection and IsLongIdentify list.
			return protocolClass == ProtocolClassID.SMART_BLE
				|| protocolClass == ProtocolClassID.ELRATRO_BLE
				|| protocolClass == ProtocolClassID.MKS_BLE
				|| protocolClass == ProtocolClassID.CALIBRI_BLE_LIB;
		}

		public static bool StoredInDepository(this ProtocolClassID protocolClass)
		{
			// The members of IsLongDetection minus SMART_LOWLEVEL_VCOM and CALIBRI_BLE_LIB.
			return protocolClass == ProtocolClassID.SMART_LOWLEVEL_IP
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122
				|| protocolClass == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH
				|| protocolClass == ProtocolClassID.SMART_BLE
				|| protocolClass == ProtocolClassID.MKS_BLE
				|| protocolClass == ProtocolClassID.ELRATRO_BLE;
		}
	}
}
