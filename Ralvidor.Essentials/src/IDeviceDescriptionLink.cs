using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Describes a detected device; IsEquivalent can optionally compare resources too (AdditionalCheck), and
	/// CloneObject returns an untyped copy.
	/// </summary>
	public interface IDeviceDescriptionLink {
		String GetTitle(Boolean AddressEnabled);
		String GetCategoryID();
		DeviceDetectBundle GetDeviceDetectBundle();
		HardwareClassID GetHardwareClassID();
		Object GetThumbnail();
		DeviceState GetState();
		void SetState(DeviceState state);
		Boolean IsEquivalent(IDeviceDescriptionLink OtherDev, Boolean AdditionalCheck = false);
		DeviceDescriptionLinkFlags Flags { get; set; }
		String SignalStrength { get; set; }

		Object CloneObject();
	}

}
