/*
 * Byte options whose bits 0x02 to 0x08 mark user actions under the 0x0f UserAction mask, with Init
 * and Internal as higher single bits.
 */
namespace Ralvidor.Essentials {
	public enum EnumOptions : byte { DoesNotMatter, Init = 0x0010, UserVendorGallerySelection = 0x0002, UserProtocolGallerySelection = 0x0004, UserScanButtonClick = 0x8,  UserAction = 0x0f, ForcedLongDetected = 0x40, Internal = 0x80,

		// names other parts use
		Bundle = 1,
		CompatibleRolesOnly = 32,
		/// <summary>
		/// From here the values are sequential codes above 0x80, so each carries the Internal bit
		/// and a mask test for Internal also matches them.
		/// </summary>
		FlushFirst = 129,
		Forced = 130,
		OptionAllowFlash = 131,
		OptionForceAdapt = 132,
		OptionMask0 = 133,
		OptionMask1 = 134,
		OptionPopulate = 135,
		OptionRescan = 136,
		OptionRestoreDebug = 137,
		ProtocolUserSelect = 138,
		RefreshUserAttach = 139,
		StartupLoad = 140,
		VendorUserSelect = 141,
	};

}
