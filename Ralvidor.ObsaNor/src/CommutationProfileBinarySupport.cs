/*
 * Converts a commutation profile to and from a fixed-layout byte block. The block starts with a
 * 32-byte header holding the size, two fixed bytes, the channel count, the flag bits and a 24-byte
 * name. Per-channel arrays follow: 6-byte names, then the physical and logical UIDs, then one
 * attribute byte, then theta and phi. ChannelCount is set by each call and drives every offset
 * property, so an instance serves one conversion at a time.
 */
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
	internal class CommutationProfileBinarySupport
	{
		private const byte DefaultVersion = 1;

		private int ChannelCount;

		private const int NameSize = 24;

		private const int HeaderSize = 32;

		private const int ElectrodeNameSize = 6;

		private const int UIDSize = 4;

		private const int AttrSize = 1;

		private const int CoordSize = 4;

		/// <summary>
		/// Per-channel bytes: 6 for the name, 4 for the UIDs, 1 for the attribute and 4 for the
		/// coordinates.
		/// </summary>
		private int SingleSize => 15;

		/// <summary>
		/// Example: with 3 channels the total is 15 × 3 + 32 = 77 bytes.
		/// </summary>
		private int FullSize => SingleSize * ChannelCount + 32;

		private int HeaderOffset => 0;

		private int NameOffset => HeaderOffset + 32;

		/// <summary>
		/// Example with 3 channels: names occupy bytes 32 to 49, UIDs 50 to 61, attributes 62 to 64
		/// and coordinates 65 to 76.
		/// </summary>
		private int UIDOffset => NameOffset + 6 * ChannelCount;

		private int AttrOffset => UIDOffset + 4 * ChannelCount;

		private int CoordOffset => AttrOffset + ChannelCount;

		public unsafe byte[] ToBinary(CommutationProfile profile, EmitterDescriptionFactory EmmFactory, int DeviceIndex)
		{
			// A first pass counts the emitters so the buffer can be sized before anything is
			// written. A null factory gives zero channels and a header-only block.
			int num = 0;
			if (EmmFactory != null)
			{
				int num2 = 0;
				while (num2 < EmmFactory.EmitterCount)
				{
					if (UIDDefaultsEx.IsEmitter(EmmFactory.GetEmitterDescription(num2).UID))
					{
						num++;
					}
					num2++;
				}
			}
			ChannelCount = num;
			byte[] array = new byte[FullSize];
			// FromBinary rejects any block whose bytes 2 and 3 differ from the two constants
			// written here.
			ByteProcess.SetUshort(array, HeaderOffset, (ushort)FullSize);
			array[HeaderOffset + 2] = 225;
			array[HeaderOffset + 3] = 1;
			ByteProcess.SetUshort(array, HeaderOffset + 4, (ushort)ChannelCount);
			ushort num3 = 0;
			// ValidateSettings guarantees Settings exists. Flag bit 1 is impedance, bit 2 is
			// PolyToEEG and bit 4 is numeric mode on.
			profile.ValidateSettings();
			if (profile.Settings.ImpedanceEnabled)
			{
				num3 |= 1;
			}
			if (profile.Settings.PolyToEEGModeEnabled)
			{
				num3 |= 2;
			}
			if (NumericShowModeExtentions.IsOn(profile.Settings.NumericMode))
			{
				num3 |= 4;
			}
			ByteProcess.SetUshort(array, HeaderOffset + 6, num3);
			// The name goes into bytes 8 to 31. An empty name leaves them zero.
			if (!string.IsNullOrEmpty(profile.Parameters.Name))
			{
				byte[] array2 = new byte[24];
				fixed (byte* data = &array2[0])
				{
					StringOperations.EncodeString(data, profile.Parameters.Name, 24);
					for (int i = 0; i < 24; i++)
					{
						array[8 + i] = array2[i];
					}
				}
			}
			int num4 = 0;
			// Uses the same emitter filter as the counting pass, so num4 runs from 0 to
			// ChannelCount − 1 and matches the header count.
			for (int j = 0; EmmFactory != null && j < EmmFactory.EmitterCount; j++)
			{
				EmitterDescription emitterDescription = EmmFactory.GetEmitterDescription(j);
				if (!UIDDefaultsEx.IsEmitter(emitterDescription.UID))
				{
					continue;
				}
				Electrode electrodeInstanceForPhysical = profile.GetElectrodeInstanceForPhysical(emitterDescription.UID, DeviceIndex, true);
				byte[] array3 = new byte[6];
				fixed (byte* data2 = &array3[0])
				{
					StringOperations.EncodeString(data2, electrodeInstanceForPhysical.Name, 6);
					for (int k = 0; k < 6; k++)
					{
						array[NameOffset + num4 * 6 + k] = array3[k];
					}
				}
				// Each UID is truncated to 16 bits, with the physical UID first and the logical
				// UID second.
				ByteProcess.SetUshort(array, UIDOffset + num4 * 4, (ushort)electrodeInstanceForPhysical.PhysicalUID);
				ByteProcess.SetUshort(array, UIDOffset + num4 * 4 + 2, (ushort)electrodeInstanceForPhysical.LogicalUID);
				byte b = 0;
				if (electrodeInstanceForPhysical.State == ElectrodeState.Enabled)
				{
					b |= 1;
				}
				array[AttrOffset + num4] = b;
				ushort num5 = 0;
				// Angles in [0, 360) are stored as rounded hundredths; anything else is stored as
				// 0. Example: theta 90.5 becomes 9050.
				if (electrodeInstanceForPhysical.Coords.Theta >= 0.0 && electrodeInstanceForPhysical.Coords.Theta < 360.0)
				{
					num5 = (ushort)System.Math.Round(electrodeInstanceForPhysical.Coords.Theta * 100.0);
				}
				ByteProcess.SetUshort(array, CoordOffset + num4 * 4, num5);
				ushort num6 = 0;
				if (electrodeInstanceForPhysical.Coords.Phi >= 0.0 && electrodeInstanceForPhysical.Coords.Phi < 360.0)
				{
					num6 = (ushort)System.Math.Round(electrodeInstanceForPhysical.Coords.Phi * 100.0);
				}
				ByteProcess.SetUshort(array, CoordOffset + num4 * 4 + 2, num6);
				num4++;
			}
			return array;
		}

		/// <summary>
		/// Returns null when a header byte, the stored size or the buffer length does not match.
		/// ValidateParameters runs first so Settings and Electrodes exist.
		/// </summary>
		public unsafe CommutationProfile FromBinary(byte[] result)
		{
			CommutationProfile profile = new CommutationProfile();
			profile.ValidateParameters();
			int storedSize = ByteProcess.GetUshort(result, 0);
			if (result[2] != 225)
			{
				return null;
			}
			if (result[3] != 1)
			{
				return null;
			}
			ChannelCount = ByteProcess.GetUshort(result, 4);
			if (FullSize != storedSize || result.Length < FullSize)
			{
				return null;
			}
			ushort ushort2 = ByteProcess.GetUshort(result, 6);
			profile.Settings.ImpedanceEnabled = (ushort2 & 1u) > 0;
			profile.Settings.PolyToEEGModeEnabled = (ushort2 & 2u) > 0;
			// Only the two forced modes can come back from the single numeric bit.
			profile.Settings.NumericMode = (((ushort2 & 4u) > 0) ? NumericShowMode.ForcedEnabled : NumericShowMode.ForcedDisabled);
			string text;
			fixed (byte* ptr = &result[8])
			{
				text = StringOperations.DecodeString(ptr, 24);
			}
			profile.Electrodes = new System.Collections.Generic.List<Electrode>();
			profile.Parameters.Name = text;
			profile.Parameters.Thumbnail = null;
			// With zero channels the profile carries only its name and flags.
			if (ChannelCount == 0)
			{
				return profile;
			}
			bool flag = false;
			for (int i = 0; i < ChannelCount; i++)
			{
				fixed (byte* ptr2 = &result[0])
				{
					text = StringOperations.DecodeString(ptr2 + NameOffset + i * 6, 6);
				}
				UID uID = (UID)ByteProcess.GetUshort(result, UIDOffset + i * 4);
				ushort ushort3 = ByteProcess.GetUshort(result, UIDOffset + i * 4 + 2);
				ElectrodeState state = (((result[AttrOffset + i] & 1u) > 0) ? ElectrodeState.Enabled : ElectrodeState.Disabled);
				ushort ushort4 = ByteProcess.GetUshort(result, CoordOffset + i * 4);
				ushort ushort5 = ByteProcess.GetUshort(result, CoordOffset + i * 4 + 2);
				float num = (float)ushort4 / 100f;
				float num2 = (float)ushort5 / 100f;
				if ((double)num > 3.6 || (double)num2 > 3.6)
				{
					flag = true;
				}
				// A reference electrode built from the logical UID supplies the defaults. A name
				// equal to the default becomes null and matching coordinates become −1, so default
				// values are not stored as overrides. DeviceIndex is always 0.
				Electrode electrode = new Electrode((UID)ushort3);
				electrode.ValidateParameters();
				if (electrode.Name == text)
				{
					text = null;
				}
				if (electrode.Coords != null && electrode.Coords.Phi == (double)num2 && electrode.Coords.Theta == (double)num)
				{
					num = -1f;
					num2 = -1f;
				}
				Electrode electrode2 = new Electrode((UID)ushort3, uID, 0, text, state, num2, num);
				profile.AddElectrode(electrode2);
			}
			if (!flag)
			{
				foreach (Electrode electrode3 in profile.Electrodes)
				{
					if (electrode3.Coords != null)
					{
						electrode3.Coords.Theta *= 100.0;
						electrode3.Coords.Phi *= 100.0;
					}
				}
			}
			return profile;
		}

		public CommutationProfileBinarySupport()
		{
		}

		/// <summary>
		/// Bit values for the per-channel attribute byte; ToBinary sets bit 1 for an enabled
		/// electrode.
		/// </summary>
		private enum Attributes : byte
		{
			Enabled = 1,
			Inverted = 2
		}
	}
}
