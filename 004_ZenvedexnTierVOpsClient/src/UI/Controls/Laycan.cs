/*
 * A text box for a laycan, entered either as one date or as a range "A - B". It parses the text on
 * demand into LaycanFrom and LaycanTo, with DateTime.MinValue meaning no valid date. GetDateTime
 * tries DateTimeHelper's formats in turn and falls back to a bare day number. The Text setter
 * keeps the previous text when the new one fails InputIsValid. OnValidating blocks leaving the
 * field on invalid input and otherwise rewrites the text into a uniform form through
 * UpdateDisplay, which goes back through the Text setter and is validated again.
 */
using System;
using System.Text;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Zenvedex.nTier.VOps.Client.Runtime;


namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    public class Laycan : TextEdit, IZenvedexControl, IDeltaField
    {

        /// <summary>
        /// Backing value for FieldId; it is only stored and returned here.
        /// </summary>
        int fieldID;
        public int HelpContext
        {
            get { return -1; }
        }

        public bool IsEmpty
        {
            get { return this.Text.Trim().Length == 0; }
        }

        /// <summary>
        /// Always reports true; assigned values are ignored.
        /// </summary>
        public bool EmptyAllowed
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }

        public void Initialise()
        {
            
        }

        public bool Valid
        {
            get
            {
                return InputIsValid();
            }
        }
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
        /// <summary>
        /// attempts to figure out what they may have meant by the string supplied
        /// e.g. 15 turns into the 15th of the current month/year (LaycanFrom dates a bare "from"
        /// day in LaycanTo's month instead)
        /// </summary>
        private DateTime GetDateTime(String dt)
        {

            // Stays DateTime.MinValue when nothing parses, which callers treat as invalid.
            DateTime outDt = DateTime.MinValue;
            String modifiedDt = "";            

            int day;

            // Formats are tried from most to least specific, and the first that accepts the text
            // wins.
            if (DateTimeHelper.ValidateDayMonthYearTimeString(dt, ref modifiedDt, ref outDt, false))
                return outDt;
            
            if (DateTimeHelper.ValidateDayMonthYearString(dt,ref modifiedDt, ref outDt, false))
                return outDt;
            
            if (DateTimeHelper.ValidateDayMonthString(dt, ref modifiedDt, ref outDt, false))
                return outDt;
            
            if (int.TryParse(dt, out day))
            {
                // A day of 0 gives the current date and time; a day beyond the current month's
                // length, such as 31 in a 30-day month, leaves MinValue.
                if (day == 0) // could be an empty string or just 0
                    outDt = DateTime.Now;
                else if (day > 0 && day <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))
                    outDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, day);
                return outDt;
            }

            return outDt;
        }

        public DateTime LaycanFrom
        {
            get
            {
                if (this.Text.Contains("-"))
                {
                    // Text with more than one dash splits into more than two parts and is
                    // rejected.
                    String[] strDates = this.Text.Split(new String[] { "-" }, StringSplitOptions.None);
                    if (strDates.Length != 2)
                        return DateTime.MinValue; // indicates error
                    DateTime from = GetDateTime(strDates[0].Trim());
                    // A bare day number takes its month and year from LaycanTo. For example,
                    // "5 - 20 Mar 2024" gives 5 Mar 2024.
                    int day;
                    if (int.TryParse(strDates[0].Trim(), out day) && day > 0)
                    {
                        DateTime to = LaycanTo;                        
                        from = day <= DateTime.DaysInMonth(to.Year, to.Month) ? new DateTime(to.Year, to.Month, day) : DateTime.MinValue;
                    }
                    
                    return from;
                }

                // laycan is not specified in "A- B" format
                DateTime dt = GetDateTime(this.Text.Trim());
                // Any result in January of year 1 is treated as invalid, not only MinValue itself.
                if (dt.Year == DateTime.MinValue.Year && dt.Month == DateTime.MinValue.Month ) 
                    return DateTime.MinValue; // indicates an invalid date has beens specified 


                return dt;
            }

        }

        public DateTime LaycanTo
        {
            get
            {
                if (this.Text.Contains("-"))
                {
                    String[] strDates = this.Text.Split(new String[] { "-" }, StringSplitOptions.None);
                    if (strDates.Length != 2)
                        return DateTime.MinValue; // indicates error
                    // Only the part after the dash is read; text without a dash has no To date.
                    DateTime to = GetDateTime(strDates[1].Trim());
                    if (to == DateTime.MinValue)
                        return DateTime.MinValue; // the to part does not parse

                    // When the to part has no month and no year, the current month and year are used.
                    if (to.Month == DateTime.MinValue.Month && to.Year == DateTime.MinValue.Year)
                        to = to.AddMonths(DateTime.Now.Month - 1);
                    // Example: with the current month 7, a parsed 15 Jan of year 1 first becomes
                    // 15 Jul of year 1 and then moves to the current year; a date with a real
                    // month but year 1 gets only the year step.
                    if (to.Year == DateTime.MinValue.Year)
                        to = to.AddYears(DateTime.Now.Year - 1);

                    return to;


                }
                else
                    return DateTime.MinValue;
            }
        }

        public String LaycanDisp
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


        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // InputIsValid reads this.Text, so the new value is assigned first and the old one
                // is restored if it fails.
                String oldText = this.Text;
                base.Text = value;
                if (!InputIsValid())
                    base.Text = oldText;
                    
            }
        }

        private Boolean InputIsValid()
        {
            if (this.Text.Equals("")) // empty input is still valid
                return true;

            if (this.Text.Contains("-"))
            {
                // both fields must be valid if the "A - B" format is used
                if (LaycanFrom.Equals(DateTime.MinValue) ||
                    LaycanTo.Equals(DateTime.MinValue)) return false;
                return true;
            }
            
                
            // Single-date text is valid when LaycanFrom parses; LaycanTo is MinValue there and is
            // not checked.
            if (LaycanFrom.Equals(DateTime.MinValue)) return false;
                return true;
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps focus in the control until the text is valid.
            if (!InputIsValid())
                e.Cancel = true;
            else
                UpdateDisplay();
            base.OnValidating(e);
        }

        private void UpdateDisplay()
        {
            if (!InputIsValid()) return;
            StringBuilder newText = new StringBuilder();

            DateTime from = LaycanFrom;
            DateTime to = LaycanTo;
            
            // Only empty text reaches here, since non-empty valid text always has a From date; the
            // text is set to empty.
            if (from.Equals(DateTime.MinValue)) {
                this.Text = "" ;
                return;
            }

            if (!to.Equals(DateTime.MinValue))
            {
                // When both ends share a month and year, the start is shortened to its day number,
                // so the 5th to the 20th of one month gives "5 - " followed by the formatted end
                // date.
                if (from.Month == to.Month && from.Year == to.Year)
                {
                    newText.Append(from.Day);
                    newText.Append(" - ");
                    newText.Append(DateTimeHelper.ToString(to, false));
                }
                else
                {
                    newText.Append(DateTimeHelper.ToString(from, false));
                    newText.Append(" - ");
                    newText.Append(DateTimeHelper.ToString(to, false));
                }
                // Goes through the Text setter, so if the reformatted text did not validate, the
                // previous text would be kept.
                this.Text = newText.ToString();
            }
            else
            {
                this.Text = DateTimeHelper.ToString(from, false);
            }
        }
    }
}
