using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.Essentials
{
	/// <summary>Класс для преобразований с помощью указателей типа 'byte[]'</summary>
	public static class StringOperations
	{
		/// <summary>
		/// Control characters and whitespace become spaces, so Trim later removes them at the ends.
		/// </summary>
		private static char ValidateChar(char c)
		{
			if (Char.IsLetterOrDigit(c)) return c;
			if (Char.IsPunctuation(c)) return c;
			if (Char.IsSymbol(c)) return c;
			return ' ';
		}

		/// <summary>Преобразование в строковый литерал (строка завершается здесь символом '\0')</summary>
		/// <param name="buf">Первый байт массива</param>
		/// <param name="Length">Количество байт, рассматриваемых как строковый литерал</param>
		/// <returns>Выделенный строковый литерал</returns>
		public static unsafe string DecodeString(byte* buf, int Length)
		{
			return DecodeString(buf, 0, Length);
		}

		/// <summary>Преобразование в строковый литерал (строка завершается здесь символом '\0')</summary>
		/// <param name="buf">Первый байт массива</param>
		/// <param name="Length">Количество байт, рассматриваемых как строковый литерал</param>
		/// <returns>Выделенный строковый литерал</returns>
		public static unsafe string DecodeString(byte* buf, int StartIndex, int Length)
		{
			// Reads buf[StartIndex..StartIndex+Length-1]; the caller must ensure those bytes
			// exist.
			byte[] bb = new byte[Length];
			if (StartIndex < 0) StartIndex = 0;
			if (Length <= 0) return null;
			bool oklen = false;
			for (int i = 0; i < Length; i++)
			{
				byte c = buf[i + StartIndex];
				// After the first zero byte every remaining position is padded with spaces.
				if (c == 0) { oklen = true;	}
				if (!oklen) bb[i] = (byte)ValidateChar((char)c); else bb[i] = (byte)' ';
			}
			return DecodeString(bb);
		}

		/// <summary>Преобразование в строковый литерал (строка завершается здесь символом '\0')</summary>
		/// <param name="buf">Первый байт массива</param>
		/// <returns>Выделенный строковый литерал</returns>
		public static string DecodeString(byte[] buf)
		{
			// Bytes are taken as code page 1251 and re-encoded to the system default before
			// decoding.
			byte[] sss = System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Default, buf);
			return System.Text.Encoding.Default.GetString(sss).Trim();
		}

		public static unsafe void EncodeString(byte* Start, string Text, int Length, System.Text.Encoding encoding = null)
		{
			byte[] buffer1 = null;
			// Text longer than Length is cut off with no terminating zero; shorter text is
			// zero-padded.
			if (!string.IsNullOrEmpty(Text))
				buffer1 = (encoding ?? System.Text.Encoding.Default).GetBytes(Text);
			else
				buffer1 = new byte[Length];
			int i = 0;
			for (; i < Math.Min(buffer1.Length, Length); i++)
				Start[i] = buffer1[i];
			for (int j = i; j < Length; j++)
				Start[j] = 0;
		}

		/// <summary>
		/// Splits on zero bytes; each zero ends a string, so consecutive zeros give empty strings
		/// and a trailing zero adds one more. Strings longer than 255 are truncated.
		/// </summary>
		public static List<string> BytesToStrings(byte[] buffer)
		{
			if (buffer == null) return null;

			List<string> list = new List<string>();

			var chars = new char[255];
			Action<int, int> AddToString = (index, length) =>
			{
				string s = "";
				if (length > 0) s = new string(chars, 0, length);
				list.Add(s);
			};

			int j = 0;
			int Index = 0;
			for (int i = 0; i < buffer.Length; i++)
			{
				if (buffer[i] == 0)
				{
					AddToString(Index, j);
					Index++;
					j = 0;
				}
				else
				{
					// Bytes map straight to chars, Latin-1 style, without a code page.
					if (j < 255) chars[j++] = (char)buffer[i];
				}
			}
			AddToString(Index, j);
			return list;
		}
	}
}
