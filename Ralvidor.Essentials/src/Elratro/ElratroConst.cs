/*
 * Defines the framing bytes, header byte offsets and code enums of the Elratro packet format used
 * by the packet classes beside it. GetPrecision maps a streaming data format to a signal
 * precision, and OperationCodeValid checks a raw byte against the OperationCode values.
 */
using System;

namespace Ralvidor.Essentials.Elratro
{
	public static class ElratroConst
	{
		public const Byte STX = 0x02;     	// начало пакета
		public const Byte ETX = 0x03;	    // конец пакета

		/// <summary>
		/// STX sits at index 0, so the op code is at 1, the data size at 2, the ID code at 3 and
		/// the info byte at 4.
		/// </summary>
		public const int PacketOperationCodePosition = 1;
		public const int PacketDataSizePosition = 2;
		public const int PacketIDCodePosition = 3;
		public const int PacketInfoPosition = 4;

		/// <summary>
		/// OnePerSecond and Episodic both map to Draft, while None, Logacy and any unlisted value
		/// give Unknown.
		/// </summary>
		public static SignalPacketPrecision GetPrecision(StreamingDataFormat format)
		{
			switch (format)
			{
				case StreamingDataFormat.LowResolutionContinuous:
					return SignalPacketPrecision.Low;
				case StreamingDataFormat.HighResolutionContinuous:
					return SignalPacketPrecision.High;
				case StreamingDataFormat.OnePerSecond:
					return SignalPacketPrecision.Draft;
				case StreamingDataFormat.Episodic:
					return SignalPacketPrecision.Draft;
				default:
					return SignalPacketPrecision.Unknown;
			}
		}

		public enum PacketType
		{
			Unknown = 0,
			NAK = 1,
			ACK = 2,
			Operation = 3,
			OperationAnswer = 4,
			Signal = 5
		}

		/// <summary>
		/// Enum.IsDefined accepts the byte because OperationCode is byte-based, so 0x73 is valid
		/// and 0x72 is not.
		/// </summary>
		public static bool OperationCodeValid(byte OpCode)
		{
			return Enum.IsDefined(typeof(OperationCode), OpCode); 
		}

		// ACK/NAK codes
		public const byte CODE_ACK = 0x06;
		public const byte CODE_NAK = 0x15;

		// Operatioin codes
		public enum OperationCode : byte
		{
			OPCODE_SETDATAFORMAT = 0x70,
			OPCODE_GETREVISION = 0x73,
			OPCODE_GETINFO = 0x74,
			OPCODE_BLUETOOTH_TIMEOUT = 0x75,
			/// <summary>
			/// Each answer code is its request code with the high bit set, e.g. 0x73 | 0x80 = 0xF3.
			/// </summary>
			OPCODE_GETREVISION_ANSWER = 0xF3,
			OPCODE_GETINFO_ANSWER = 0xF4,
			OPCODE_BLUETOOTH_TIMEOUT_ANSWER = 0xF5
		};  // End of Enum: OperationCode


		// Information codes
		public enum InfoCode : byte
		{
			INFOCODE_SERIAL = 2,
			INFOCODE_BT_TIMEOUT = 4,
			INFOCODE_MODEL = 5
		};  // End of Enum: InfoCode
	
		// StreamingDataFormat
		public enum StreamingDataFormat : byte
		{
			None = 0,
			Logacy = 0x01,
			LowResolutionContinuous = 0x02,
			HighResolutionContinuous = 0x07,
			OnePerSecond = 0x08,
			Episodic = 13
		}

		public enum SignalPacketPrecision
		{
			Unknown = 0,
			Low,
			High,
			Draft
		}


	} // End of Class: ElratroConst
} // End of Enclosure: 
