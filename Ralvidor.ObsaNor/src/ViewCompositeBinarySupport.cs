/*
 * Packs a ViewComposite into a fixed-layout byte array and rebuilds one from it. The layout is a
 * 32-byte header followed by four per-channel sections stored column-wise: all 8-byte names, then
 * all 4-byte UID pairs, then all 4-byte filter and attribute records, then all 4-byte colours.
 * Every offset property is derived from the ChannelCount field, so ToBinary and FromBinary each
 * set ChannelCount before touching any offset, and the instance keeps that count between calls. On
 * the way out, filter settings are read from each channel's LeadGroup; on the way in, they become
 * fresh LeadGroups registered in a new group manager.
 */
using Ralvidor.Essentials;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
	class ViewCompositeBinarySupport
	{
		/// <summary>
		/// Version byte written at header offset 3; FromBinary returns null for any other value.
		/// </summary>
		const byte DefaultVersion = 0x1;

		private int ChannelCount;

		// per channel reserved space
		const int NameSize = 24;
		/// <summary>
		/// Header bytes: 0-1 hold the total size, 2 the marker, 3 the version, 4-5 the channel
		/// count and 6-7 zero, with the view name of NameSize bytes from byte 8 onward.
		/// </summary>
		const int HeaderSize = 32;

		// binary structure sizes
		const int ChannelNameSize = 8;
		const int UIDSize = 4;
		const int FilterAttrSize = 4;
		const int ColorSize = 4;


		private enum Attributes : byte
		{
			Displayed = 1,
			Inverted = 2,
			SensLocked = 4
		}

		/// <summary>
		/// Bytes per channel across the four sections: 8 + 4 + 4 + 4 = 20.
		/// </summary>
		private int SingleSize{
			get { return ChannelNameSize + UIDSize + FilterAttrSize + ColorSize; }
		}

		/// <summary>
		/// With 3 channels this is 20 * 3 + 32 = 92 bytes, with names starting at 32, UIDs at 56,
		/// filter records at 68 and colours at 80.
		/// </summary>
		private int FullSize{
			get { return (SingleSize * ChannelCount + HeaderSize); }
		}

		private int HeaderOffset{
			get { return 0; }
		}

		private int NameOffset{
			get { return HeaderOffset + HeaderSize; }
		}

		private int UIDOffset{
			get { return NameOffset + ChannelNameSize * ChannelCount; }
		}

		private int FilterAttrOffset{
			get { return UIDOffset + UIDSize * ChannelCount; }
		}

		private int ColorOffset{
			get { return FilterAttrOffset + FilterAttrSize * ChannelCount; }
		}

		/// <summary>
		/// Converts to binary.
		/// </summary>
		public unsafe byte[] ToBinary(ViewComposite view)
		{
			ChannelCount = view.Channels.Count;

			// An empty view yields null rather than a header-only array.
			if (ChannelCount == 0) {
				return null;
			}
				
			var result = new byte[FullSize];

			// header
			ByteProcess.SetUshort (result, HeaderOffset, (ushort)FullSize);
			result [HeaderOffset + 2] = 0xe2;
			result [HeaderOffset + 3] = DefaultVersion;
			ByteProcess.SetUshort (result, HeaderOffset + 4, (ushort)ChannelCount);
			ByteProcess.SetUshort (result, HeaderOffset + 6, (ushort) 0);

			// view name
			if(!string.IsNullOrEmpty(view.Parameters.Name))
				fixed(byte* pName = new byte[NameSize])
			{
					// The name is encoded into a zeroed NameSize buffer and copied into header
					// bytes 8 onward; a null or empty name leaves those bytes zero.
					StringOperations.EncodeString(pName, view.Parameters.Name, NameSize);

					for (int i = 0; i < NameSize; i++)
						result[8+i] = pName[i];
			}

			for (int i = 0; i < ChannelCount; i++) {
				var ch = view.Channels[i] as ViewCompositeChannel;

				// encode channel name
				var label = new byte[ChannelNameSize];
				fixed (byte* pLabel = &label[0]) {
					StringOperations.EncodeString (pLabel, ch.Name, ChannelNameSize);
				}
				for (int k = 0; k < ChannelNameSize; k++)
					result [NameOffset + i * 8 + k] = label [k];

				// encode channel UID
				ByteProcess.SetUshort (result, UIDOffset + i * 4, (ushort)ch.UID);
				// Only the low 16 bits of UID and REF_UID are stored, as two consecutive ushorts
				// per channel.
				ByteProcess.SetUshort (result, UIDOffset + i * 4 + 2, (ushort)ch.REF_UID);
				// encoding filter atributes
				var flt = view.GroupManager.GetGroup (ch.GroupID, true);		

				// The high cut maps to the low-pass index and the low cut to the high-pass index;
				// each index keeps only 4 bits once packed below.
				byte flt1 = (byte)FilterCoefficientManager.GetLowPassIndex(flt.HighCut);
				byte flt2 = (byte)FilterCoefficientManager.GetHighPassIndex(flt.LowCut);
				byte flt3 = (byte)FilterCoefficientManager.GetNotchIndex(flt.Notch);

				byte gID = 0x0;
				// Group code nibble: Individual groups keep the low 4 bits of GroupID,
				// Individual_Monopolar and Individual_Bipolar both become 0xf, and any other type
				// stays 0.
				switch (GroupCommon.GetGroupCommonType (ch.GroupID)) {
				case GroupCommonType.Individual:
					gID = (byte)(ch.GroupID & 0xf);
					break;
				case GroupCommonType.Individual_Monopolar:
				case GroupCommonType.Individual_Bipolar:
					gID = 0xf;
					break;
				}

				byte val1 = 0;

				val1 |= (byte)(flt1 & 0x0f);
				// Byte 0 holds the low-pass index in the low nibble and the high-pass index in the
				// high nibble, so indices 3 and 2 give 0x23.
				val1 |= (byte)((byte)(flt2 << 4) & 0xf0);

				result [FilterAttrOffset + i * 4] = val1;

				byte val2 = 0;

				val2 |= (byte)(flt3 & 0x0f);
				// Byte 1 holds the notch index in the low nibble and the group code in the high
				// nibble.
				val2 |= (byte)((gID << 4) & 0xf0);

				result [FilterAttrOffset + i * 4 + 1] = val2;

				byte gain = (byte)(flt.Gain);

				result [FilterAttrOffset + i * 4 + 2] = gain;

				// Byte 3 flags: Displayed is set only when Display is exactly 1, and Inverted and
				// SensLocked are taken from the group.
				byte Attr = 0;

				if (ch.Display == 1)
					Attr |= (byte)Attributes.Displayed;
				
				if (flt.Inverted)
					Attr |= (byte)Attributes.Inverted;

				if (flt.SensitivityLocked)
					Attr |= (byte)Attributes.SensLocked;
				
				result [FilterAttrOffset + i * 4 + 3] = Attr;

				ByteProcess.SetUInt4 (result, ColorOffset + i * 4, ch.Color);
			}

			return result;
		}

		/// <summary>
		/// Froms the binary.
		/// </summary>
		/// <returns>The binary.</returns>
		/// <param name="result">Result.</param>
		public unsafe ViewComposite FromBinary(byte[] result)
		{
			int fullSize = ByteProcess.GetUshort (result, HeaderOffset + 0);

			if (result [HeaderOffset + 2] != 0xe2)
				return null;
			
			if (result [HeaderOffset + 3] != DefaultVersion)
				return null;
			
			ChannelCount = ByteProcess.GetUshort (result, HeaderOffset + 4);

			// The stored size must equal the size computed from the stored channel count, so a
			// header whose two values disagree returns null.
			if (this.FullSize != fullSize)
				return null;

			// retreiving name

			string vw_name;
			fixed (byte* pName = &result [HeaderOffset + 8]) {
				vw_name = StringOperations.DecodeString(pName, NameSize);
			}

			var cv = new ViewComposite ();
			cv.Parameters.Name = vw_name;
			cv.Parameters.Thumbnail = "Montage11_32";
			cv.Channels = new System.Collections.Generic.List<CompositeChannel> ();

			cv.GroupManager = new LeadGroupManager (false);

			if (ChannelCount == 0)
				return cv;

			for (int i = 0; i < ChannelCount; i++) {

				// retreive channel name
				string nm;
				fixed (byte* pLabel = &result[0]) {
					nm = StringOperations.DecodeString(pLabel + NameOffset + i * 8, 8);
					// An empty decoded label is stored as a null name.
					if (nm == "")
						nm = null;
				}
				// retreive channel UID
				UID uid = (UID)ByteProcess.GetUshort (result, UIDOffset + i * 4);
				UID ref_uid = (UID)ByteProcess.GetUshort (result, UIDOffset + i * 4 + 2);

				// retreive filter atributes
				var cch = new ViewCompositeChannel (uid, ref_uid, nm);

				byte val1 = result [FilterAttrOffset + i * 4];
				byte flt1 = (byte)(val1 & 0x0f);
				byte flt2 = (byte)((val1 & 0xf0) >> 4);

				byte val2 = result [FilterAttrOffset + i * 4 + 1];
				byte flt3 = (byte)(val2 & 0x0f);
				byte gID = (byte)((val2 & 0xf0) >> 4);

				byte gain = result [FilterAttrOffset + i * 4 + 2];

				byte Attr = (byte)result [FilterAttrOffset + i * 4 + 3];

				var lp = FilterCoefficientManager.GetCertifiedLowPass (flt1);
				var highCut = new SoftFilter (lp);

				// The certified high-pass value goes through SecToHz before being wrapped in a
				// SoftFilter, while the low-pass value is wrapped directly.
				var hp = FilterCoefficientManager.SecToHz(FilterCoefficientManager.GetCertifiedHighPass (flt2));
				var lowCut = new SoftFilter (hp);

				var notch = FilterCoefficientManager.GetCertifiedNotch (flt3);

				var Gain = (GainCode)gain;
				var gr = new LeadGroup ();
				gr.LowCut = lowCut;
				gr.HighCut = highCut;
				gr.Notch = notch;
				gr.Gain = Gain;
				gr.Inverted = (Attr & (int)Attributes.Inverted) > 0;
				gr.SensitivityLocked = (Attr & (int)Attributes.SensLocked) > 0;
				// Code 0 keeps ID 0, and codes equal to an Individual type value are used as the
				// ID directly; any other code takes the ID GetGroupID returns for this group or,
				// when that is -1, a newly generated individual ID.
				switch (gID) {
				case 0:
					gr.ID = 0;
					break;
				case (int)GroupCommonType.Individual_Monopolar:
				case (int)GroupCommonType.Individual_Bipolar:
				case (int)GroupCommonType.Individual_Special:
				case (int)GroupCommonType.Individual:
					gr.ID = gID;
					break;
				default:
					gr.ID = cv.GroupManager.GetGroupID (gr);
					if (gr.ID == -1)
						gr.ID = cv.GroupManager.GenerateIndividualID ();
					break;
				};

				// register group used
				cv.GroupManager.IncorporateGroup(gr);

				if ((Attr & (int)Attributes.Displayed) > 0)
					cch.Display = 1;
				else
					cch.Display = 0;

				// The channel refers to the resolved group ID, so lookups through the new
				// GroupManager find the group just incorporated.
				cch.GroupID = gr.ID;

				uint colorID = ByteProcess.GetUInt4Backward (result, ColorOffset + i * 4);

				cch.Color = colorID;

				cv.AddChannel (cch);
			}

			return cv;
		}
	}

}
