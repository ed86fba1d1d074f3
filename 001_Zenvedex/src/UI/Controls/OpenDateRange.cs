/*
 * A text-entry control for a date range: the user types a range into one inner text box, and on
 * validation it is turned into a start and end date. The code tries a fixed series of parse rules
 * in order, and the first rule that accepts the text writes both dates through ref parameters. The
 * StartDate and EndDate setters work the other way: they rewrite the text from the dates once both
 * are set. Valid combines the result of the last validation or setter with the rule on whether the
 * control may be empty. Delta field constraints are loaded from the database when the window
 * handle is created.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Db=Zenvedex.Database;

namespace Zenvedex.UI.Controls
{
	[System.Drawing.ToolboxBitmap(typeof(OpenDateRange), "Resources.OpenDateRange.bmp")]
	public class OpenDateRange : UserControl, Tools.IDeltaField, Tools.IZenvedexControl
	{
        /// <summary>
        /// DateTime.MinValue in startDate or endDate means no date. Setting either property to
        /// MinValue clears both dates and the text.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;
        private Zenvedex.Data.DeltaField deltaFieldInfo;
        private int deltaFieldId;
        private bool isEmptyAllowed;
        private bool retainAsTyped;
        /// <summary>
        /// Holds the result of the last OnValidating, IsValid or date setter. It is only read
        /// through Valid, which also applies the mandatory rule.
        /// </summary>
        private bool valid;

		private System.ComponentModel.IContainer components;
        private Controls.TextEdit DateRangeTextBox;
		
		public OpenDateRange()
		{
			InitializeComponent();
			// The text box fills the control's width, then the control's height snaps to the text
			// box, so the inner box decides the height; OpenDateRange_Resize repeats this.
			DateRangeTextBox.Size = this.Size;
            this.Height = DateRangeTextBox.Height;
			
            DateRangeTextBox.Text = string.Empty;
            endDate = startDate = DateTime.MinValue;
            isEmptyAllowed = true;
            retainAsTyped = true;
		}

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // This runs at handle creation and not in the constructor, where FieldId is still 0
            // and Initialise would load nothing.
            Initialise();
        }

        // Given the Id of the associated delta field, load the info
        // about the field, including non standard delta constraints
        private void InitDeltaField(int fieldId)
        {
            deltaFieldInfo = new Zenvedex.Data.DeltaField(fieldId);
            deltaFieldId = fieldId;
        }

        [Category("Behaviour"), Browsable(true)]
        [Description("Starting date of the date range"), DefaultValue(0x0)]
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
                // Setting StartDate alone, for example to 1 March while endDate is MinValue,
                // leaves the text unchanged; the text is formatted only once EndDate is also set.
                if (startDate == DateTime.MinValue)
                {
                    endDate = DateTime.MinValue;
                    DateRangeTextBox.Text = string.Empty;
                }
                else
                {
                    if (endDate != DateTime.MinValue)
                    {
                        DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
                    }
                }
                // Setting any start date, including MinValue, marks the control valid without
                // parsing the text.
                valid = true;
            }
        }

        [Category("Behaviour"), Browsable(true), DefaultValue(0)]
        [Description("Ending date of the date range")]
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                if (endDate == DateTime.MinValue)
                {
                    startDate = DateTime.MinValue;
                    DateRangeTextBox.Text = string.Empty;
                }
                else
                {
                    if (startDate != DateTime.MinValue)
                    {
                        DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
                    }
                }
                // Unlike StartDate, this setter marks the control valid only when a start date
                // already exists, so setting EndDate first leaves valid as it was.
                if (startDate != DateTime.MinValue)
                {
                    valid = true;
                }
            }
        }

        [Browsable(false)]
        public override string Text
        {
            // There is no setter, so text can only be changed through InnerTextBox or the date
            // properties.
            get
            {
                return DateRangeTextBox.Text;
            }
        }

        [Browsable(false)]
        public Controls.TextEdit InnerTextBox
        {
            get
            {
                return DateRangeTextBox;
            }
        }

        [Category("Behaviour"), Browsable(true), DefaultValue(true)]
        [Description("Retain keywords as typed rather than substituting with the representative date range")]
        public bool RetainKeywordsAsTyped
        {
            get
            {
                return retainAsTyped;
            }
            set
            {
                retainAsTyped = value;
            }
        }


        private bool IsValid()
        {
            bool retval = true;
            
            // The rules run in this order and the first that accepts the text wins, so text
            // matching more than one rule is read by the earliest. For the four keyword rules the
            // typed text is kept unless RetainKeywordsAsTyped is false, in which case it is
            // replaced by the formatted range.
            if (Runtime.OpenDateRangeHelper.ValidateSpotPromptAndFuture(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                if (!retainAsTyped)
                {
                    DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
                }
            }
            else if (Runtime.OpenDateRangeHelper.ValidateSemiLaidup(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                if (!retainAsTyped)
                {
                    DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
                }
            }
            else if (Runtime.OpenDateRangeHelper.ValidateLaidup(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                if (!retainAsTyped)
                {
                    DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
                }
            }
            else if (Runtime.OpenDateRangeHelper.ValidateMonthPeriod(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                if (!retainAsTyped)
                {
                    DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
                }
            }
            else if (Runtime.OpenDateRangeHelper.ValidateNumericDayMonthString(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                // The three numeric and day-month-year forms are always rewritten into the
                // formatted range, whatever RetainKeywordsAsTyped says.
                DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
            }
            else if (Runtime.OpenDateRangeHelper.ValidateDayMonthYearRangeString(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate); 
            }
            else if (Runtime.OpenDateRangeHelper.ValidateNumericDayMonthYearString(DateRangeTextBox.Text, ref startDate, ref endDate))
            {
                DateRangeTextBox.Text = Runtime.DateTimeHelper.ToString(startDate, endDate);
            }
            else
            {
                // When no rule matches, the text is left as typed and the control becomes invalid.
                retval = false;
            }
            
            valid = retval;
            return retval;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Blank or whitespace-only text counts as empty. If empty is allowed, both dates are
            // cleared so stale dates from an earlier entry do not stay behind.
            if (IsEmpty && EmptyAllowed)
            {
                startDate = endDate = DateTime.MinValue;
                valid = true;
            }
            else if (IsEmpty && !EmptyAllowed)
            {
                valid = false;
            }
            else if (!IsValid())
            {
                valid = false;
            }
            else
            {
                valid = true;
            }
            // The base call comes after valid is updated, so Validating handlers already see the
            // new Valid. e.Cancel is never set here, so focus is not held by this method.
            base.OnValidating(e);
        }

        public bool MandatorySatisfied
        {
            get
            {
                // True when empty entry is allowed or the text has non-blank content; for example,
                // blank text with EmptyAllowed false gives false.
                return EmptyAllowed || !IsEmpty;
            }
        }

        private void OpenDateRange_Resize(object sender, EventArgs e)
        {
            DateRangeTextBox.Size = this.Size;
            this.Height = DateRangeTextBox.Height;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.DateRangeTextBox = new TextEdit();
            this.SuspendLayout();
            // 
            // DateRangeTextBox
            // 
            this.DateRangeTextBox.Location = new System.Drawing.Point(0, 0);
            this.DateRangeTextBox.Name = "DateRangeTextBox";
            this.DateRangeTextBox.Size = new System.Drawing.Size(65, 20);
            this.DateRangeTextBox.TabIndex = 0;
            // 
            // OpenDateRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DateRangeTextBox);
            this.Name = "OpenDateRange";
            this.Size = new System.Drawing.Size(65, 20);
            this.Resize += new System.EventHandler(this.OpenDateRange_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        [Category("IDeltaField"), Browsable(true), DefaultValue(0)]
        [Description("Maps the control to an entry the DeltaField table")]
        public int FieldId
        {
            get
            {
                return deltaFieldId;
            }
            set
            {
                deltaFieldId = value;
            }
        }

        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                // Reads deltaFieldInfo, which is assigned only by Initialise or InitDeltaField. It
                // needs a logon and a non-zero FieldId before it has a value.
                return deltaFieldInfo.FieldSize;
            }
        }

        [Browsable(false)]
        public int HelpContext
        {
            get { return 0; }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                return DateRangeTextBox.Text.Trim().Length == 0;
            }
        }

        [Category("Behaviour"), DefaultValue(true), Description("Can the control be empty?")]
        public new bool EmptyAllowed
        {
            get
            {
                return isEmptyAllowed;
            }
            set
            {
                isEmptyAllowed = value;
            }
        }

        // Initialise the component with any values known only at runtime such as an Id to reference
        // tables in the database. More specicially retrieve information about the component from the
        // database, for maniulation by the IsValid() function
        public void Initialise()
        {
            // Without an established logon or with FieldId 0, deltaFieldInfo keeps whatever it
            // held before. Each successful call builds a new DeltaField.
            if (Db.Logon.Logon.Established && this.FieldId != 0)
            {
                deltaFieldInfo = new Zenvedex.Data.DeltaField(this.FieldId);
                deltaFieldId = this.FieldId;
            }
        }

        public bool Valid
        {
            get
            {
                // Both parts must hold: for example, valid is true after a date setter, but blank
                // text with EmptyAllowed false still gives false.
                return valid && MandatorySatisfied;
            }
        }
	}
}
