namespace Zenvedex.UI.Controls
{
    using C1.Win.C1FlexGrid;
    using Zenvedex.Data;
    using Zenvedex.Database.Logon;
    using Zenvedex.Runtime;
    using Zenvedex.Runtime.Tools;
    using Zenvedex.UI.Controls.Tools;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Mask;
    using DevExpress.XtraEditors.Repository;

    [ToolboxBitmap(typeof(DateTime), "Resources.DateEdit.bmp")]
    public class DateTimeEdit : DateEdit, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        internal DeltaField deltaFieldInfo;
        private FieldDebug fielddebug;
        private bool isEmptyAllowed = true;
        private int deltaFieldId = 0;
        private bool valid = false;
        private bool updatevalue = false;
        private bool acceptsTime = false;
        private bool refreshtime = true;
        private bool ignoreNextKeyPress = false;

        /// <summary>
        /// NullDate is MinValue, which makes MinValue the empty marker used throughout. Invariant
        /// culture keeps the format and the parsing the same on every machine.
        /// </summary>
        public DateTimeEdit()
        {
            Properties.AllowNullInput = DefaultBoolean.True;
            Properties.NullDate = DateTime.MinValue;
            Text = string.Empty;
            DateTime = DateTime.MinValue;
            AcceptsTime = true;
            refreshtime = true;
            isEmptyAllowed = true;
            Properties.DisplayFormat.Format = CultureInfo.InvariantCulture;
            Properties.EditFormat.Format = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Loads the DeltaField only once, only after logon, and only for a non-zero id. Later
        /// FieldId changes do not reload it.
        /// </summary>
        private void RefreshFieldInfo()
        {
            if (deltaFieldInfo == null && Logon.Established && deltaFieldId != 0)
            {
                deltaFieldInfo = new DeltaField(deltaFieldId);
            }
        }

        [DefaultValue(0), Category("IDeltaField"), Description("Maps the control to an entry the DeltaField table"), Browsable(true)]
        public int FieldId
        {
            get
            {
                return deltaFieldId;
            }
            set
            {
                deltaFieldId = value;
                RefreshFieldInfo();
            }
        }

        /// <summary>
        /// Requires the field info to be loaded, i.e. FieldId set after logon.
        /// </summary>
        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                return deltaFieldInfo.FieldSize;
            }
        }

        [Browsable(false)]
        public int HelpContext
        {
            get
            {
                return 0;
            }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                return EditValue == null || object.Equals(Properties.NullDate, EditValue);
            }
        }

        [DefaultValue(true), Category("Behavior"), Description("Can the control be empty?")]
        public bool EmptyAllowed
        {
            get
            {
                return isEmptyAllowed;
            }
            // A mandatory DeltaField forces false. A value set before the field info loads is kept
            // as given.
            set
            {
                if (deltaFieldInfo != null) // no moving targets
                {
                    isEmptyAllowed = value && !deltaFieldInfo.Mandatory;
                }
                else
                {
                    isEmptyAllowed = value;
                }
            }
        }

        public bool UserMandatory
        {
            get
            {
                return deltaFieldInfo != null && deltaFieldInfo.Mandatory;
            }
        }

        public void Initialise()
        {
            RefreshFieldInfo();
        }



        #region IC1EmbeddedEditor Members
        /// <summary>
        /// DateTime values use DateTime.ToString() in the current culture. Other values use
        /// Convert.ToString, which gives empty for null.
        /// </summary>
        public string C1EditorFormat(object value, string mask)
        {
            return value is DateTime ? ((DateTime)value).ToString() : Convert.ToString(value);
        }

        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Runs validation first, so a bad entry sets ErrorText before the grid takes the text.
        /// </summary>
        public object C1EditorGetValue()
        {
            this.OnValidating(new CancelEventArgs(false));
            return Text;
        }

        /// <summary>
        /// A null value marks the editor invalid and shows "Format Error!". A DateTime goes through
        /// DateTimeValue, which sets valid. A value of any other type leaves valid as it was.
        /// </summary>
        public void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            if (value == null)
            {
                valid = false;
            }
            else if (value is DateTime)
            {
                DateTimeValue = (DateTime)value;
            }

            if (valid)
            {
                UpdateDisplayText();
            }
            else
            {
                DateTime = DateTime.MinValue;
                Text = "Format Error!";
                EditValue = Properties.NullDate;
            }
        }

        /// <summary>
        /// Tab, Return and Escape end grid editing; every other key stays in the editor.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                return true;
            }
            else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                return true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                return true;
            }
            return false;
        }

        public void C1EditorUpdateBounds(Rectangle rc)
        {
            Top = rc.Top;
            Left = rc.Left;
            Height = rc.Height;
            Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// The format and the regex mask are switched together. The mask takes a 1–2 digit day, a
        /// month as a three-letter name or two digits, and a 2–4 digit year. It also takes a signed
        /// day offset such as "+3". With time, a space follows, then hour:minute with 1–2 digits
        /// each. That space is what ExtractParsedValue and the Tab handling split on.
        /// </summary>
        [DefaultValue(true), Browsable(true), Category("Behavior"), Description("Should the control accept a time value in conjunction with the date value?")]
        public bool AcceptsTime
        {
            get
            {
                return acceptsTime;
            }
            set
            {
                acceptsTime = value;

                if (value)
                {
                    Properties.VistaEditTime = DefaultBoolean.True;
                    Properties.DisplayFormat.FormatString = DateTimeHelper.StringDateTimeFormat();
                    Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    Properties.EditFormat.FormatString = DateTimeHelper.StringDateTimeFormat();
                    Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;

                    Properties.Mask.EditMask = @"(((\d\d?)((Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec)|(\d\d))(\d\d\d?\d?))|((\+|-)\d+)) (\d?\d):(\d?\d)";
                    Properties.Mask.MaskType = MaskType.RegEx;
                    Properties.Mask.AutoComplete = AutoCompleteType.Strong;
                }
                else
                {
                    Properties.VistaEditTime = DefaultBoolean.False;
                    Properties.DisplayFormat.FormatString = DateTimeHelper.StringDateFormat();
                    Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    Properties.EditFormat.FormatString = DateTimeHelper.StringDateFormat();
                    Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;

                    Properties.Mask.EditMask = @"(((\d\d?)((Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec)|(\d\d))(\d\d\d?\d?))|((\+|-)\d+))";
                    Properties.Mask.MaskType = MaskType.RegEx;
                    Properties.Mask.AutoComplete = AutoCompleteType.Strong;
                }
                Properties.Mask.PlaceHolder = ' ';
            }
        }

        /// <summary>
        /// MinValue maps to null in both directions. Setting null clears the control and counts as
        /// valid only if EmptyAllowed.
        /// </summary>
        [DefaultValue(0)]
        public DateTime? DateTimeValue
        {
            get
            {
                DateTime? o_datetime = DateTime.MinValue != DateTime ? DateTime : (DateTime?)null;
                return o_datetime;
            }
            set
            {
                if (value != null && value.HasValue)
                {
                    DateTime = value.Value; valid = true;
                }
                else
                {
                    EditValue = Properties.NullDate;
                    valid = EmptyAllowed;
                    Text = "";
                }
            }
        }

        protected override void OnMaskBox_GotFocus(object sender, EventArgs e)
        {
            base.OnMaskBox_GotFocus(sender, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
        }

        protected override void UpdateDisplayText()
        {
            base.UpdateDisplayText();
        }

        protected override void UpdateMaskBoxDisplayText()
        {
            base.UpdateMaskBoxDisplayText();
        }

        protected override void UpdateViewInfoEditValue()
        {
            base.UpdateViewInfoEditValue();
        }

        /// <summary>
        /// A stored MinValue is reported as null, so callers see the NullDate as no value.
        /// </summary>
        public override object EditValue
        {
            get
            {
                return (base.EditValue != null && base.EditValue is DateTime && (DateTime)base.EditValue == DateTime.MinValue) ? null : base.EditValue;
            }
            set
            {
                base.EditValue = value;
            }
        }

        /// <summary>
        /// Applies the mandatory rule to the current value. Empty and allowed resets DateTime to
        /// MinValue. Empty and not allowed marks the control invalid and shows "Mandatory field".
        /// Any invalid result resets EditValue to NullDate. updatevalue is held true throughout so
        /// OnValidating does not re-enter.
        /// </summary>
        public void CheckDateTimeEdit()
        {
            updatevalue = true;
            valid = true;
            MandatoryProvider.SetError(this, string.Empty);

            DateTime datetime = this.DateTime;
            if (!string.IsNullOrEmpty(datetime.ToString()))
            {
                Validation.ValidateControl(Init.ValidationList, this,
                                           string.Empty, ValidationType.Mandatory, null);
            }

            if (IsEmpty && EmptyAllowed)
            {
                DateTime = DateTime.MinValue;
            }
            else if (!EmptyAllowed && IsEmpty)
            {
                valid = false;
                MandatoryProvider.SetError(this, "Mandatory field");
                if (!string.IsNullOrEmpty(DateTime.ToString()))
                {
                    Validation.ValidateControl(Init.ValidationList, this,
                                     "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                }
            }

            if (!valid)
            {
                EditValue = Properties.NullDate;
            }
            updatevalue = false;
        }

        /// <summary>
        /// Skipped while CheckDateTimeEdit runs (updatevalue set). Empty text that is allowed
        /// clears the error without parsing. Parse exceptions become ErrorText and cancel
        /// validation, which keeps focus here. Base validation runs only when nothing was
        /// cancelled.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            if (!e.Cancel && !updatevalue)
            {
                if (EmptyAllowed && string.IsNullOrEmpty(this.Text))
                {
                    ErrorText = null;
                }
                else
                {
                    try
                    {
                        CheckDateTimeEdit();

                        this.ParseEditorValue();
                        // Keep focus in the timeset section in case of an update to the 
                        // time elements of the mask. 
                        SelectionStart = Text.IndexOf(' ') + 1;
                        ErrorText = null;
                    }
                    catch (Exception ex)
                    {
                        ErrorText = ex.GetBaseException().Message;
                        e.Cancel = true;
                    }
                }
                if (!e.Cancel)
                {
                    base.OnValidating(e);
                }
            }
        }

        /// <summary>
        /// True only if the last check passed and the mandatory rule holds.
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid && MandatorySatisfied;
            }
        }

        public bool MandatorySatisfied
        {
            get { return EmptyAllowed || !IsEmpty; }
        }

        private void textBoxDate_Validating(object sender, CancelEventArgs e)
        {
            if (acceptsTime)
            {
                refreshtime = false;
            }
            this.OnValidating(new CancelEventArgs(false));
            if (acceptsTime)
            {
                refreshtime = true;
            }
        }

        /// <summary>
        /// Delegates to the popup form. Without a popup it reads as Disable, and writes are
        /// ignored.
        /// </summary>
        public AutoValidate AutoValidate
        {
            get
            {
                return PopupForm != null ? PopupForm.AutoValidate : AutoValidate.Disable;
            }
            set
            {
                if (PopupForm != null)
                {
                    PopupForm.AutoValidate = value;
                }
            }
        }
        /// <summary>
        /// With AcceptsTime, a Tab pressed while the caret is before the date/time space stays
        /// inside the control. It becomes an input key, the date is checked and parsed, and the
        /// caret jumps to the time. Because blockkey stays set even when parsing throws, focus is
        /// held and only ErrorText shows the error. A Tab pressed in the time part goes to base and
        /// leaves the control.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            bool blockkey = false;
            if (e.KeyData == Keys.Tab && AcceptsTime)
            {
                ignoreNextKeyPress = false;
                for (int i = SelectionStart; i < this.Text.Length; ++i)
                {
                    if (Text[i] == ' ')
                    {
                        blockkey = true;
                        e.IsInputKey = true;
                        ignoreNextKeyPress = true;
                        break;
                    }
                }
                try
                {
                    if (blockkey)
                    {
                        CheckDateTimeEdit();
                        this.ParseEditorValue();
                        // Keep focus in the timeset section in case of an update to the 
                        // time elements of the mask. 
                        SelectionStart = Text.IndexOf(' ') + 1;
                        ErrorText = null;
                    }
                }
                catch (Exception ex)
                {
                    ErrorText = ex.GetBaseException().Message;
                }
            }
            if (!blockkey)
            {
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Turns typed text or a DateTime into the edit value. The input is split at its first
        /// space into a date part and a time part. With AcceptsTime and no space, the time defaults
        /// to 00:00. A date part of "+N" or "-N" means N days from today, so "+3" typed on the 10th
        /// gives the 13th, and the time part is kept. An offset too large for int, or one that
        /// moves past the DateTime range, throws, just as an unparsable date does.
        /// </summary>
        protected override object ExtractParsedValue(ConvertEditValueEventArgs e)
        {
            string newDateTimeString = null;
            if (e.Value is DateTime)
            {
                DateTime? nullableValue = (e.Value as DateTime?);
                if (nullableValue == null || !nullableValue.HasValue)
                {
                    return null;
                }
                newDateTimeString = DateTimeHelper.ToString(nullableValue.Value, AcceptsTime);
            }
            else if (e.Value is string)
            {
                newDateTimeString = (e.Value as string);
            }
            string datepart = "";
            string timepart = "";
            DateTime wantedDateTime = new DateTime();
            int spaceIndex = -1;

            if (AcceptsTime)
            {
                if (newDateTimeString != null)
                {
                    spaceIndex = newDateTimeString.IndexOf(" ");
                }

                // A space at index 0 does not count as a separator, so the whole trimmed string is
                // taken as the date.
                if (spaceIndex > 0)
                {
                    datepart = newDateTimeString.Substring(0, spaceIndex);
                    timepart = newDateTimeString.Substring(spaceIndex).Trim();
                }
                else
                {
                    if (newDateTimeString != null)
                    {
                        datepart = newDateTimeString.Trim();
                    }
                    timepart = "00:00";
                }
            }
            else if (newDateTimeString != null)
            {
                datepart = newDateTimeString.Trim();
            }

            if (datepart.StartsWith("+"))
            {
                int placesToAdd = Int32.Parse(datepart.Substring(1));
                DateTime now = DateTime.Now;
                datepart = DateTimeHelper.ToString(now.AddDays(placesToAdd), false);
            }
            else if (datepart.StartsWith("-"))
            {
                int placesToSubtract = Int32.Parse(datepart.Substring(1));
                datepart = DateTimeHelper.ToString(DateTime.Now.AddDays(0 - placesToSubtract), false);
            }

            newDateTimeString = datepart;

            // The date part is passed on its own first. With AcceptsTime, the joined "date time"
            // string is then passed again into the same wantedDateTime.
            DateTimeHelper.WebValidateDatePart(ref newDateTimeString, ref wantedDateTime, false, CultureInfo.InvariantCulture, true);

            if (AcceptsTime)
            {
                newDateTimeString = datepart + ' ' + timepart;
                DateTimeHelper.WebValidateTimePart(ref newDateTimeString, ref wantedDateTime, true, CultureInfo.InvariantCulture, true);
            }

            e.Handled = true;

            // MinValue is the "no date" marker. The caret goes to the space before the time, or to
            // 0 if there is none. Only a non-empty Text throws; an empty one returns e.Value
            // unchanged, so a cleared field stays empty.
            if (wantedDateTime == DateTime.MinValue)
            {
                if (Text.IndexOf(' ') >= 0)
                {
                    SelectionStart = Text.IndexOf(' ');
                }
                else
                {
                    SelectionStart = 0;
                }
                if (!String.IsNullOrEmpty(this.Text))
                {
                    e.Value = newDateTimeString;
                    throw new Exception("Invalid date.");
                }
            }
            else
            {
                e.Value = wantedDateTime;
            }

            return e.Value;
        }
        /// <summary>
        /// Suppresses only the single key flagged by OnPreviewKeyDown, so the Tab that was kept in
        /// the control types nothing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ignoreNextKeyPress)
            {
                e.SuppressKeyPress = true;
                ignoreNextKeyPress = false;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Re-applies the format and mask for the current AcceptsTime value once loaded.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();
            AcceptsTime = AcceptsTime;
        }
    }
}
