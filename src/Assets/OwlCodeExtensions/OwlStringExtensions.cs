/*
 * Turns table and save text into numbers, flags and dates, so a blank value never throws, while
 * any other text that does not parse still throws.
 */
using System;
using System.Globalization;

namespace OwlCodeExtensions
{
	// The game's string conversions: null or "" reads as 0, false or the default date; numbers and dates in invariant culture.
	public static class OwlStringExtensions
	{
		public static int ToInt(this string a_str)
		{
			if (string.IsNullOrEmpty(a_str))
				return 0;
			// Integer style only, a sign and digits, so "1,000" or "1.0" throws.
			return int.Parse(a_str, CultureInfo.InvariantCulture);
		}

		public static double ToDouble(this string a_str)
		{
			if (string.IsNullOrEmpty(a_str))
				return 0;
			return double.Parse(a_str, CultureInfo.InvariantCulture);
		}

		public static float ToSingle(this string a_str)
		{
			if (string.IsNullOrEmpty(a_str))
				return 0;
			return float.Parse(a_str, CultureInfo.InvariantCulture);
		}

		public static bool ToBoolean(this string a_str)
		{
			if (string.IsNullOrEmpty(a_str))
				return false;
			// bool.Parse takes only True or False, in any case and with surrounding spaces; "1" or
			// "yes" throws.
			return bool.Parse(a_str);
		}

		public static DateTime ToDateTime(this string a_str)
		{
			if (string.IsNullOrEmpty(a_str))
				return default(DateTime);
			return DateTime.Parse(a_str, CultureInfo.InvariantCulture);
		}
	}
}
