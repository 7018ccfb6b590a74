/*
 * Builds localized display strings: season names from season IDs, ordinal numbers, rank ranges,
 * position names and grouped numbers, plus regex checks for email and bind-password input. Every
 * ordinal, rank and number path ends in FormatNumber, which reads the static NumberFormat. So
 * InitializeNumberFormat must run before any of them, and its separators come from localization
 * lookups.
 */
using UnityEngine;
using System.Globalization;
using System.Text.RegularExpressions;

public class UtilTextFormat
{
	private const string SEASONCODE_PRO = "SSN";
	private const string SEASONCODE_AMT = "AML";

	private static NumberFormatInfo NumberFormat;

	/// <summary>
	/// Uses fixed groups of three digits and two decimal places; negative pattern 1 puts a leading
	/// minus, as in -1,234.
	/// </summary>
	public static void InitializeNumberFormat()
	{
		NumberFormat = new NumberFormatInfo();
		NumberFormat.NumberGroupSizes = new int[] { 3 };
		NumberFormat.NumberGroupSeparator = Localization.Get("0000 General - Group Separator");
		NumberFormat.NumberDecimalDigits = 2;
		NumberFormat.NumberDecimalSeparator = Localization.Get("0000 General - Decimal Separator");
		NumberFormat.NumberNegativePattern = 1;
	}

	public static string GetPlatformString()
	{
		return RuntimePlatform.Android.ToString();
	}

	/// <summary>
	/// The first three characters are the season code and the rest is parsed as the season number,
	/// so "SSN12" fills 12 into the localized pro format. An unknown code is itself used as the
	/// format string, an ID shorter than three characters throws, and a non-numeric remainder makes
	/// int.Parse throw.
	/// </summary>
	public static string GetSeasonString(string seasonID)
	{
		string seasonFormat = seasonID.Substring(0, 3);
		if (seasonFormat.Equals(SEASONCODE_PRO))
		{
			seasonFormat = Localization.Get("CompSeason Pro");
		}
		else if (seasonFormat.Equals(SEASONCODE_AMT))
		{
			seasonFormat = Localization.Get("CompSeason Amateur");
		}
		int seasonNumber = int.Parse(seasonID.Substring(3, seasonID.Length - 3));
		return string.Format(seasonFormat, seasonNumber);
	}

	public static string GetSeasonShortString(string seasonID)
	{
		string seasonFormat = seasonID.Substring(0, 3);
		if (seasonFormat.Equals(SEASONCODE_PRO))
		{
			seasonFormat = Localization.Get("CompSeason Short Pro");
		}
		else if (seasonFormat.Equals(SEASONCODE_AMT))
		{
			seasonFormat = Localization.Get("CompSeason Short Amateur");
		}
		int seasonNumber = int.Parse(seasonID.Substring(3, seasonID.Length - 3));
		return string.Format(seasonFormat, seasonNumber);
	}

	public static string GetNumberWithSuffix(int number)
	{
		string suffixKey;
		// Endings 11 to 13 take "th" even though their last digit is 1 to 3: 112 gives 12, so
		// "th", while 121 gives 21 and last digit 1, so "st". Negative input yields negative
		// remainders and falls through to "th".
		int lastTwoDigits = number % 100;
		if (lastTwoDigits >= 11 && lastTwoDigits <= 13)
		{
			suffixKey = "0000 General - Suffix th";
		}
		else
		{
			int lastDigit = number % 10;
			if (lastDigit == 1)
			{
				suffixKey = "0000 General - Suffix st";
			}
			else if (lastDigit == 2)
			{
				suffixKey = "0000 General - Suffix nd";
			}
			else if (lastDigit == 3)
			{
				suffixKey = "0000 General - Suffix rd";
			}
			else
			{
				suffixKey = "0000 General - Suffix th";
			}
		}
		return string.Format(Localization.Get(suffixKey), FormatNumber((long)number));
	}

	public static string GetRankRange(int[] rankRange)
	{
		// The array needs at least two elements, and only the first two are read.
		return GetRankRange(rankRange[0], rankRange[1]);
	}

	public static string GetRankRange(int startRank, int endRank)
	{
		// Equal start and end ranks collapse to a single ordinal instead of a range.
		if (startRank == endRank)
		{
			return GetNumberWithSuffix(startRank);
		}
		return string.Format(Localization.Get("0000 General - Range"), GetNumberWithSuffix(startRank), GetNumberWithSuffix(endRank));
	}

	public static string GetPositionName(int clubRank)
	{
		// Only ranks 1 and 2 have their own names; every other value, including zero and
		// negatives, becomes an ordinal inside the "Other" format.
		switch (clubRank)
		{
			case 1:
				return Localization.Get("CompPosName Winner");
			case 2:
				return Localization.Get("CompPosName Runner");
			default:
				return string.Format(Localization.Get("CompPosName Other"), GetNumberWithSuffix(clubRank));
		}
	}

	public static string FormatNumber(long value)
	{
		return FormatNumber((object)value, "n0");
	}

	public static string FormatNumber(object value, int decimalDigits)
	{
		return FormatNumber(value, "n" + decimalDigits);
	}

	public static string FormatNumber(object value, string format)
	{
		// Builds a composite format such as "{0:n2}", so the value is written with the group and
		// decimal separators from NumberFormat.
		return string.Format(NumberFormat, "{0:" + format + "}", value);
	}

	public static bool IsValidEmailFormat(string email)
	{
		// The match ignores case, and the final domain part must be two to four letters.
		return Regex.IsMatch(email, "^[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,4}$", RegexOptions.IgnoreCase);
	}

	public static bool IsValidBindPassword(string password)
	{
		// Accepts only 4 to 12 ASCII letters or digits.
		return Regex.IsMatch(password, "^[0-9a-zA-Z]{4,12}$");
	}
}
