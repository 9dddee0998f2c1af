/*
 * Builds a time format from the current culture's long time pattern with milliseconds inserted
 * after the seconds. It then formats a DateTime with that pattern, optionally preceded by the
 * short date and a space.
 */
using System;
using System.Linq;
using System.Text;

using System.Text.RegularExpressions;
using System.Globalization;

namespace Ralvidor.Essentials
{
	public static class DateTimeExtentions
	{
		public const string StandardDateFormat = "dd.MM.yyyy";

		public const string StandardTimeFormat = "HH:mm:ss";

		public static String GetDetailedTimeFormatWithMilliseconds()
		{
			string TIMEFORMAT = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
			string addon = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "fff";
			// With pattern "HH:mm:ss" and decimal separator ".", the result is "HH:mm:ss.fff"; a
			// pattern with no colon before its seconds is returned unchanged.
			TIMEFORMAT = Regex.Replace(TIMEFORMAT, @"(:ss|:s)", "$1" + addon);
			return TIMEFORMAT;
		}

		public static String ToDetailedTimeString(this DateTime time, bool AddDate = false)
		{
			StringBuilder b = new StringBuilder();
			if (AddDate)
			{
				b.Append(time.ToShortDateString());
				b.Append(" ");
			}
			string ctTIMEFORMAT = GetDetailedTimeFormatWithMilliseconds();
			b.Append(time.ToString(ctTIMEFORMAT));
			return b.ToString();
		}
	}
}
