/*
 * Holds a global debug flag for restriction mode and a parser that accepts numbers written with
 * either a comma or a dot as the decimal separator.
 */
using System;
using System.Linq;

using System.Globalization;


namespace Ralvidor.Essentials
{
	public static class EssentialsConst
	{
		/// <summary>
		/// Отладка режима ограничений функций прибора (демо/тестовый) для серверного приложения
		/// </summary>
		public static bool RestrictionsDebug = false;

		public static Double? StringToDoubleUniversal(String svalue)
		{
			if (String.IsNullOrEmpty(svalue)) return null;
			string expect = ".";
			// If the text contains any comma, the comma becomes the decimal separator, so "1,5"
			// and "1.5" both parse to 1.5; "1,000.5" fails because the dot is then rejected.
			if (svalue.Contains(",")) expect = ",";
			var cult = new CultureInfo("en-GB");
			cult.NumberFormat.NumberDecimalSeparator = expect;
			NumberStyles style = NumberStyles.Float;

			double value;
			bool isValidValue = double.TryParse(svalue, style, cult, out value);
			// Null for null, empty or unparsable text.
			if (isValidValue) return value;
			else return null;
		}
	}
}
