/*
 * Text editor holding either one date or two dates joined by a hyphen. LaycanFrom and LaycanTo
 * parse the text through GetDateTime on every read, with DateTime.MinValue standing for a missing
 * or unreadable date, and InputIsValid builds on them. A Text assignment that fails that check is
 * rolled back. On validation, a valid entry is rewritten to a normalised form and an invalid one
 * cancels validation.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Zenvedex.UI.Controls;
using Zenvedex.Runtime;
using datetime = Zenvedex.Runtime.DateTimeHelper;
using Zenvedex.UI.Controls.Tools;

namespace Zenvedex.UI.Controls
{
    public class Laycan : TextEdit, IZenvedexControl, IDeltaField
    {
        private int fieldID;

        /// <summary>
        /// Tries full date-time, then day-month-year, then day-month. A bare number is a day of the
        /// current month (LaycanFrom dates a bare "from" day in LaycanTo's month instead), and 0
        /// means now. Anything else, or an out-of-range day such as 31 in a 30-day month, gives
        /// DateTime.MinValue.
        /// </summary>
        private DateTime GetDateTime(string dt)
        {
            DateTime dtout = DateTime.MinValue;
            string retStr = "";
            int dayOnly = 0;

            // The checks run from the most complete form to the least, and the first helper that
            // accepts the string decides the result.
            if (DateTimeHelper.ValidateDayMonthYearTimeString(dt, ref retStr, ref dtout, false))
            {
                return dtout;
            }

            if (DateTimeHelper.ValidateDayMonthYearString(dt, ref retStr, ref dtout, false))
            {
                return dtout;
            }

            if (DateTimeHelper.ValidateDayMonthString(dt, ref retStr, ref dtout, false))
            {
                return dtout;
            }

            if (int.TryParse(dt, out dayOnly))
            {

                if (dayOnly == 0)
                    dtout = DateTime.Now;
                else if (dayOnly > 0 && dayOnly <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))
                {
                    DateTime now = DateTime.Now;
                    dtout = new DateTime(now.Year, DateTime.Now.Month, dayOnly);
                }

                return dtout;
            }


            return dtout;
        }

        public DateTime LaycanFrom
        {
            get

            {
                if (this.Text.Contains("-"))
                {
                    // Splitting on every hyphen means a date that itself contains a hyphen yields
                    // more than two parts and so gives DateTime.MinValue.
                    string[] splitstring = this.Text.Split(new string[] { "-" }, StringSplitOptions.None);

                    if (splitstring.Length != 2)
                        return DateTime.MinValue;

                    DateTime dtout = GetDateTime(splitstring[0].Trim());

                    // A bare day number takes its month and year from LaycanTo. For example,
                    // "5 - 12 Mar 2024" gives 5 Mar 2024.
                    int day;
                    if (int.TryParse(splitstring[0].Trim(), out day) && day > 0)
                    {
                        DateTime dtto = this.LaycanTo;

                        // If LaycanTo is 15 Apr 2024, a from day of 31 gives DateTime.MinValue
                        // because April has 30 days.
                        dtout = day <= DateTime.DaysInMonth(dtto.Year, dtto.Month) ? new DateTime(dtto.Year, dtto.Month, day) : DateTime.MinValue;

                    }
                    return dtout;
                }
                else
                {
                    DateTime dtout = GetDateTime(this.Text.Trim());
                    // Any result in January of year 1 counts as missing, not only
                    // DateTime.MinValue itself.
                    if (dtout.Year == DateTime.MinValue.Year && dtout.Month == DateTime.MinValue.Month)
                        return DateTime.MinValue;
                    else
                        return dtout;
                }


            }
        }

        public DateTime LaycanTo
        {
            get

            {

                if (this.Text.Contains("-"))
                {
                    string[] splitstring = this.Text.Split(new string[] { "-" }, StringSplitOptions.None);

                    if (splitstring.Length != 2)
                        return DateTime.MinValue;

                    DateTime dtout = GetDateTime(splitstring[1].Trim());
                    if (dtout == DateTime.MinValue)
                        return DateTime.MinValue;

                    // A "to" part left without month and year gets the current ones.
                    if (dtout.Month == DateTime.MinValue.Month && dtout.Year == DateTime.MinValue.Year)
                        dtout = dtout.AddMonths(DateTime.Now.Month - 1);

                    // With the current date in May 2024, 15 Jan 0001 becomes 15 May 0001 and then
                    // 15 May 2024, while 15 Mar 0001 keeps March and only gets 2024. AddMonths
                    // clamps the day, so 31 Jan 0001 in June becomes 30 Jun.
                    if (dtout.Year == DateTime.MinValue.Year)
                        dtout = dtout.AddYears(DateTime.Now.Year - 1);

                    return dtout;
                }
                else
                    return DateTime.MinValue;
            }
        }

        public string LaycanDisp
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        public override string Text
        {
            set

            {
                // The previous text is kept so an invalid value can be undone; base.Text must be
                // set first because InputIsValid reads the new text back.
                string prev = this.Text;
                base.Text = value;

                if (!InputIsValid())
                {
                    // Writing base.Text rather than this.Text avoids re-entering this setter.
                    // Rejection is silent, so a caller such as LaycanDisp just sees the old text
                    // remain.
                    base.Text = prev;
                }
                
            }
            get
            {
                return base.Text;
            }
        }

        private bool InputIsValid()
        {

            if (this.Text.Equals(""))
                return true;

            // A range needs both ends to parse; a single date needs only LaycanFrom.
            if (this.Text.Contains("-"))
            {
                if (this.LaycanFrom.Equals(DateTime.MinValue) || this.LaycanTo.Equals(DateTime.MinValue))
                    return false;
                else
                    return true;
            }
            else
            {
                if (this.LaycanFrom.Equals(DateTime.MinValue))
                {
                    return false;
                }
                else
                    return true;
            }


        }

        protected override void OnValidating(CancelEventArgs e)
        {

            if (!InputIsValid())
            {
                // Setting Cancel marks validation as failed; the base handler still runs
                // afterwards in both cases.
                e.Cancel = true;
            }
            else
            {
                UpdateDisplay();
            }


            base.OnValidating(e);
        }

        private void UpdateDisplay()
        {
            if (!InputIsValid())
            {
                return;
            }

            StringBuilder sb = new StringBuilder();

            DateTime lcFrom = LaycanFrom;
            DateTime lcTo = LaycanTo;

            // Reached for empty text, which InputIsValid accepts but which parses to
            // DateTime.MinValue; the text is set to empty again.
            if (lcFrom.Equals(DateTime.MinValue))
            {
                this.Text = "";
                return;
            }

            if (!lcTo.Equals(DateTime.MinValue))
            {
                // Within one month, only the from day is written before the formatted to date. For
                // 5 Mar 2024 to 12 Mar 2024, the text becomes "5 - " followed by DateTimeHelper's
                // text for 12 Mar 2024.
                if (lcFrom.Month == lcTo.Month && lcFrom.Year == lcTo.Year)
                {
                    sb.Append(lcFrom.Day);
                    sb.Append(" - ");
                    sb.Append(DateTimeHelper.ToString(lcTo,false));
                }
                else
                {
                    sb.Append(DateTimeHelper.ToString(lcFrom,false));
                    sb.Append(" - ");
                    sb.Append(DateTimeHelper.ToString(lcTo,false));
                }

                // Assigning this.Text goes through the validating setter, so a reformatted string
                // that does not parse again is rolled back.
                this.Text = sb.ToString();
            }
            else
            {
                this.Text = DateTimeHelper.ToString(lcFrom,false);
            }


        }

        #region IZenvedexControl Members

        public int HelpContext
        {
            get { return -1; }
        }


        public bool IsEmpty
        {
            get { return this.Text.Trim().Length == 0; }
        }

        public bool EmptyAllowed
        {
            // Always reports that empty is allowed; the setter ignores its value.
            get { return true; }
            set { }
        }

        public void Initialise()
        {

        }

        public bool Valid
        {
            get { return InputIsValid(); }
        }

        #endregion

        #region IDeltaField Members

        /// <summary>
        /// Backs RepositoryItemLaycanEditor.FieldID, which reads and writes this value on its
        /// shared editor.
        /// </summary>
        public int FieldId
        {
            get
            {
                return fieldID;
            }
            set
            {
                fieldID = value;
            }
        }

        public int FieldSize
        {
            get
            {
                return -1;
            }
        }

        #endregion
    }
}
