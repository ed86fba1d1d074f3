using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Zenvedex.Runtime
{
    /// <summary>
    /// This class is designed to take a string representing a date or range
    /// of date and return a start date and end date as out values.
    /// </summary>
    public sealed class OpenDateRangeHelper
    {
        #region constructor

        /// <summary>
        /// Private constructor used to prevent the object from being instantiated
        /// as this will provide static access to the methods of this class.
        /// </summary>
        private OpenDateRangeHelper() { }

        #endregion

        #region EleventMonthCalendar Method

        /// <summary>
        /// Returns the appropriate year given the desired month for the 11 month calendar.
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        private static int ElevenMonthCalendar(int month)
        {
            // Picks the year for a month so the window runs from last month through the following
            // ten. In May, April and May–December give this year and January–March give next year.
            // In January, December gives last year.
            int currentMonth = DateTime.Now.Month;

            int year = 0;

            //check to see if wrap around is necessary
            if (currentMonth == 1 && month == 12)
            {
                // set the year
                year = DateTime.Now.Year - 1;
            }
            else
            {
                // if the passed month = current month - 1
                // set year to the current year
                if (month == (currentMonth - 1))
                {
                    // Last month stays in the current year instead of being pushed to next year
                    // like the earlier months.
                    year = DateTime.Now.Year;
                }
                else if (month < currentMonth)
                {
                    year = DateTime.Now.Year + 1;
                }
                else
                {
                    year = DateTime.Now.Year;
                }
            }

            return year;
        }

        #endregion

        #region ValidateSpotPromptAndFuture Method

        /// <summary>
        /// Accepts SPOT, PROMPT or FUTURE, trimmed and case-insensitive. Anything else returns
        /// false and leaves both dates untouched. DateRangeText must not be null, as Trim is called
        /// on it.
        /// </summary>
        public static bool ValidateSpotPromptAndFuture(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn)
        {
            bool bResult = false;

            if (String.Compare(DateRangeText.Trim(), "SPOT", true,
                System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                // Start keeps the current time of day, so SPOT is the 72 hours from now rather
                // than whole days.
                startDateIn = DateTime.Now;
                endDateIn = startDateIn.AddDays(3);
                bResult = true;
            }
            else if (String.Compare(DateRangeText.Trim(), "PROMPT", true,
                System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                // PROMPT starts where SPOT ends. On the 10th, SPOT is the 10th to the 13th and
                // PROMPT the 13th to the 16th.
                startDateIn = DateTime.Now.AddDays(3);
                endDateIn = startDateIn.AddDays(3);
                bResult = true;
            }
            else if (String.Compare(DateRangeText.Trim(), "FUTURE", true,
                System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                // FUTURE has no real range, so MaxValue in both dates marks it. Adding any time to
                // MaxValue would throw.
                startDateIn = DateTime.MaxValue;
                endDateIn = DateTime.MaxValue;
                bResult = true;
            }

            return bResult;
        }

        #endregion

        #region ValidateMonthPeriod Method

        /// <summary>
        /// Reads a period word and a three-letter month, e.g. "MID MAR" or "fhjan", into a range in
        /// the year the 11 month calendar gives that month.
        /// </summary>
        public static bool ValidateMonthPeriod(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn)
        {
            bool bResult = false;

            Regex rgEx = new Regex("(?<monthPeriod>BEG(IN)?|MID|END|FH|SH)(\\s*)(?<month>[J][A][N]|[F][E][B]|[M][A][R]|[A][P][R]|[M][A][Y]|[J][U][N]|[J][U][L]|[A][U][G]|[S][E][P]|[O][C][T]|[N][O][V]|[D][E][C])", RegexOptions.IgnoreCase);

            if (rgEx.IsMatch(DateRangeText))
            {
                Match matchText = rgEx.Match(DateRangeText);
                // Only a match that is the whole trimmed text counts, so "END MAR 2025" is
                // rejected.
                if (DateRangeText.Trim() == matchText.Value)
                {
                    // check to see if the string is only the text that is matched.
                    string monthPeriod = matchText.Groups["monthPeriod"].ToString();

                    // The year of the 11 month calendar, as for a month alone.
                    int year = ElevenMonthCalendar(DateTimeHelper.MonthStringToNumber(matchText.Groups["month"].ToString()));

                    // BEG/BEGIN is the 1st–10th, MID the 11th–20th, END the 21st to month end, FH
                    // the 1st–15th and SH the 16th to month end.
                    if (String.Compare(monthPeriod, "BEG", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0
                        || String.Compare(monthPeriod, "BEGIN", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        int month = DateTimeHelper.MonthStringToNumber(matchText.Groups["month"].ToString());
                        startDateIn = new DateTime(year, month, 1);
                        endDateIn = new DateTime(year, month, 10);
                        bResult = true;
                    }
                    else if (String.Compare(monthPeriod, "MID", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        int month = DateTimeHelper.MonthStringToNumber(matchText.Groups["month"].ToString());
                        startDateIn = new DateTime(year, month, 11);
                        endDateIn = new DateTime(year, month, 20);
                        bResult = true;
                    }
                    else if (String.Compare(monthPeriod, "END", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        int month = DateTimeHelper.MonthStringToNumber(matchText.Groups["month"].ToString());
                        startDateIn = new DateTime(year, month, 21);
                        // DaysInMonth makes END FEB stop on the 28th, or on the 29th in a leap
                        // year.
                        endDateIn = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                        bResult = true;
                    }
                    else if (String.Compare(monthPeriod, "FH", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        int month = DateTimeHelper.MonthStringToNumber(matchText.Groups["month"].ToString());
                        startDateIn = new DateTime(year, month, 1);
                        endDateIn = new DateTime(year, month, 15);
                        bResult = true;
                    }
                    else if (String.Compare(monthPeriod, "SH", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        int month = DateTimeHelper.MonthStringToNumber(matchText.Groups["month"].ToString());
                        startDateIn = new DateTime(year, month, 16);
                        endDateIn = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                        bResult = true;
                    }
                }
            }

            return bResult;
        }

        #endregion

        #region ValidateSemiLaidup Method

        public static bool ValidateSemiLaidup(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn)
        {
            bool bResult = false;

            // Matches LAY UP or SEMI LAID UP with any spacing. Plain LAID UP does not match and is
            // left to ValidateLaidup.
            Regex rgEx = new Regex("(LAY(\\s*)UP)|(SEMI(\\s*)LAID(\\s*)UP)", RegexOptions.IgnoreCase);

            if (rgEx.IsMatch(DateRangeText))
            {
                Match matchText = rgEx.Match(DateRangeText);
                if (DateRangeText.Trim() == matchText.Value)
                {
                    // check to see if the string is only the text that is matched.
                    startDateIn = DateTime.Now.AddDays(30);
                    // Start is 30 days from now, so the range runs from day 30 to day 60, keeping
                    // the time of day.
                    endDateIn = startDateIn.AddDays(30);
                    bResult = true;
                }
            }

            return bResult;
        }

        #endregion

        #region ValidateLaidup Method

        /// <summary>
        /// LAID UP has no date range, so both dates are set to MinValue as its marker.
        /// </summary>
        public static bool ValidateLaidup(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn)
        {
            bool bResult = false;

            Regex rgEx = new Regex("LAID(\\s*)UP", RegexOptions.IgnoreCase);

            if (rgEx.IsMatch(DateRangeText))
            {
                Match matchText = rgEx.Match(DateRangeText);
                // SEMI LAID UP contains a LAID UP match, but this whole-text check rejects it.
                if (DateRangeText.Trim() == matchText.Value)
                {
                    // check to see if the string is only the text that is matched.
                    startDateIn = DateTime.MinValue;
                    endDateIn = DateTime.MinValue;
                    bResult = true;
                }
            }

            return bResult;
        }

        #endregion

        #region ValidateNumericDayMonth Method

        public static bool ValidateNumericDayMonthString(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn)
        {
            // The current culture's short date pattern decides whether day or month comes first.
            return ValidateNumericDayMonthString(DateRangeText, ref startDateIn, ref endDateIn, CultureInfo.CurrentCulture);
        }

        public static bool ValidateNumericDayMonthString(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn, CultureInfo myCulture)
        {
            // This quick check uses the current thread's date separator, not myCulture's. Text
            // without it returns false before any regex is built.
            if (DateRangeText.IndexOf(DateTimeFormatInfo.CurrentInfo.DateSeparator) <= -1)
            {
                return false;
            }

            StringBuilder sb = new StringBuilder();

            // handle the custom insertion based on the format determined
            // in the US this will be MM/dd or (\d{1,2}\/\d{1,2})
            string format = myCulture.DateTimeFormat.ShortDatePattern;
            string separator = myCulture.DateTimeFormat.DateSeparator;

            // For en-US, "M/d/yyyy" splits into M, d and yyyy and builds
            // "(?<month>\d{1,2})/?(?<day>\d{1,2})". The year part adds nothing to the pattern.
            string[] partsArray = format.Split(separator.ToCharArray());

            for (int i = 0; i < partsArray.Length; i++)
            {
                if (partsArray[i] == "d" || partsArray[i] == "dd")
                {
                    partsArray[i] = "day";
                }
                else if (partsArray[i] == "M" || partsArray[i] == "MM")
                {
                    partsArray[i] = "month";
                }

                if (partsArray[i] == "day" || partsArray[i] == "month")
                {
                    sb.Append("(?<");
                    sb.Append(partsArray[i]);
                    sb.Append(">");
                    sb.Append("\\d{1,2})");
                    // Only the part at index 0 is followed by the separator, and that separator is
                    // optional.
                    if (i == 0)
                    {
                        sb.Append(separator);
                        sb.Append("?");
                    }
                }
            }

            Regex rgEx = new Regex(sb.ToString(), RegexOptions.IgnoreCase);

            if (rgEx.IsMatch(DateRangeText))
            {
                Match matchText = rgEx.Match(DateRangeText);
                if (DateRangeText.Trim() == matchText.Value)
                {
                    int day = Convert.ToInt32(matchText.Groups["day"].ToString(), 
                        CultureInfo.InvariantCulture);
                    int month = Convert.ToInt32(matchText.Groups["month"].ToString(), 
                        CultureInfo.InvariantCulture);

                    // Month 13 or "2/31" in en-US also throw here and return false.
                    try
                    {
                        // The year is always the current one and the time midnight, so start and
                        // end are the same day.
                        startDateIn = new DateTime(DateTime.Now.Year, month, day, 0, 0, 0);
                        endDateIn = startDateIn;
                        return true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // this exception can be thrown if day is less than 0 ie 50/-1
                        // the dateTime object cannt be created with a negative value.
                        return false;
                    }
                }
            }

            return false;
        }

        #endregion

        #region ValidateNumericDayMonthYear Method

        public static bool ValidateNumericDayMonthYearString(string DateRangeText,
            ref DateTime startDateIn, ref DateTime endDateIn)
        {
            // Day, month and year order follow the current culture.
            return ValidateNumericDayMonthYearString(DateRangeText, ref startDateIn, ref endDateIn, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Both halves come from DateTimeHelper's short-date pattern, joined by a hyphen. The match
        /// need not cover the whole text.
        /// </summary>
        public static bool ValidateNumericDayMonthYearString(string DateRangeText, 
            ref DateTime startDateIn, ref DateTime endDateIn, CultureInfo myCulture)
        {
            string regEx;

            regEx = DateTimeHelper.BuildShortDateTimeRegularExpression("startDay", "startMonth", "startYear",
                "startHour", "startMinutes", false, myCulture);
            regEx += "-";
            regEx += DateTimeHelper.BuildShortDateTimeRegularExpression("endDay", "endMonth", "endYear",
                "endHour", "endMinutes", false, myCulture);

            Regex rgEx = new Regex(regEx, RegexOptions.IgnoreCase);

            if (rgEx.IsMatch(DateRangeText))
            {
                Match matchText = rgEx.Match(DateRangeText);

                // Both dates are written before the order check, so a false return can still leave
                // them changed.
                startDateIn = DateTimeHelper.ParseShortDateTime(matchText, "startDay", "startMonth",
                    "startYear", "startHour", "startMinutes", false);
                endDateIn = DateTimeHelper.ParseShortDateTime(matchText, "endDay", "endMonth",
                    "endYear", "endHour", "endMinutes", false);

                if (startDateIn <= endDateIn)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region ValidateDayMonthYearRangeString Method

        public static bool ValidateDayMonthYearRangeString(string DateRangeText, ref DateTime startDateIn, ref DateTime endDateIn)
        {           
            // Every part is optional: [day][month][2- or 4-digit year] [-] [day][month][year],
            // with spaces allowed between parts. Examples are "5-12 MAR", "MAR" and "20 DEC 24-5
            // JAN 25".
            Regex rgEx = new Regex("(?<startday>\\d{1,2})?(\\s*)(?<startmonth>[J][A][N]|[F][E][B]|[M][A][R]|[A][P][R]|[M][A][Y]|[J][U][N]|[J][U][L]|[A][U][G]|[S][E][P]|[O][C][T]|[N][O][V]|[D][E][C])?(\\s*)(?<startyear>(\\d{4})|(\\d{2}))?-?(?<endday>\\d{1,2})?(\\s*)(?<endmonth>[J][A][N]|[F][E][B]|[M][A][R]|[A][P][R]|[M][A][Y]|[J][U][N]|[J][U][L]|[A][U][G]|[S][E][P]|[O][C][T]|[N][O][V]|[D][E][C])?(\\s*)(?<endyear>(\\d{4})|(\\d{2}))?", RegexOptions.IgnoreCase);
            // Because every part is optional the pattern matches an empty string, so blank text
            // has to be rejected here.
            if (DateRangeText.Trim().Length == 0)
            {
                return false;
            }

            if (rgEx.IsMatch(DateRangeText))
            {
                Match matchText = rgEx.Match(DateRangeText);
                // An empty match also satisfies IsMatch, so only a match equal to the whole
                // trimmed text is parsed.
                if (DateRangeText.Trim() == matchText.Value)
                {
                    int startDay;
                    string startMonth;
                    int startYear;
                    int endDay;
                    string endMonth;
                    int endYear;

                    int startMonthFromMonth = -1;
                    int endMonthFromMonth = -1;

                    // first we have to get a number for each of the items
                    try
                    {
                        // An unmatched group gives an empty string, which Convert.ToInt32 rejects
                        // with FormatException. From here on, 0 means "not given".
                        startDay = Convert.ToInt32(matchText.Groups["startday"].ToString(),
                            CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        // cannot convert this value just assign 0
                        startDay = 0;
                    }

                    try
                    {
                        startMonth = matchText.Groups["startmonth"].ToString();
                    }
                    catch (FormatException)
                    {
                        // cannot convert this value just assign an empty string
                        startMonth = "";
                    }

                    try
                    {
                        startYear = Convert.ToInt32(matchText.Groups["startyear"].ToString(),
                            CultureInfo.InvariantCulture);
                        // correct any possible year oddity
                        if (startYear >= 30 && startYear <= 99)
                        {
                            startYear = 1900 + startYear;
                        }
                        else if (startYear <= 99)
                        {
                            startYear = 2000 + startYear;
                        }
                    }
                    catch (FormatException)
                    {
                        // cannot convert this value just assign 0
                        startYear = 0;
                    }

                    try
                    {
                        endDay = Convert.ToInt32(matchText.Groups["endday"].ToString(),
                            CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        // cannot convert this value just assign 0
                        endDay = 0;
                    }

                    try
                    {
                        endMonth = matchText.Groups["endmonth"].ToString();
                    }
                    catch (FormatException)
                    {
                        // cannot convert this value just assign an empty string
                        endMonth = "";
                    }

                    try
                    {
                        endYear = Convert.ToInt32(matchText.Groups["endyear"].ToString(),
                            CultureInfo.InvariantCulture);
                        // correct any possible year oddity
                        if (endYear >= 30 && endYear <= 99)
                        {
                            endYear = 1900 + endYear;
                        }
                        else if (endYear <= 99)
                        {
                            endYear = 2000 + endYear;
                        }
                    }
                    catch (FormatException)
                    {
                        // cannot convert this value just assign 0
                        endYear = 0;
                    }

                    // at this point there are a few possibilities, the startmonth and endmonth
                    // may or may not have been filled in, and the year may not have been filled in.
                    // this if will catch the case when only day,day is entered into the control
                    // which should be handled as d-(d+1)-(current-year)
                    if (String.IsNullOrEmpty(startMonth) && String.IsNullOrEmpty(endMonth))
                    {
                        startMonthFromMonth = endMonthFromMonth = DateTime.Now.Month;
                    }

                    // Now if they have been filled in we need to convert them to numbers.
                    if (!String.IsNullOrEmpty(startMonth))
                    {
                        startMonthFromMonth = DateTimeHelper.MonthStringToNumber(startMonth);
                    }
                    if (!String.IsNullOrEmpty(endMonth))
                    {
                        endMonthFromMonth = DateTimeHelper.MonthStringToNumber(endMonth);
                    }

                    // Whenever the startMonth is not set we have to set it equal to the endMonth, 
                    // the reverse is also true.
                    if (endMonthFromMonth == -1 && startMonthFromMonth != -1)
                    {
                        endMonthFromMonth = startMonthFromMonth;
                    }
                    if (startMonthFromMonth == -1 && endMonthFromMonth != -1)
                    {
                        startMonthFromMonth = endMonthFromMonth;
                    }

                    // If the years have not been set,
                    // then perform the calendar 11 month lookup logic.
                    if (startYear == 0 && endYear == 0)
                    {
                        // With no years typed, each month gets its year from ElevenMonthCalendar.
                        // In June, "MAR-JUN" gives March next year and June this year. The check
                        // below pulls the start back, so the range is March to June of this year.
                        startYear = ElevenMonthCalendar(startMonthFromMonth);
                        endYear = ElevenMonthCalendar(endMonthFromMonth);

                        // Correct for any possible wrap around
                        if (startYear > endYear)
                        {
                            startYear = endYear;
                        }
                    }
                    // If only the endYear has been set
                    // always set the year that has not been filled to 
                    // the year that has been filled unless this causes the wrap around year to occur.
                    if (startYear == 0)
                    {
                        // Unless the ranges cross months
                        if (startMonthFromMonth > endMonthFromMonth)
                        {
                            startYear = endYear - 1;
                        }
                        else
                        {
                            startYear = endYear;
                        }
                    }
                    // If only the startYear has been set
                    // always set the year that has not been filled to 
                    // the year that has been filled
                    // unless the months are equal then the year should equal the startyear,
                    // or unless this causes a wrap around year to occur.
                    // in this case the endyear should be startyear + 1
                    if (endYear == 0)
                    {
                        // Only the start year was typed. The end takes that year, or the next one
                        // when its month comes before the start month.
                        if (startMonthFromMonth == endMonthFromMonth)
                        {
                            endYear = startYear;
                        }
                        else
                        {
                            endYear = startYear;
                        }

                        if (endMonthFromMonth < startMonthFromMonth)
                        {
                            endYear++;
                        }
                    }

                    // The case where the day and month are the same but the year has not been defined
                    // can be handled as a special case. Defaulting the startday to 1
                    // and the endday to the last day of the month defined.
                    if (startDay == 0 && endDay == 0 && startMonthFromMonth == endMonthFromMonth
                        && startYear == endYear)
                    {
                        // So "FEB" alone gives the 1st to the 28th, or the 29th in a leap year.
                        startDay = 1;
                        endDay = DateTime.DaysInMonth(startYear, startMonthFromMonth);
                    }

                    // If the first day is not set, then use the today date
                    if (startDay == 0)
                    {
                        // Today's day number is used even for another month, capped at that
                        // month's length, e.g. the 31st gives the 30th of April.
                        startDay = Math.Min(DateTime.Now.Day, DateTime.DaysInMonth(startYear, startMonthFromMonth));
                    }

                    if (endDay == 0)
                    {
                        if (startMonthFromMonth == endMonthFromMonth)
                        {
                            endDay = startDay;
                        }
                        else
                        {
                            endDay = DateTime.DaysInMonth(endYear, endMonthFromMonth);
                        }
                    }

                    // try to set the dates, depending on this to catch any exceptions
                    try
                    {
                        // Days beyond the month, such as 31 APR, throw here and return false. The
                        // start date may already have been written by then.
                        startDateIn = new DateTime(startYear, startMonthFromMonth, startDay);
                        endDateIn = new DateTime(endYear, endMonthFromMonth, endDay);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // return false here if there was an error setting the dates.
                        return false;
                    }

                    // return the results of the dates set.
                    if (startDateIn <= endDateIn)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
        #endregion
    }
}
