/*
 * Splits a string into words one call at a time and keeps the position between calls; setting
 * String restarts at the beginning.
 */
using System;

namespace Ralvidor.EEG9
{
	class WordReader
	{
		/// <summary>
		/// Returns null once the input is used up. Quotes are stripped, so "a b" gives a b; an
		/// unclosed quote pushes pos past the end and gives null.
		/// </summary>
		public string NextWord()
		{
			// пропускаем пробелы
			while (pos < str.Length && IsSpace(str[pos]))
				pos++;

			int start = pos;
			int len = 0;
			if (pos < str.Length && str[pos] == '"')
			{
				start++;
				while (start + len < str.Length && str[start + len] != '"')
					len++;
				pos = start + len + 1;
			}
			else
			{
				if (start >= str.Length)
					return null;
				while (start + len < str.Length && !IsSpace(str[start + len]))
					len++;
				pos = start + len;
			}
			if (pos > str.Length)
				return null;
			return str.Substring(start, len);
		}

		public string String
		{
			get { return str; }
			set
			{
				str = value;
				pos = 0;
			}
		}

		static bool IsSpace(char c) 
		{
			return c == ' ' || c == '\r' || c == '\n' || c == '\t';
		}

		/// <summary>
		/// Returns the rest of the string after pos, split only on spaces; tabs and newlines stay
		/// inside the pieces.
		/// </summary>
		internal string[] GetAllToEnd()
		{
			if (pos >= str.Length)
				return new string[0];
			string s = str.Substring(pos);
			return s.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
		}

		string str = "";
		int pos = 0;
	}
}
