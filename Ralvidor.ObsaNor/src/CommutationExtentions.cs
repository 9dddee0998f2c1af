/*
 * Null-tolerant accessors for a CommutationProfile's Settings. Each getter returns the stored
 * value when both the profile and its Settings exist; otherwise it returns a fixed fallback, so
 * callers need no null checks of their own.
 */
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
	public static class CommutationExtentions
	{
		public static CommutationElectrodeSystem GetCommSystem(this CommutationProfile profile)
		{
			if (profile != null && profile.Settings != null)
			{
				return profile.Settings.CommSystem;
			}
			return CommutationElectrodeSystem.Default;
		}

		/// <summary>
		/// A null profile is ignored. ValidateSettings creates Settings first when it is absent, so
		/// the assignment never writes through a null Settings.
		/// </summary>
		public static void SetCommSystem(this CommutationProfile profile, CommutationElectrodeSystem commSystem)
		{
			if (profile != null)
			{
				profile.ValidateSettings();
				profile.Settings.CommSystem = commSystem;
			}
		}

		/// <summary>
		/// A missing profile or Settings reads as enabled here and in GetAccelerometerEnabled,
		/// whereas the PolyToEEG and coordinates getters fall back to false.
		/// </summary>
		public static bool GetImpedanceEnabled(this CommutationProfile profile)
		{
			if (profile == null || profile.Settings == null || profile.Settings.ImpedanceEnabled)
			{
				return true;
			}
			return false;
		}

		public static bool GetAccelerometerEnabled(this CommutationProfile profile)
		{
			if (profile == null || profile.Settings == null || profile.Settings.AccelerometerEnabled)
			{
				return true;
			}
			return false;
		}

		public static bool GetPolyToEEGModeEnabled(this CommutationProfile profile)
		{
			if (profile != null && profile.Settings != null && profile.Settings.PolyToEEGModeEnabled)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Without a profile or Settings the mode reads as ForcedDisabled, the same value
		/// FromBinary sets when the numeric bit is clear.
		/// </summary>
		public static NumericShowMode GetNumericMode(this CommutationProfile profile)
		{
			if (profile != null && profile.Settings != null)
			{
				return profile.Settings.NumericMode;
			}
			return NumericShowMode.ForcedDisabled;
		}

		public static bool GetCoordsEnabled(this CommutationProfile profile)
		{
			if (profile != null && profile.Settings != null && profile.Settings.CoordinatesEnabled)
			{
				return true;
			}
			return false;
		}
	}
}
