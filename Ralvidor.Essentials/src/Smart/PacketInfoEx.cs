/*
 * Interprets an info packet whose payload can be one of many record layouts. The constructor reads
 * the payload type from the base class, stores it, and builds the matching InfoBox from the
 * payload bytes and length. Each public property checks whether that box implements the relevant
 * capability interface, then either delegates to it or returns a fixed default. When the type
 * matches no case the box stays null, so every property yields its default and ToString reports no
 * box.
 */
namespace Ralvidor.Essentials.Smart
{
	using System;
	using System.Text;


	public class PacketInfoEx : PacketData
	{
		#region private members

		/// <summary>
		/// Stays null until the constructor matches a known type. Every accessor guards with an
		/// is-test, which is also false for null.
		/// </summary>
		InfoBox box = null;

		/// <summary>
		/// Holds the raw payload type, which is recorded even when no case matches.
		/// </summary>
		protected SmartConst.InfoType containedInfoType = SmartConst.InfoType.INFO_TYPE_UNDEFINED;		

		#endregion

		#region public methods
		
		public
			short
			DeviceID
		{
			get
			{
				return
					(box is IInfoBoxDeviceIdentification)
					? ((IInfoBoxDeviceIdentification)box).GetID()
					: (short)0;
			}
		}

		/// <summary>
		/// When the box is InfoBoxInfoDevice, the serial is its 16-bit field read as unsigned, so
		/// it is at most 65535.
		/// </summary>
		public
			uint
			DeviceSerialNumber
		{
			get
			{
				return
					(box is IInfoBoxDeviceIdentification)
					? ((IInfoBoxDeviceIdentification)box).GetSerialNumber()
					: (uint)0;
			}
		}
		
		public
			short
			ProgramVersion
		{
			get
			{
				return
					(box is IInfoBoxFirmwareVersions)
					? ((IInfoBoxFirmwareVersions)box).GetFirmwareMajor()
					: (short)0;
			}
		}

		public
			short
			ProgramSubVersion
		{
			get
			{
				return
					(box is IInfoBoxFirmwareVersions)
					? ((IInfoBoxFirmwareVersions)box).GetFirmwareMinor()
					: (short)0;
			}
		}

		public
			short
			ProgramBaseVersion
		{
			get
			{
				return
					(box is IInfoBoxFirmwareBaseVersions)
					? ((IInfoBoxFirmwareBaseVersions)box).GetFirmwareBaseMajor()
					: (short)0;
			}
		}

		public
			short
			ProgramBaseSubVersion
		{
			get
			{
				return
					(box is IInfoBoxFirmwareBaseVersions)
					? ((IInfoBoxFirmwareBaseVersions) box).GetFirmwareBaseMinor()
					: (short)0;
			}
		}

		public
			long
		TotalClusters
		{
			get
			{
				return
					(box is IInfoBoxDiskInformation)
					? ((IInfoBoxDiskInformation)box).GetTotalClusters ()
					: 0L;
			}
		}

		public
			long
		FreeClusters
		{
			get
			{
				return
					(box is IInfoBoxDiskInformation)
					? ((IInfoBoxDiskInformation)box).GetFreeClusters ()
					: 0L;
			}
		}

		public
			long
		BytesPerCluster
		{
			get
			{
				return
					(box is IInfoBoxDiskInformation)
					? ((IInfoBoxDiskInformation)box).GetBytesPerCluster ()
					: 0L;
			}
		}

		/// <summary>
		/// Maps a sampling rate to a mode: only 2000 selects _64x8, and every other rate, including
		/// 0 or negative values, uses Default. This overload never chooses _8x8.
		/// </summary>
		public
			int
			GetBytesPerSample (int SamplesPerSecond)
		{
			switch (SamplesPerSecond)
			{
				case 2000:
					return GetBytesPerSample (BytesPerSampleMode._64x8);
					
				default: break;
			}

			return GetBytesPerSample (BytesPerSampleMode.Default);
		}

		/// <summary>
		/// Whether Mode matters depends on the box. InfoBoxInfoDisk chooses a field by it,
		/// InfoBoxInfoDevice returns the same byte for any mode, and boxes without disk information
		/// give 0.
		/// </summary>
		public
			int
			GetBytesPerSample (BytesPerSampleMode Mode)
		{
			return
				(box is IInfoBoxDiskInformation)
				? ((IInfoBoxDiskInformation)box).GetBytesPerSample (Mode)
				: 0;
		}

		public
			int
			RecordLengthSeconds
		{
			get
			{
				return
					(box is IInfoBoxRecording)
					? ((IInfoBoxRecording)box).GetRecordLength()
					: 0;
			}
		}

		public
			int
			RecordLengthLimitSeconds
		{
			get
			{
				return
					(box is IInfoBoxRecording)
					? ((IInfoBoxRecording)box).GetRecordLengthLimit()
					: 0;
			}
		}

		public
			byte
			StandByTimeOutMinutes
		{
			get
			{
				return
					(box is IInfoBoxRecording)
					? ((IInfoBoxRecording)box).GetTimeOut()
					: (byte)0;
			}
		}

		public
			SDCardState
			SDState
		{
			get
			{
				return
					(box is IInfoBoxSDState)
					? ((IInfoBoxSDState)box).GetSDState()
					: SDCardState.SD_CLOSED;
			}
		}

		// %
		public
			int
			BatteryPercents
		{
			// Depending on the box, this is either HealthToPercent applied to the 3-bit health
			// code or, for a state record, the record's own percentage byte.
			get
			{
				return
					(box is IInfoBoxBatteryState)
					? ((IInfoBoxBatteryState)box).GetBatteryPercent ()
					: 0;
			}
		}

		public
			byte[]
			RefBytes
		{
			// The array length depends on the box: 8 for the Info64 record, 4 for the device
			// record and 3 for the extended record. Without referents, a one-byte zero array is
			// returned rather than null.
			get
			{
				return
					(box is IInfoBoxReferents)
					? ((IInfoBoxReferents)box).GetReferentBytes()
					: new byte[1];
			}
		}
		
		public
			byte[]
			ShortsBytes
		{
			get
			{
				return
					(box is IInfoBoxShorts)
					? ((IInfoBoxShorts)box).GetShortsBytes()
					: new byte[1];
			}
		}

		
		public
			ElectrodeHardwareFlags
			ElectrodeFlags
		{
			get
			{
				return
					(box is IInfoBoxElectrodeFlags)
					?((IInfoBoxElectrodeFlags)box).GetElectrodeFlags()
					: ElectrodeHardwareFlags.Standard
					;
			}
		}

		public
			byte[]
			ADSGains
		{
			// Unlike RefBytes and ShortsBytes, gains and settings return null when the box lacks
			// them, so callers must check for null.
			get
			{
				return
					(box is IInfoBoxGains)
					? ((IInfoBoxGains)box).GetGains()
					: null
					;
			}
		}

		public
			WifiSettings
			Settings
		{
			get
			{
				return
					(box is IInfoBoxSettings)
					? ((IInfoBoxSettings)box).GetWifiSettings()
					: null
					;
			}
		}
		
		public
			int
			ChannelCount
		{
			get
			{
				return
					(box is IInfoBoxChannelCount)
					? ((IInfoBoxChannelCount)box).GetNumberOfChannels ()
					: 0
					;
			}
		}

		#endregion

		#region overrides of PacketData

		/// <summary>
		/// The stored type is truncated to a byte, so only its low 8 bits form the code.
		/// </summary>
		public override int GetPacketSubTypeCode ()
		{
			return (Byte)containedInfoType;
		}

		#endregion

		#region ctors

		public PacketInfoEx (byte[] contents) : base (contents)
		{
			containedInfoType = SmartConst.InfoType.INFO_TYPE_UNDEFINED;

			// The length is read once and passed with Data to the chosen box. The record structs
			// copy no more than this many bytes, capped by their own buffer size.
			int DataLength = GetDataLength ();

			// The assignment inside the switch expression stores the type before branching, so it
			// is kept even when no case assigns a box.
			switch (containedInfoType = (SmartConst.InfoType)DataType)
			{
				case SmartConst.InfoType.INFO_TYPE_IDS:
					box = new InfoBoxIDS (Data, DataLength);
					break;
					
				case SmartConst.InfoType.INFO_TYPE_IDS_EX:
					box = new InfoBoxIDSEx (Data, DataLength);
					break;
					
				case SmartConst.InfoType.INFO_TYPE_INFO:
					box = new InfoBoxInfo (Data, DataLength);
					break;

				case SmartConst.InfoType.INFO_TYPE_INFO_2:
					box = new InfoBoxInfo2 (Data, DataLength);
					break;

				case SmartConst.InfoType.INFO_TYPE_INFO_16:
					box = new InfoBoxInfo16 (Data, DataLength);
					break;

				case SmartConst.InfoType.INFO_TYPE_INFO_64:
					box = new InfoBoxInfo64 (Data, DataLength);
					break;

				case SmartConst.InfoType.INFO_TYPE_INFO_EXT:
					box = new InfoBoxInfoExt (Data, DataLength);
					break;
				
				case SmartConst.InfoType.INFO_TYPE_STATE:
					box = new InfoBoxInfoState (Data, DataLength);
					break;
				
				case SmartConst.InfoType.INFO_TYPE_DEVICE:
					box = new InfoBoxInfoDevice (Data, DataLength);
					break;
				
				case SmartConst.InfoType.INFO_TYPE_INFO_DISK:
					box = new InfoBoxInfoDisk (Data, DataLength);
					break;
				
				case SmartConst.InfoType.INFO_TYPE_ADS_GAINS:
					box = new InfoBoxGains (Data, DataLength);
					break;
					
				case SmartConst.InfoType.INFO_TYPE_CONSOLE_LINES:
					box = new InfoBoxSettings (Data, DataLength);
					break;
					
				case SmartConst.InfoType.INFO_TYPE_QCHANNELS:
					box = new InfoBoxQChannels (Data, DataLength);
					break;
					
				case SmartConst.InfoType.INFO_TYPE_INFO_BATTERY:
					box = new InfoBoxInfoBattery (Data, DataLength);
					break;
					
				case SmartConst.InfoType.INFO_TYPE_VERSIONS:
					box = new InfoBoxFirmwareVersions (Data, DataLength);
					break;
			}

		}

		#endregion

		#region overrides of Object

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();

			sb.Append (packetType);
			sb.Append (" ");
			
			// A packet with an unmatched type still prints, with "no BOX" in place of the record.
			if (box != null)
				sb.Append (" " + box.ToString ());
			else
				sb.Append (" no BOX");

			return sb.ToString ();
		}

		#endregion

	} // class PacketInfoEx
} // namespace Ralvidor.Essentials.Smart
