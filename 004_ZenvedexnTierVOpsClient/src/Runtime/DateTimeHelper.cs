namespace Zenvedex.nTier.VOps.Client.Runtime {
	using System;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Globalization;
	using Zenvedex.nTier.VOps.Client.Data;
	using TextProviderFactory = Zenvedex.Data.TextProviderFactory;
	using TextMessage = Zenvedex.Data.TextMessage;

	/// <summary>
	/// Static date helpers for the client's compact "ddMMMyy" dates and for parsing user-typed
	/// dates. The private constructor keeps the class from being instantiated.
	/// </summary>
	public sealed class DateTimeHelper {
		private DateTimeHelper() {
		}

		#region Long-groomed methods

		#region conversion/parsing methods

		/// <summary>
		/// This is a pattern for DateTime.ToString: a two-digit day, an abbreviated month and a
		/// four-digit year. ToString(DateTime, ...) below differs: it shortens years before 2030 to
		/// two digits.
		/// </summary>
		public static string StringDateFormat () {
			return "ddMMMyyyy";
		}

		public static string StringDateTimeFormat () {
			return "ddMMMyyyy HH:mm";
		}


		/// <summary>
		/// The invariant culture keeps the month abbreviation in English whatever the thread
		/// culture is, e.g. "[05Mar2015 14:07] ".
		/// </summary>
		public static string LogDateTime () {
			return "[" + DateTime.Now.ToString (StringDateTimeFormat(), System.Globalization.CultureInfo.InvariantCulture) + "] ";
		}


		/// Converts a month as a string to a number, i.e., JAN = 1, MAY = 5
		public static int MonthStringToNumber (string monthName) {
			// Only exact three-letter abbreviations match, ignoring case. "May" and "may" give 5;
			// "January" or null give -1.
			if (monthName == null) return -1;

			if (String.Compare (monthName, "JAN", true, CultureInfo.InvariantCulture) == 0)	return 1;
			if (String.Compare (monthName, "FEB", true, CultureInfo.InvariantCulture) == 0)	return 2;
			if (String.Compare (monthName, "MAR", true, CultureInfo.InvariantCulture) == 0)	return 3;
			if (String.Compare (monthName, "APR", true, CultureInfo.InvariantCulture) == 0)	return 4;
			if (String.Compare (monthName, "MAY", true, CultureInfo.InvariantCulture) == 0)	return 5;
			if (String.Compare (monthName, "JUN", true, CultureInfo.InvariantCulture) == 0)	return 6;
			if (String.Compare (monthName, "JUL", true, CultureInfo.InvariantCulture) == 0)	return 7;
			if (String.Compare (monthName, "AUG", true, CultureInfo.InvariantCulture) == 0)	return 8;
			if (String.Compare (monthName, "SEP", true, CultureInfo.InvariantCulture) == 0)	return 9;
			if (String.Compare (monthName, "OCT", true, CultureInfo.InvariantCulture) == 0)	return 10;
			if (String.Compare (monthName, "NOV", true, CultureInfo.InvariantCulture) == 0)	return 11;
			if (String.Compare (monthName, "DEC", true, CultureInfo.InvariantCulture) == 0)	return 12;
			
			return -1;
		}

		/// <summary>
		/// Converts a DateTime into a string formatted as day with two digits, month as three letters 
		/// and year with two digits.
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		public static string ToString(DateTime dateTime, bool suppressYear, bool includeTime) {
			StringBuilder buffer = new StringBuilder();

			// The day is always two digits, e.g. 5 March 2015 at 14:07 with time gives "05Mar15
			// 14:07".
			buffer.Append(dateTime.Day.ToString("d2", CultureInfo.InvariantCulture));

			switch(dateTime.Month) {
				case 1:
					buffer.Append("Jan");
					break;
				case 2:
					buffer.Append("Feb");
					break;
				case 3:
					buffer.Append("Mar");
					break;
				case 4:
					buffer.Append("Apr");
					break;
				case 5:
					buffer.Append("May");
					break;
				case 6:
					buffer.Append("Jun");
					break;
				case 7:
					buffer.Append("Jul");
					break;
				case 8:
					buffer.Append("Aug");
					break;
				case 9:
					buffer.Append("Sep");
					break;
				case 10:
					buffer.Append("Oct");
					break;
				case 11:
					buffer.Append("Nov");
					break;
				case 12:
					buffer.Append("Dec");
					break;
			}

			if(!suppressYear) {
				// Years 1900–1999 and 2000–2029 print as two digits and later years as four: 1985
				// gives "85", 2015 gives "15", 2031 gives "2031". This matches the pivot at 30
				// used when parsing, so two-digit output reads back as the same year.
				if(dateTime.Year < 2030) {
					if(dateTime.Year < 2000) {
						buffer.Append((dateTime.Year - 1900).ToString("d2", CultureInfo.InvariantCulture));
					}
					else {
						buffer.Append((dateTime.Year - 2000).ToString("d2", CultureInfo.InvariantCulture));
					}
				}
				else {
					buffer.Append(dateTime.Year.ToString("d4", CultureInfo.InvariantCulture));
				}
			}
			if(includeTime) {
				buffer.Append(" ");
				buffer.Append(dateTime.Hour.ToString("d2", CultureInfo.InvariantCulture));
				buffer.Append(":");
				buffer.Append(dateTime.Minute.ToString("d2", CultureInfo.InvariantCulture));
			}

			return buffer.ToString();
		}

		public static string ToString(DateTime dateTime, bool includeTime) {
			return ToString(dateTime, false, includeTime);
		}

		/// <summary>
		/// Returns a string representation of a date range, converting output to different formats based
		/// on whether the dates are the same, in the same week, the same month, etc.
		/// </summary>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		public static string ToString(DateTime startDate, DateTime endDate) {
			// The comparison covers the full DateTime, time included. Two different times on one
			// day fall through to the same-month branch.
			if(startDate == endDate) {
				return ToString(startDate, false);
			}

			// For the same month and year only the start day is repeated, e.g. "03-17Mar15".
			if(startDate.Month == endDate.Month && startDate.Year == endDate.Year) {
				return startDate.Day.ToString("d2", CultureInfo.InvariantCulture) + '-' +
					ToString(endDate, false);
			}

			// For the same year but a different month, the year is written once at the end, e.g.
			// "28Feb-03Mar15".
			if(startDate.Year == endDate.Year) {
				return ToString(startDate, true, false) + '-' +
					ToString(endDate, false);
			}

			return ToString(startDate, false) + '-' +
					ToString(endDate, false);
		}

		#endregion


		#region Regular expression methods


		/// <summary>
		/// Returns a Regex that represents a Short Date [with time] Regular Expression, 
		/// grouping the day, month, year (and time if desired) values with the specified group identifiers.
		/// </summary>
		/// <param name="includeTime">
		///		If true, adds the hour and minutes named groups parentheses to the expression
		/// </param>
		/// <param name="dayGroup">
		///		Alias for the expression group corresponding to the day.	
		/// </param>
		/// <param name="monthGroup">
		///		Alias for the expression group corresponding to the month.	
		/// </param>
		/// <param name="yearGroup">
		///		Alias for the expression group corresponding to the year.	
		/// </param>
		/// <param name="hourGroup">
		///		Alias for the expression group corresponding to the hour.	
		/// </param>
		/// <param name="minuteGroup">
		///		Alias for the expression group corresponding to the minute.	
		/// </param>
		public static string BuildShortDateTimeRegularExpression(
				string dayGroup, string monthGroup, string yearGroup, string hourGroup, 
				string minuteGroup, bool includeTime
			) {
			return BuildShortDateTimeRegularExpression(dayGroup, monthGroup, yearGroup, hourGroup,
				minuteGroup, includeTime, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns a Regex that represents a Short Date [with time] Regular Expression, 
		/// grouping the day, month, year (and time if desired) values with the specified group identifiers.
		/// </summary>
		/// <param name="dayGroup">
		///		Alias for the expression group corresponding to the day.	
		/// </param>
		/// <param name="monthGroup">
		///		Alias for the expression group corresponding to the month.	
		/// </param>
		/// <param name="yearGroup">
		///		Alias for the expression group corresponding to the year.	
		/// </param>
		/// <param name="hourGroup">
		///		Alias for the expression group corresponding to the hour.	
		/// </param>
		/// <param name="minuteGroup">
		///		Alias for the expression group corresponding to the minute.	
		/// </param>
		/// <param name="includeTime">
		///		If true, adds the hour and minutes named groups parentheses to the expression
		/// </param>
		/// <param name="myCulture">
		///		A culture specification that will determine the Short Date Format 
		///		and the separator character and need to be used.
		///	</param>
		/// <returns></returns>
		public static string BuildShortDateTimeRegularExpression(
				string dayGroup, string monthGroup, string yearGroup, string hourGroup, 
				string minuteGroup, bool includeTime, CultureInfo myCulture
			) {	
			StringBuilder builder = new StringBuilder();

			string cultureShortDatePattern = myCulture.DateTimeFormat.ShortDatePattern;
			string cultureDateSeparator = myCulture.DateTimeFormat.DateSeparator;
			string separatorRegExpUnicodeCode = "\\u"+
				Convert.ToInt32(cultureDateSeparator[0]).ToString("X4");

			string[] formatComponents;
			// Every character of the separator splits the pattern, e.g. "dd/MM/yyyy" with "/"
			// gives "dd", "MM" and "yyyy".
			formatComponents = cultureShortDatePattern.Split(cultureDateSeparator.ToCharArray());

			for(int index=0; index < formatComponents.Length; index++) {
				if(formatComponents[index] == "d" || formatComponents[index] == "dd" ) {
					formatComponents[index] = dayGroup;
				}
				else if(formatComponents[index] == "M" || formatComponents[index] == "MM" ) {
					formatComponents[index] = monthGroup;
				}
				else if(
					formatComponents[index] == "y" || formatComponents[index] == "yy"  || 
					formatComponents[index] == "yyyy") {
					formatComponents[index] = yearGroup;
				}
				else {
					// Any other component, such as "MMM" or text left by a separator the culture
					// does not declare, makes the whole result null.
					return null;
				}
				builder.Append("(?<");
				builder.Append(formatComponents[index]);
				builder.Append(">");
				// Day and month groups take one or two digits and the year group two to four. The
				// groups are told apart by comparing them with the given names.
				if(
					formatComponents[index] == dayGroup || formatComponents[index] == monthGroup
					) {
					builder.Append(@"\d{1,2})");
				}
				else {
					builder.Append(@"\d{2,4})");
				}
				// Separators between components are optional, so "05.03.2015" and "05032015" can
				// both match. No separator follows the last component.
				if(index < formatComponents.Length-1) {
					builder.Append("(");
					builder.Append(separatorRegExpUnicodeCode);
					builder.Append(")");
					builder.Append("?");
				}
			}
			if(includeTime) {
				// The time part is optional: whitespace, one or two hour digits, an optional
				// colon, then exactly two minute digits, e.g. " 930" or " 14:07".
				builder.Append(@"(\s+(?<" + hourGroup + @">\d{1,2}):?(?<" + minuteGroup + @">\d{2}))?");
			}
			
			return builder.ToString();
		}

		/// <summary>
		/// Returns a Regex that represents a Short Date [with time] Regular Expression, 
		/// grouping the day, month, year (and time if desired) values with the specified group identifiers.
		/// </summary>
		/// <param name="includeTime">
		///		If true, adds the hour and minutes named groups parentheses to the expression
		/// </param>
		/// <remarks>
		///		Alias for the expression group corresponding to the day.	
		///		<br>dayGroup</br>
		///		Alias for the expression group corresponding to the month.	
		///		<br>monthGroup</br>
		///		Alias for the expression group corresponding to the year.	
		///		<br>yearGroup</br>
		///		Alias for the expression group corresponding to the hour.	
		///		<br>hourGroup</br>
		///		Alias for the expression group corresponding to the minute.	
		///		<br>minuteGroup</br>
		/// </remarks>
		/// <returns></returns>
		public static string BuildShortDateTimeRegularExpression(bool includeTime) {
			// Alias for the groups
			return BuildShortDateTimeRegularExpression(includeTime, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns a Regex that represents a Short Date [with time] Regular Expression, 
		/// grouping the day, month, year (and time if desired) values with the specified group identifiers.
		/// </summary>
		/// <param name="includeTime">
		///		If true, adds the hour and minutes named groups parentheses to the expression
		/// </param>
		/// <param name="myCulture">
		///		A culture specification that will determine the Short Date Format 
		///		and the separator character and need to be used.
		///	</param>
		/// <remarks>
		///		Alias for the expression group corresponding to the day.	
		///		<br>dayGroup</br>
		///		Alias for the expression group corresponding to the month.	
		///		<br>monthGroup</br>
		///		Alias for the expression group corresponding to the year.	
		///		<br>yearGroup</br>
		///		Alias for the expression group corresponding to the hour.	
		///		<br>hourGroup</br>
		///		Alias for the expression group corresponding to the minute.	
		///		<br>minuteGroup</br>
		/// </remarks>
		/// <returns></returns>
		public static string BuildShortDateTimeRegularExpression(bool includeTime, CultureInfo myCulture) {
			// Alias for the groups
			return BuildShortDateTimeRegularExpression("day", "month", "year", "hour", "minutes", includeTime, myCulture);
		}

		public static DateTime ParseShortDateTime(Match match,
				string dayGroup, string monthGroup, string yearGroup,
				string hourGroup, string minuteGroup, bool acceptsTime) {

			if(match == null) {
				throw new ArgumentNullException("match");
			}

			DateTime date;
			int day, year, month, hour=0, minute=0;

			// These group names must match the ones used to build the expression. A group that
			// took no part in the match yields an empty string, which Convert.ToInt32 rejects with
			// FormatException.
			day = Convert.ToInt32(match.Groups[dayGroup].ToString(), CultureInfo.InvariantCulture);
			year = Convert.ToInt32(match.Groups[yearGroup].ToString(), CultureInfo.InvariantCulture);
			month = Convert.ToInt32(match.Groups[monthGroup].ToString(), CultureInfo.InvariantCulture);		

			if(acceptsTime) {
				// When the optional time part did not match, the conversion throws FormatException
				// and the time falls back to midnight.
				try {
					hour = Convert.ToInt32(match.Groups[hourGroup].ToString(), CultureInfo.InvariantCulture);
					minute = Convert.ToInt32(match.Groups[minuteGroup].ToString(), CultureInfo.InvariantCulture);
				}
				catch(FormatException) {
					hour = 0;
					minute = 0;
				}
			}

			// Two-digit years pivot at 30: 30–99 become 1930–1999 and 0–29 become 2000–2029.
			// Three- and four-digit years are kept, so "29" gives 2029 and "30" gives 1930.
			if(year >= 30 && year <=99) {
				year = 1900 + year;
			}
			else if(year <= 99) {
				year = 2000 + year;
			}

			// Impossible values such as 31 February, month 13 or hour 25 return DateTime.MinValue,
			// which callers treat as failure.
			try {
				date = new DateTime(year, month, day, hour, minute, 0);
				return date;
			}
			catch(ArgumentOutOfRangeException) {
				return DateTime.MinValue;
			}
			catch(System.ArgumentException) {
				return DateTime.MinValue;
			}

		}

		/// <summary>
		/// These default group names are the same ones BuildShortDateTimeRegularExpression(bool,
		/// CultureInfo) puts into its expression.
		/// </summary>
		public static DateTime ParseShortDateTime(Match match, bool acceptsTime) {
			return DateTimeHelper.ParseShortDateTime(match, 
				"day", "month", "year",				
				"hour", "minutes", acceptsTime);
		}


        public static bool WebValidateTimePart(ref string dateTimeText,
            ref DateTime dateTime, bool acceptsTime, CultureInfo myCulture) {
            return WebValidateTimePart(ref dateTimeText, ref dateTime, acceptsTime, myCulture, false);
        }


		public static bool WebValidateTimePart(ref string dateTimeText, 
				ref DateTime dateTime, bool acceptsTime, CultureInfo myCulture, bool useCurrentCultureForNumeric) {
			// The method works on copies. The ref arguments are written only once a validator has
			// run without FormatException, so on that exception the caller's values stay as they
			// were.
			string text = dateTimeText;
			DateTime dateTimeObj = dateTime;
			try {
				bool isValid;
				// Textual month names are tried before the culture's numeric pattern.
				if(DateTimeHelper.ValidateDayMonthYearTimeString(text, 
					ref text, ref dateTimeObj, acceptsTime, myCulture)) {
					isValid = true;
				}
				else if(DateTimeHelper.ValidateNumericDayMonthYearTimeString(text, 
					ref text, ref dateTimeObj, acceptsTime, (useCurrentCultureForNumeric ? CultureInfo.CurrentCulture : myCulture) )) {
					isValid = true;
				}
				else {
					isValid = false;
				}
				dateTimeText = text;
				dateTime = dateTimeObj;

				return isValid;
			}
			catch(FormatException) {
				return false;
			}
		}

        public static bool WebValidateDatePart(ref string dateTimeText, ref DateTime dateTime,
            bool acceptsTime, CultureInfo myCulture) {
            return WebValidateDatePart(ref dateTimeText, ref dateTime, acceptsTime, myCulture, false);
        }

		public static bool WebValidateDatePart(ref string dateTimeText, ref DateTime dateTime,
				bool acceptsTime, CultureInfo myCulture, bool useCurrentCultureForNumeric) {
			string text = dateTimeText;
			// This starts from MinValue rather than from the caller's value, so no earlier date
			// carries over into the result.
			DateTime dateTimeObj = DateTime.MinValue;

			try {
				bool isValid;
				// The order runs from most to least specific: full date, day and month, bare day
				// number, then the numeric pattern. This keeps "05Mar15" from being read as 5
				// March of the current year.
				if(DateTimeHelper.ValidateDayMonthYearString(dateTimeText, ref text, ref dateTimeObj, acceptsTime)) {
					isValid = true;
				}
				else if(DateTimeHelper.ValidateDayMonthString(dateTimeText, ref text, ref dateTimeObj, acceptsTime)) {
					isValid = true;
				}
				else if(DateTimeHelper.ValidateDayString(dateTimeText, ref text, ref dateTimeObj, acceptsTime)) {
					isValid = true;
				}
				else if(DateTimeHelper.ValidateNumericDayMonthYearTimeString(dateTimeText, 
					ref text, ref dateTimeObj, acceptsTime, (useCurrentCultureForNumeric  ? CultureInfo.CurrentCulture : myCulture))) {
					isValid = true;
				}
				else {
					isValid = false;
				}
				dateTimeText = text;
				dateTime = dateTimeObj;

				return isValid;
			}
			catch(FormatException) {
				return false;
			}
		}

		public static bool ValidateDayMonthYearString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime) {
			// The expression is not anchored, so the first date found anywhere in the text is
			// used. A four-digit year is tried before a two-digit one.
			Regex rx = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec)(\s*)(?<year>(\d{4})|(\d{2}))", 
				RegexOptions.IgnoreCase);
			if(rx.IsMatch(text)) {
				Match match = rx.Match(text);
				textObject = match.Value;

				int day, year, month, hour=0, minute=0;
				day = Convert.ToInt32(match.Groups["day"].ToString(), CultureInfo.InvariantCulture);
				string monthString = match.Groups["month"].ToString().ToUpper(CultureInfo.InvariantCulture);
				year = Convert.ToInt32(match.Groups["year"].ToString(), CultureInfo.InvariantCulture);

				if(year >= 30 && year <=99) {
					year = 1900 + year;
				}
				else if(year <= 99) {
					year = 2000 + year;
				}

				// Convert the month string to an integer month
				month = 0;
				// The regex admits only the twelve abbreviations, so the month here is always
				// 1–12.
				month = MonthStringToNumber(monthString);

				try {
					dateTimeObject = new DateTime(year, month, day, hour, minute, 0);
					// The matched text is replaced with the normalized form, e.g. "5 mar 2015"
					// becomes "05Mar15".
					textObject = ToString(dateTimeObject, acceptsTime);
					return true;
				}
				catch(ArgumentOutOfRangeException) {
					// Entire date is junk
					return false;
				}
				catch(ArgumentException) {
					return false;
				}
			}

			return false;
		}

		public static bool ValidateDayMonthYearTimeString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime) {
			return DateTimeHelper.ValidateDayMonthYearTimeString(text, ref textObject, 
				ref dateTimeObject, acceptsTime, CultureInfo.CurrentCulture);
		}

		public static bool ValidateDayMonthYearTimeString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime, CultureInfo myCulture) {

			Regex rx;
			if(acceptsTime) {
				// The time may be "h:mm", "hh:mm" or one to four digits, which ValidateTime splits
				// into hour and minute.
				rx = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec)(\s*)(?<year>(\d{4})|(\d{2}))((\s+)(?<time>(\d{1,2}:\d{2}|\d{1,4})))?", 
					RegexOptions.IgnoreCase);
			}
			else {
				rx = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec)(\s*)(?<year>(\d{4})|(\d{2}))", 
					RegexOptions.IgnoreCase);
			}
			if(rx.IsMatch(text)) {
				Match match = rx.Match(text);
				textObject = match.Value;

				int day, year, month, hour=0, minute=0;
				day = Convert.ToInt32(match.Groups["day"].ToString(), CultureInfo.InvariantCulture);
				string monthString = match.Groups["month"].ToString().ToUpper(CultureInfo.InvariantCulture);
				year = Convert.ToInt32(match.Groups["year"].ToString(), CultureInfo.InvariantCulture);

				// Convert the month string to an integer month
				month = 0;

				if(year >= 30 && year <=99) {
					year = 1900 + year;
				}
				else if(year <= 99) {
					year = 2000 + year;
				}

				// A time that cannot be read, such as one whose separator differs from the
				// culture's, leaves the date at midnight. An hour above 23 instead makes the
				// DateTime constructor throw, and the whole text is rejected.
				if(acceptsTime) {
					try {
						ValidateTime(match.Groups["time"].ToString(), out hour, out minute, myCulture);
					}
					catch(FormatException) {
						hour = 0;
						minute = 0;
					}
				}
				
				month = MonthStringToNumber(monthString);

				try {
					dateTimeObject = new DateTime(year, month, day, hour, minute, 0);
					textObject = ToString(dateTimeObject, acceptsTime);
					return true;
				}
				catch(ArgumentOutOfRangeException) {
					// Entire date is junk
					return false;
				}
				catch(ArgumentException) {
					return false;
				}
			}

			return false;
		}


		public static bool ValidateNumericDayMonthYearTimeString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime) {
			return ValidateNumericDayMonthYearTimeString(text, ref textObject, 
				ref dateTimeObject, acceptsTime, CultureInfo.CurrentCulture);
		}

		public static bool ValidateNumericDayMonthYearTimeString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime, CultureInfo myCulture) {

			Regex rx;

			string cultureShortDatePattern = myCulture.DateTimeFormat.ShortDatePattern;
			string cultureDateSeparator = myCulture.DateTimeFormat.DateSeparator;

			string[] formatComponents;
			formatComponents = cultureShortDatePattern.Split(cultureDateSeparator.ToCharArray());

			// Only short date patterns with exactly three components are handled.
			if(formatComponents.Length != 3) {
				return false;
			}
			
			// The expression always includes the optional time part; acceptsTime only decides
			// whether a matched time is used.
			string regexString = BuildShortDateTimeRegularExpression(true, myCulture);
			rx = new Regex(regexString, RegexOptions.IgnoreCase);

			if(rx.IsMatch(text)) {
				Match match = rx.Match(text);
				textObject = match.Value;
				dateTimeObject = DateTimeHelper.ParseShortDateTime(match, acceptsTime);

				// ParseShortDateTime returns MinValue to signal an impossible date.
				if(dateTimeObject == DateTime.MinValue) {
					return false;
				}

				textObject = ToString(dateTimeObject, acceptsTime);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Validates the entry time and returns the hour and minutes.
		/// </summary>
		/// <remarks>
		/// Use the local thread culture to validate.
		/// </remarks>
		private static void ValidateTime(string time, out int hour, out int minutes) {
			ValidateTime(time, out hour, out minutes, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Validates the entry time and returns the hour and minutes.
		/// </summary>
		/// <remarks>
		/// Use the specified culture to validate.
		/// </remarks>
		private static void ValidateTime(string time, out int hour, out int minutes, CultureInfo myCulture) {
			hour = 0;
			minutes = 0;
			char timeSeparator;

			// CultureInfo is compared by reference. For the current culture the separator comes
			// from the text provider message rather than from the culture, and only its first
			// character is used.
			if(myCulture != CultureInfo.CurrentCulture) {
				timeSeparator = myCulture.DateTimeFormat.TimeSeparator[0];				
			}
			else {
				timeSeparator = TextProviderFactory.Provider.GetMessage(TextMessage.TimeSeparator)[0];
			}

			// With a separator present, the text before it is the hour and the next part is the
			// minutes; any further parts are ignored.
			if(time.IndexOf(timeSeparator) >= 0) {
				string[] components;
				components = time.Split(new char[] { timeSeparator });
				hour = Convert.ToInt32(components[0]);
				minutes = Convert.ToInt32(components[1]);
				return;
			}
			
			int length = time.Length;
			// Without a separator, one or two digits are the hour ("9" gives 09:00), three digits
			// are h+mm ("930" gives 09:30) and four are hh+mm ("1430" gives 14:30). Any other
			// length keeps 00:00.
			switch(length) {
				default:
					return;
				case 1:
				case 2:
					hour = Convert.ToInt32(time);
					minutes = 0;
					return;
				case 3:
					hour = Convert.ToInt32(time.Substring(0,1));
					minutes = Convert.ToInt32(time.Substring(1,2));
					return;
				case 4:	
					hour = Convert.ToInt32(time.Substring(0,2));
					minutes = Convert.ToInt32(time.Substring(2,2));
					return;
			}
		}

		
		public static bool ValidateDayMonthString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime) {
			Regex rx = new Regex(@"(?<day>\d{1,2})(\s*)(?<month>jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec)", 
				RegexOptions.IgnoreCase);
			if(rx.IsMatch(text)) {
				Match match = rx.Match(text);
				textObject = match.Value;

				int day, year, month, hour=0, minute=0;
				day = Convert.ToInt32(match.Groups["day"].ToString(), CultureInfo.InvariantCulture);
				string monthString = match.Groups["month"].ToString().ToUpper(CultureInfo.InvariantCulture);
				// The year comes from the system clock, so "05mar" means 5 March of this year.
				year = System.DateTime.Now.Year;

				// Convert the month string to an integer month
				month = 0;
				month = MonthStringToNumber(monthString);

				try {
					dateTimeObject = new DateTime(year, month, day, hour, minute, 0);
					textObject = ToString(dateTimeObject, acceptsTime);
					return true;
				}
				catch(ArgumentOutOfRangeException) {
					// Entire date is junk
					return false;
				}
				catch(ArgumentException) {
					return false;
				}
			}

			return false;
		}

		public static bool ValidateDayString(string text, ref string textObject, 
				ref DateTime dateTimeObject, bool acceptsTime) {
			try {
				// The whole trimmed text must be an integer; anything else throws FormatException
				// and returns false.
				string matchText = text.ToString().Trim();
				int day = Convert.ToInt32(matchText, CultureInfo.InvariantCulture);
				
				// if it is a relative date then use the current Day, Month, Year. Add the integer int to this date
				if (matchText.StartsWith("-") || matchText.StartsWith("+") ){ 
					// A sign makes the number an offset from today: "+3" is three days ahead, "-1"
					// is yesterday and "-0" is today.
					dateTimeObject = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0,0,0);
					dateTimeObject = dateTimeObject.AddDays(day);
				}
				else
				{
					// An unsigned number is a day of the current month, and "0" gives today. A day
					// past the month's end throws ArgumentOutOfRangeException and returns false.
					if (day>0)
					{
						// format will be integer day with current Month and Year
						dateTimeObject = new DateTime(DateTime.Now.Year, DateTime.Now.Month, day, 0,0,0);
					}
					else
					{
						// if a day entry was -0 then make to todays date
						dateTimeObject = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0,0,0);
					}
				}
				textObject = ToString(dateTimeObject, false);
				return true;
			}
			catch(ArgumentOutOfRangeException) {
				return false;
			}
			catch(FormatException) {
				return false;
			}
		}

		#endregion

		#endregion
	}
}
