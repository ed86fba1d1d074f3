namespace Zenvedex.Runtime
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Globalization;

	/// <summary>
	/// Utility class to work with the DateTime C# class.
	/// </summary>
	public sealed class DateTimeHelper {

		/// <summary>
		/// Private constructor: the class only holds static members and is never instantiated.
		/// </summary>
		private DateTimeHelper() {}

		public static string StringDateFormat() { return "ddMMMyyyy"; }
		public static string StringDateTimeFormat() { return "ddMMMyyyy HH:mm"; }
		/// <summary>
		/// Uses the invariant culture so the month abbreviation in the log prefix does not change
		/// with the user's locale.
		/// </summary>
		public static string LogDateTime() { return "[" + System.DateTime.Now.ToString(StringDateTimeFormat(), CultureInfo.InvariantCulture) + "] "; }

		/// <summary>
		/// Converts from a month abbreviation to a number (index).
		/// </summary>
		/// <param name="monthName"></param>
		/// <returns></returns>
		public static int MonthStringToNumber(string monthName)
		{
			// Returns -1 for null or any unrecognised text; callers pass it straight to the
			// DateTime constructor, which rejects it, so the input fails validation.
			if (monthName == null) return -1;

			else if (String.Compare(monthName, "JAN", true, CultureInfo.InvariantCulture) == 0) return 1;
			else if (String.Compare(monthName, "FEB", true, CultureInfo.InvariantCulture) == 0) return 2;
			else if (String.Compare(monthName, "MAR", true, CultureInfo.InvariantCulture) == 0) return 3;
			else if (String.Compare(monthName, "APR", true, CultureInfo.InvariantCulture) == 0) return 4;
			else if (String.Compare(monthName, "MAY", true, CultureInfo.InvariantCulture) == 0) return 5;
			else if (String.Compare(monthName, "JUN", true, CultureInfo.InvariantCulture) == 0) return 6;
			else if (String.Compare(monthName, "JUL", true, CultureInfo.InvariantCulture) == 0) return 7;
			else if (String.Compare(monthName, "AUG", true, CultureInfo.InvariantCulture) == 0) return 8;
			else if (String.Compare(monthName, "SEP", true, CultureInfo.InvariantCulture) == 0) return 9;
			else if (String.Compare(monthName, "OCT", true, CultureInfo.InvariantCulture) == 0) return 10;
			else if (String.Compare(monthName, "NOV", true, CultureInfo.InvariantCulture) == 0) return 11;
			else if (String.Compare(monthName, "DEC", true, CultureInfo.InvariantCulture) == 0) return 12;

			return -1;
		}

		/// <summary>
		/// Converts a DateTime instance to a short string representation.
		/// </summary>
		/// <param name="dateTime">DateTime to convert to String</param>
		/// <param name="suppressYear">Whether to no display Year number in the resulting String</param>
		/// <param name="includeTime">Whether to display date toghether with its time (HH:mm) in the resulting String</param>
		/// <returns>String representation of the DateTime instance</returns>
		public static string ToString(DateTime dateTime, bool suppressYear, bool includeTime) {
			string result;
			StringBuilder sb = new StringBuilder();

			// Produces labels such as "05Mar24" or "05Mar2031 14:07"; month names are fixed
			// English abbreviations regardless of culture.
			sb.Append(dateTime.Day.ToString("d2", CultureInfo.InvariantCulture));
			switch (dateTime.Month) {
				case 01: sb.Append("Jan"); break;
				case 02: sb.Append("Feb"); break;
				case 03: sb.Append("Mar"); break;
				case 04: sb.Append("Apr"); break;
				case 05: sb.Append("May"); break;
				case 06: sb.Append("Jun"); break;
				case 07: sb.Append("Jul"); break;
				case 08: sb.Append("Aug"); break;
				case 09: sb.Append("Sep"); break;
				case 10: sb.Append("Oct"); break;
				case 11: sb.Append("Nov"); break;
				case 12: sb.Append("Dec"); break;
			}
			if (!suppressYear) {
				// Years 1900-2029 print as two digits and later years as four, which mirrors the
				// parse rule mapping 30-99 to 19xx and 00-29 to 20xx. Years before 1900 give a
				// negative value here.
				if (dateTime.Year < 2030) {
					if (dateTime.Year < 2000)
						sb.Append((dateTime.Year - 1900).ToString("d2", CultureInfo.InvariantCulture));
					else
						sb.Append((dateTime.Year - 2000).ToString("d2", CultureInfo.InvariantCulture));
				} else {
					sb.Append(dateTime.Year.ToString("d4", CultureInfo.InvariantCulture));
				}
			}
			if (includeTime) {
				sb.Append(" ");
				sb.Append(dateTime.Hour.ToString("d2", CultureInfo.InvariantCulture));
				sb.Append(":");
				sb.Append(dateTime.Minute.ToString("d2", CultureInfo.InvariantCulture));
			}
			result = sb.ToString();
			return result;
		}

		/// <summary>
		/// Converts a DateTime instance to a short string representation.
		/// </summary>
		/// <param name="dateTime">DateTime to convert to String</param>
		/// <param name="includeTime">Whether to display date toghether with its time (HH:mm) in the resulting String</param>
		/// <returns>String representation of the DateTime instance</returns>
		public static string ToString(DateTime dateTime, bool includeTime) {
			return ToString(dateTime, false, includeTime);
		}

		/// <summary>
		/// Converts a pair of DateTime instances to a short string representation.
		/// </summary>
		/// <param name="startDate">Instance of DateTime indicating the start of the range</param>
		/// <param name="endDate">Instance of DateTime indicating the end of the range</param>
		/// <returns>String representation of both DateTime instances</returns>
		public static string ToString(DateTime startDate, DateTime endDate) {
			// Shared parts are printed once: same month gives "03-07Mar24", same year gives
			// "28Feb-03Mar24", otherwise both dates are printed in full.
			if (startDate == endDate) {
				return ToString(startDate, false);
			} else if (startDate.Month == endDate.Month && startDate.Year == endDate.Year) {
				// Compares by month and year only, so differing times are dropped from the label.
				return startDate.Day.ToString("d2", CultureInfo.InvariantCulture) + '-' + ToString(endDate, false);
			} else if (startDate.Year == endDate.Year) {
				return ToString(startDate, true, false) + '-' + ToString(endDate, false);
			} else {
				return ToString(startDate, false) + "-" + ToString(endDate, false);
			}
		}

		public static string BuildShortDateTimeRegularExpression(string dayGroup, string monthGroup, string yearGroup, string hourGroup, string minuteGroup, bool includeTime) {
			return BuildShortDateTimeRegularExpression(dayGroup, monthGroup, yearGroup, hourGroup, minuteGroup, includeTime, CultureInfo.CurrentCulture);
		}

		public static string BuildShortDateTimeRegularExpression(string dayGroup, string monthGroup, string yearGroup, string hourGroup, string minuteGroup, bool includeTime, CultureInfo myCulture) {
			StringBuilder sb = new StringBuilder();

			string pattern = myCulture.DateTimeFormat.ShortDatePattern;
			string dateSeparator = myCulture.DateTimeFormat.DateSeparator;
			string unicodeSeparator = @"\u" + Convert.ToInt32(dateSeparator[0]).ToString("X4");
			// Splitting on each separator character assumes the short date pattern has no other
			// literal text.
			string[] splits = pattern.Split(dateSeparator.ToCharArray());
			for (int i = 0; i < splits.Length; i++) {
				if (splits[i] == "d" || splits[i] == "dd") {
					splits[i] = dayGroup;
				}	else if (splits[i] == "M" || splits[i] == "MM") {
					splits[i] = monthGroup;
				} else if (splits[i] == "y" || splits[i] == "yy" || splits[i] == "yyyy") {
					splits[i] = yearGroup;
				} else {
					// Returns null when a pattern part is not a plain day, month or year token,
					// for example "MMM" or a quoted literal.
					return null;
				}
				
				sb.Append(@"(?<");
				sb.Append(splits[i]);
				sb.Append(@">");

				// Day and month take one or two digits, while the year takes two to four.
				if (splits[i] == dayGroup || splits[i] == monthGroup) sb.Append(@"\d{1,2})");
				else sb.Append(@"\d{2,4})");

				// The separator is optional, so compact input like "050324" also matches.
				if  (i < splits.Length-1) {
					sb.Append("(");
					sb.Append(unicodeSeparator);
					sb.Append(")");
					sb.Append("?");
				}
			}
			if (includeTime) {
				sb.Append(@"(\s+(?<" + hourGroup + @">\d{1,2}):?(?<" + minuteGroup + @">\d{2}))?");
			}
			return sb.ToString();
		}

		public static string BuildShortDateTimeRegularExpression(bool includeTime) {
			return BuildShortDateTimeRegularExpression(includeTime, CultureInfo.CurrentCulture);
		}

		public static string BuildShortDateTimeRegularExpression(bool includeTime, CultureInfo myCulture) {
			return BuildShortDateTimeRegularExpression(
				"day", "month", "year", "hour", "minutes", includeTime, myCulture);
		}

		public static DateTime ParseShortDateTime(Match match, string dayGroup, string monthGroup, string yearGroup, string hourGroup, string minuteGroup, bool acceptsTime) {
			if (match == null) {
				throw new ArgumentNullException("match");
			}

			DateTime dateTime;
			int dayNumber = Convert.ToInt32(match.Groups[dayGroup].ToString(), CultureInfo.InvariantCulture);
			int yearNumber = Convert.ToInt32(match.Groups[yearGroup].ToString(), CultureInfo.InvariantCulture);
			// Two-digit years 30-99 map to 1930-1999 and 00-29 to 2000-2029; values over 99 are
			// kept as typed, e.g. "124" stays year 124.
			if (yearNumber >= 30 && yearNumber <= 99) {
				yearNumber = 1900 + yearNumber;
			} else if (yearNumber <= 99) {
				yearNumber = 2000 + yearNumber;
			}
			int monthNumber = Convert.ToInt32(match.Groups[monthGroup].ToString(), CultureInfo.InvariantCulture);
			int hourNumber = 0;
			int minuteNumber = 0;
			if (acceptsTime) {
				try {
					hourNumber = Convert.ToInt32(match.Groups[hourGroup].ToString(), CultureInfo.InvariantCulture);
					minuteNumber = Convert.ToInt32(match.Groups[minuteGroup].ToString(), CultureInfo.InvariantCulture);
				} catch (FormatException) {
					hourNumber = 0;
					minuteNumber = 0;
				}
			}
			try {
				dateTime = new DateTime(yearNumber, monthNumber, dayNumber, hourNumber, minuteNumber, 0);
				return dateTime;
			} catch (ArgumentOutOfRangeException) {
				// An impossible date such as 31 February returns DateTime.MinValue, which callers
				// treat as failure.
				return DateTime.MinValue;
			} catch (System.ArgumentException) {
				return DateTime.MinValue;
			}
		}

		public static DateTime ParseShortDateTime(Match match, bool acceptsTime) {
			return ParseShortDateTime(
				match, "day", "month", "year", "hour", "minutes", acceptsTime);
		}

		#region ValidateTime (WebText) method

		public static bool WebValidateTimePart(ref string dateTimeText, ref DateTime dateTime, bool acceptsTime, CultureInfo myCulture) {
			return WebValidateTimePart(ref dateTimeText, ref dateTime, acceptsTime, myCulture, false);
		}

		public static bool WebValidateTimePart(ref string dateTimeText, ref DateTime dateTime, bool acceptsTime, CultureInfo myCulture, bool useCurrentCultureForNumeric) {
			// Works on copies so the ref arguments stay untouched unless a parser returns without
			// throwing.
			string designWebText = dateTimeText;
			DateTime designDateTime = dateTime;

			try {
				bool result;
				// The textual month form is tried before the numeric culture form.
				if (ValidateDayMonthYearTimeString(designWebText, ref designWebText, ref designDateTime, acceptsTime, myCulture)) {
					result = true;
				} else if (ValidateNumericDayMonthYearTimeString(
					designWebText, ref designWebText, ref designDateTime, acceptsTime, useCurrentCultureForNumeric ? CultureInfo.CurrentCulture : myCulture)) {
					result = true;
				} else {
					result = false;
				}

				dateTimeText = designWebText;
				dateTime = designDateTime;

				return result;
			} catch (FormatException) {
				return false;
			}
		}

		#endregion

		#region ValidateDate (WebText) method

		public static bool WebValidateDatePart(ref string dateTimeText, ref DateTime dateTime, bool acceptsTime, CultureInfo myCulture) {
			return WebValidateDatePart(ref dateTimeText, ref dateTime, acceptsTime, myCulture, false);
		}

		public static bool WebValidateDatePart(ref string dateTimeText, ref DateTime dateTime, bool acceptsTime, CultureInfo myCulture, bool useCurrentCultureForNumeric) {
			string designWebText = dateTimeText;
			// Starts from MinValue, so on failure the caller's date is overwritten with MinValue.
			DateTime designDateTime = DateTime.MinValue;

			try {
				bool result;
				// Order matters: the day-month-year form must come before day-month, because the
				// shorter pattern also matches a full date and would ignore the year.
				if (ValidateDayMonthYearString(
					dateTimeText, ref designWebText, ref designDateTime, acceptsTime)) {
					result = true;
				} else if (ValidateDayMonthString(
					dateTimeText, ref designWebText, ref designDateTime, acceptsTime)) {
					result = true;
				} else if (ValidateDayString(
					dateTimeText, ref designWebText, ref designDateTime, acceptsTime)) {
					// Plain numbers are tried before numeric dates, so input like "15" is read as
					// a day of the current month.
					result = true;
				} else if (ValidateNumericDayMonthYearTimeString(
					dateTimeText, ref designWebText, ref designDateTime, acceptsTime, useCurrentCultureForNumeric ? CultureInfo.CurrentCulture : myCulture)) {
					result = true;
				} else {
					result = false;
				}

				dateTimeText = designWebText;
				dateTime = designDateTime;

				return result;
			} catch (FormatException) {
				return false;
			}
		}

		#endregion

		#region ValidateDayMonthYearString method

		/// <summary>
		/// Validates whether a string is an expression for a valid DateTime instance.
		/// </summary>
		/// <param name="text">String expression of date and time</param>
		/// <param name="textObject">String representation of the date and time that the parameter represents</param>
		/// <param name="dateTimeObject">DateTime instance that the string parameter represents</param>
		/// <param name="acceptsTime">Defines whether string parameter may accept time in its value</param>
		/// <returns>Boolean value defining whether the string expression of date and time is valid</returns>
		public static bool ValidateDayMonthYearString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime) {
			Regex baseRegex = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)(\s*)(?<year>(\d{4})|(\d{2}))", RegexOptions.IgnoreCase);

			if (baseRegex.IsMatch(text)) {
				Match baseMatch = baseRegex.Match(text);
				// The matched text is replaced by the canonical label on success; on failure it
				// keeps the raw match.
				textObject = baseMatch.Value;
				int dayNumber = Convert.ToInt32(baseMatch.Groups["day"].ToString(), CultureInfo.InvariantCulture);
				string monthString = baseMatch.Groups["month"].ToString().ToUpper(CultureInfo.InvariantCulture);
				int yearNumber = Convert.ToInt32(baseMatch.Groups["year"].ToString(), CultureInfo.InvariantCulture);
				if (yearNumber >= 30 && yearNumber <= 99) {
					yearNumber = 1900 + yearNumber;
				} else if (yearNumber <= 99) {
					yearNumber = 2000 + yearNumber;
				}
				int monthNumber = 0;
				int hourNumber = 0;
				int minutesNumber = 0;

				monthNumber = MonthStringToNumber(monthString);
				try {
					dateTimeObject = new DateTime(yearNumber, monthNumber, dayNumber, hourNumber, minutesNumber, 0);
					textObject = ToString(dateTimeObject, acceptsTime);
					return true;
				} catch (ArgumentOutOfRangeException) {
					return false;
				} catch (System.ArgumentException) {
					return false;
				}
			} else {
				return false;
			}
		}

		#endregion

		#region ValidateDayMonthYearTimeString method

		/// <summary>
		/// Validates whether a string is an expression for a valid DateTime instance.
		/// </summary>
		/// <param name="text">String expression of date and time</param>
		/// <param name="textObject">String representation of the date and time that the parameter represents</param>
		/// <param name="dateTimeObject">DateTime instance that the string parameter represents</param>
		/// <param name="acceptsTime">Defines whether string parameter may accept time in its value</param>
		/// <returns>Boolean value defining whether the string expression of date and time is valid</returns>
		public static bool ValidateDayMonthYearTimeString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime) {
			return ValidateDayMonthYearTimeString(text, ref textObject, ref dateTimeObject, acceptsTime, CultureInfo.CurrentCulture);
		}

		public static bool ValidateDayMonthYearTimeString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime, CultureInfo myCulture) {
			Regex baseRegex;
			if (acceptsTime) {
				// The time part, whitespace and time together, is optional.
				baseRegex = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)(\s*)(?<year>(\d{4})|(\d{2}))((\s+)(?<time>(\d{1,2}:\d{2}|\d{1,4})))?", RegexOptions.IgnoreCase);
			} else {
				baseRegex = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)(\s*)(?<year>(\d{4})|(\d{2}))", RegexOptions.IgnoreCase);
			}

			if (baseRegex.IsMatch(text)) {
				Match baseMatch = baseRegex.Match(text);
				textObject = baseMatch.Value;
				int dayNumber = Convert.ToInt32(baseMatch.Groups["day"].ToString(), CultureInfo.InvariantCulture);
				string monthString = baseMatch.Groups["month"].ToString().ToUpper(CultureInfo.InvariantCulture);
				int yearNumber = Convert.ToInt32(baseMatch.Groups["year"].ToString(), CultureInfo.InvariantCulture);
				int monthNumber = 0;
				int hourNumber = 0;
				int minutesNumber = 0;
				if (yearNumber >= 30 && yearNumber <= 99) {
					yearNumber = 1900 + yearNumber;
				} else if (yearNumber <= 99) {
					yearNumber = 2000 + yearNumber;
				}
				
				if (acceptsTime) {
					try {
						ValidateTime(baseMatch.Groups["time"].ToString(), out hourNumber, out minutesNumber, myCulture);
					} catch (FormatException) {
						hourNumber = 0;
						minutesNumber = 0;
					}
				}

				monthNumber = MonthStringToNumber(monthString);
				try {
					dateTimeObject = new DateTime(yearNumber, monthNumber, dayNumber, hourNumber, minutesNumber, 0);
					textObject = ToString(dateTimeObject, acceptsTime);
					return true;
				} catch (ArgumentOutOfRangeException) {
					return false;
				} catch (System.ArgumentException) {
					return false;
				}
			} else {
				return false;
			}
		}

		#endregion

		#region ValidateNumericDayMonthYearTimeString method

		/// <summary>
		/// Validates whether a string is an expression for a valid DateTime instance.
		/// </summary>
		/// <param name="text">String expression of date and time</param>
		/// <param name="textObject">String representation of the date and time that the parameter represents</param>
		/// <param name="dateTimeObject">DateTime instance that the string parameter represents</param>
		/// <param name="acceptsTime">Defines whether string parameter may accept time in its value</param>
		/// <returns>Boolean value defining whether the string expression of date and time is valid</returns>
		public static bool ValidateNumericDayMonthYearTimeString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime) {
			return ValidateNumericDayMonthYearTimeString(text, ref textObject, ref dateTimeObject, acceptsTime, CultureInfo.CurrentCulture);
		}

		public static bool ValidateNumericDayMonthYearTimeString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime, CultureInfo myCulture) {
			Regex baseRegex;

			string pattern = myCulture.DateTimeFormat.ShortDatePattern;
			string separator = myCulture.DateTimeFormat.DateSeparator;
			string[] splits = pattern.Split(separator.ToCharArray());
			// Only cultures whose short date pattern has exactly three separated parts are
			// supported.
			if (splits.Length != 3) return false;

			string regExp = BuildShortDateTimeRegularExpression(true,myCulture);
			baseRegex = new Regex(regExp, RegexOptions.IgnoreCase);

			if (baseRegex.IsMatch(text)) {
				Match baseMatch = baseRegex.Match(text);
				textObject = baseMatch.Value;
				dateTimeObject = ParseShortDateTime(baseMatch, acceptsTime);
				// MinValue is the failure signal from ParseShortDateTime, so a genuine MinValue
				// date would also be rejected.
				if (dateTimeObject == DateTime.MinValue) return false;
				textObject = ToString(dateTimeObject, acceptsTime);
				return true;
			} else {
				return false;
			}
		}

		#endregion

		#region ValidateTime method

		private static void ValidateTime(string time, out int hour, out int minutes) {
			ValidateTime(time, out hour, out minutes, CultureInfo.CurrentCulture);
		}

		private static void ValidateTime(string time, out int hour, out int minutes, CultureInfo myCulture) {
			hour = 0;
			minutes = 0;
			char timeSeparator;

			// Reference comparison: only the CurrentCulture instance itself uses the application
			// text provider's separator.
			if ((object)myCulture != (object)CultureInfo.CurrentCulture) {
				timeSeparator = myCulture.DateTimeFormat.TimeSeparator[0];
			} else {
				timeSeparator = Zenvedex.Data.TextProviderFactory.Provider.GetMessage(Zenvedex.Data.TextMessage.TimeSeparator)[0];
			}

			if (time.IndexOf(timeSeparator) >= 0) {
				string[] timeParts = time.Split(new char[] {timeSeparator});
				// Parts are parsed with the current culture and only the first two are used, e.g.
				// "9:30" gives 9 and 30.
				hour = Convert.ToInt32(timeParts[0]);
				minutes = Convert.ToInt32(timeParts[1]);
			} else {
				// Without a separator the length decides the split: "7" is 7:00, "930" is 9:30,
				// "1415" is 14:15; other lengths leave midnight.
				int cnt = time.Length;
				switch (cnt) {
					case 1	:
					case 2	: {
						hour = Convert.ToInt32(time);
						minutes = 0;
						break;
					}
					case 3 : {
						hour = Convert.ToInt32(time.Substring(0,1));
						minutes = Convert.ToInt32(time.Substring(1,2));
						break;
					}
					case 4 : {
						hour = Convert.ToInt32(time.Substring(0,2));
						minutes = Convert.ToInt32(time.Substring(2,2));
						break;
					}
				}
			}
		}

		#endregion

		#region ValidateDayMonthString method

		/// <summary>
		/// Validates whether a string is an expression for a valid DateTime instance.
		/// </summary>
		/// <param name="text">String expression of date and time</param>
		/// <param name="textObject">String representation of the date and time that the parameter represents</param>
		/// <param name="dateTimeObject">DateTime instance that the string parameter represents</param>
		/// <param name="acceptsTime">Defines whether string parameter may accept time in its value</param>
		/// <returns>Boolean value defining whether the string expression of date and time is valid</returns>
		public static bool ValidateDayMonthString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime) {
			Regex baseRegex = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)", RegexOptions.IgnoreCase);

			if (baseRegex.IsMatch(text)) {
				Match baseMatch = baseRegex.Match(text);
				textObject = baseMatch.Value;
				int dayNumber = Convert.ToInt32(baseMatch.Groups["day"].ToString(), CultureInfo.InvariantCulture); 
				string monthString = baseMatch.Groups["month"].ToString().ToUpper(CultureInfo.InvariantCulture);
				// Without a year the current year is assumed, so "29FEB" fails in non-leap years.
				int yearNumber = DateTime.Now.Year;
				int monthNumber = 0;
				int hourNumber = 0;
				int minutesNumber = 0;

				monthNumber = MonthStringToNumber(monthString);
				try {
					dateTimeObject = new DateTime(yearNumber, monthNumber, dayNumber, hourNumber, minutesNumber,0);
					textObject = ToString(dateTimeObject, acceptsTime);
					return true;
				} catch (ArgumentOutOfRangeException) {
					return false;
				} catch (System.ArgumentException) {
					return false;
				}
			} else {
				return false;
			}
		}

		#endregion

		#region ValidateDayString method

		/// <summary>
		/// Validates whether a string is an expression for a valid DateTime instance.
		/// </summary>
		/// <param name="text">String expression of date and time</param>
		/// <param name="textObject">String representation of the date and time that the parameter represents</param>
		/// <param name="dateTimeObject">DateTime instance that the string parameter represents</param>
		/// <param name="acceptsTime">Defines whether string parameter may accept time in its value</param>
		/// <returns>Boolean value defining whether the string expression of date and time is valid</returns>
		public static bool ValidateDayString(string text, ref string textObject, ref DateTime dateTimeObject, bool acceptsTime) {
			string candidate;
			int dayNumber;

			try {
				candidate = text.ToString().Trim();
				// Any integer is accepted; Convert throws FormatException for non-numeric text,
				// which returns false.
				dayNumber = Convert.ToInt32(candidate, CultureInfo.InvariantCulture);

				// A signed value is an offset from today, e.g. "+3" is three days ahead, while an
				// unsigned value is a day of the current month.
				if (candidate.StartsWith("-") || candidate.StartsWith("+")) {
					dateTimeObject = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
					dateTimeObject = dateTimeObject.AddDays(dayNumber);
				} else if (dayNumber > 0) {
					dateTimeObject = new DateTime(DateTime.Now.Year, DateTime.Now.Month, dayNumber, 0, 0, 0);
				} else {
					dateTimeObject = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
				}
				textObject = ToString(dateTimeObject, false);

				return true;
			} catch (ArgumentOutOfRangeException) {
				return false;
			} catch (FormatException) {
				return false;
			}
		}

		#endregion

	}
}
