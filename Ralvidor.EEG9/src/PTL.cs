/*
 * Reads a binary record from a stream: a 32-byte header that holds two counts, then that many
 * 60-byte font records, then that many 704-byte label records. FontDesc and LabelDesc put their
 * raw fields into private attributed members and expose them as plain properties.
 */
using System.IO;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.EEG9
{
	class PTL
	{
		public Header Header;
		public FontDesc[] Fonts;
		public LabelDesc[] Labels;

		/// <summary>
		/// The header is read first because its counts size both arrays; fonts are read before
		/// labels, in file order, from the same stream.
		/// </summary>
		public PTL(Stream s)
		{
			Header = BinarySerializer.ReadClass<Header>(s);
			Fonts = BinarySerializer.ReadClasses<FontDesc>(s, Header.FontsCount);
			Labels = BinarySerializer.ReadClasses<LabelDesc>(s, Header.LabelsCount);
		}
	}

	[BinaryLayout(Size = 32)]
	class Header
	{
		[BinaryField(Offset = 2)]
		public byte FontsCount { get; set; }
		[BinaryField(Offset = 4)]
		public short LabelsCount { get; set; }
	}

	[BinaryLayout(Size = 60)]
	class FontDesc
	{
		/// <summary>
		/// The stored size is the negation of Size, so a raw -12 gives Size 12.
		/// </summary>
		[BinaryField(Offset = 0)]
		int minusSize { get { return -Size; } set { Size = -value; } }
		public int Size { get; set; }

		[BinaryField(Offset = 16)]
		ushort fontBold { get { return Bold ? (ushort)700 : (ushort)0; } set { Bold = value == 700; } }
		public bool Bold { get; set; }

		[BinaryField(Offset = 20)]
		byte fontItalic { get { return Italic ? (byte)255 : (byte)0; } set { Italic = value == 255; } }
		public bool Italic { get; set; }

		[BinaryField(Offset = 28)]
		[BinaryString(MaxLength = 32, Nullable = false)]
		public string Name { get; set; }
	}

	[BinaryLayout(Size = 704)]
	class LabelDesc
	{
		[BinaryField(Offset = 0)]
		[BinaryString(MaxLength = 64, Nullable = false)]
		public string ID { get; set; }

		[BinaryField(Offset = 64)]
		[BinaryString(MaxLength = 64, Nullable = false)]
		[BinaryArray(Length = 8)]
		public string[] Lines { get; set; }

		[BinaryField(Offset = 600)]
		byte red;
		[BinaryField(Offset = 601)]
		byte green;
		[BinaryField(Offset = 602)]
		byte blue;
		/// <summary>
		/// Builds "#RRGGBB" from the bytes at 600–602, for example 255, 128, 0 gives "#FF8000". The
		/// setter takes only 7 characters led by '#'; bad hex digits throw from Convert.ToByte.
		/// </summary>
		public string HtmlColor
		{
			get { return "#" + red.ToString("X2") + green.ToString("X2") + blue.ToString("X2"); }
			set
			{
				if (value == null || value.Length != 7 || value[0] != '#')
					throw new System.ArgumentException();
				red = System.Convert.ToByte(value.Substring(1, 2), 16);
				green = System.Convert.ToByte(value.Substring(3, 2), 16);
				blue = System.Convert.ToByte(value.Substring(5, 2), 16);
			}
		}

		[BinaryField(Offset = 604)]
		public byte FontIndex { get; set; }


		/// <summary>
		/// Joins the non-empty lines with CRLF and skips null or empty entries, so no blank lines
		/// appear; if every line is empty the result is "".
		/// </summary>
		public string Text
		{
			get
			{
				string res = "";
				foreach (var line in Lines)
					if (line != null && line != "")
						res += (res == "" ? "" : "\r\n") + line;
				return res;
			}
		}
	}
}
