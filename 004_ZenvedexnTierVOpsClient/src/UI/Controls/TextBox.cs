/*
 * Two WinForms editors that are tied to a DeltaField record through FieldId: a legacy TextBox
 * built on System.Windows.Forms.TextBox and a DevExpress-based DateTimeEdit. When
 * Logon.Established is true and FieldId is non-zero, the DeltaField is loaded and its mandatory
 * flag feeds EmptyAllowed; TextBox also takes its MaxLength, disabled state and notes from it. On
 * validation, both editors report a mandatory-but-empty value through MandatoryProvider, register
 * the result with Validation.ValidateControl against Init.ValidationList, and keep a private valid
 * flag. Both also implement IC1EmbeddedEditor so a C1FlexGrid can host them as cell editors.
 * DateTimeEdit parses typed text, including "+n"/"-n" day offsets, in ExtractParsedValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

using C1.Win.C1FlexGrid;

using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.Data.Obsolete;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using FieldDebug = Zenvedex.UI.Controls.FieldDebug;
using MandatoryProvider = Zenvedex.UI.Controls.Tools.MandatoryProvider;
using NoteProvider = Zenvedex.UI.Controls.Tools.NoteProvider;
using Init = Zenvedex.UI.Controls.Tools.Init;
using Validation = Zenvedex.Runtime.Tools.Validation;
using ValidationType = Zenvedex.Runtime.Tools.ValidationType;
using TextBoxLongForm = Zenvedex.UI.Controls.TextBoxLongForm;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
	/// <summary>
	/// The Obsolete attribute makes every reference to this class produce an obsolete warning that
	/// points users to TextEdit.
	/// </summary>
	[ToolboxBitmap(typeof(TextBox), "Resources.EditBox.bmp")]
    [Obsolete("TextBox is only for Backwards Compatibility including Multiline Support in WinForms component. Use Zenvedex.nTier.VOps.Client.UI.Controls.TextEdit")]
    public class TextBox : System.Windows.Forms.TextBox, IDeltaField, 
		                                               IZenvedexControl, 
                                                       IC1EmbeddedEditor
	{
        /// <summary>
        /// Null until a non-zero FieldId is applied while logged on; FieldSize dereferences it, so
        /// it must not be read before then.
        /// </summary>
        internal DeltaField deltaFieldInfo;
        /// <summary>
        /// Tooltip window opened on hover while field debugging is switched on, and closed on mouse
        /// leave.
        /// </summary>
        private FieldDebug fielddebug;
        /// <summary>
        /// Starts true; once a loaded field is mandatory, both EmptyAllowed and RefreshFieldInfo
        /// force it to false.
        /// </summary>
        private bool isEmptyAllowed = true;
        private int deltaFieldId = 0;
        /// <summary>
        /// Starts false and changes only in OnValidating or in the Text setter, so a control that
        /// has never been validated reports Valid as false.
        /// </summary>
        private bool valid;
	
		public TextBox()
		{
            // Subscribes the handler that outlines the control in red.
            Paint += new PaintEventHandler(ZenvedexEditBox_Paint);
            valid = false;
        }

        public virtual bool Valid { get { return valid; } }

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// Field info is loaded once the window handle exists, by which point designer-assigned
			// properties such as FieldId have been applied.
			Initialise();
		}

        [DefaultValue(0)][Description("Maps the control to an entry the DeltaField table")]
        [Browsable(true)][Category("IDeltaField")]        
        public int FieldId
        {
            get { return deltaFieldId; }
            // Loads the DeltaField only on the first assignment made while logged on. If it is set
            // before logon, or set again later, the field is not loaded here; RefreshFieldInfo
            // does that.
            set
            {
                deltaFieldId = value;
                if (deltaFieldInfo == null && Logon.Established)
                {
                    if(deltaFieldId != 0)
                    {
                        deltaFieldInfo = new DeltaField(deltaFieldId);
                        // Limits typed input to the column size recorded for this field.
                        this.MaxLength = FieldSize;
                    }
                }
            }
        }

        [Browsable(false)]
        public int FieldSize { get { return deltaFieldInfo.FieldSize; } }

        [Browsable(false)]
        public int HelpContext { get { return 0; } }

        /// <summary>
        /// Whitespace counts as empty, so "   " makes a mandatory field fail.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty { get { return Text.Trim().Length == 0; } }

        [Description("Can the control be empty?")][DefaultValue(true)]
        [Category("Behavior")]
        public bool EmptyAllowed 
        { 
            get { return isEmptyAllowed;}
            // A mandatory DeltaField forces false whatever is assigned. If the field is not loaded
            // yet, the value is stored as given, and RefreshFieldInfo later ANDs it with the
            // mandatory flag.
            set 
            { 
                if(this.deltaFieldInfo != null && deltaFieldInfo.Mandatory)
                {
                    isEmptyAllowed = value && !deltaFieldInfo.Mandatory;
                }
                else
                {
                    isEmptyAllowed = value;
                }
            }
        }

        /// <summary>
        /// True only when field info is loaded and marks the field mandatory; a designer-set
        /// EmptyAllowed = false does not count.
        /// </summary>
        public bool UserMandatory { get { return deltaFieldInfo != null && deltaFieldInfo.Mandatory; } }

        public void Initialise()
        {
            RefreshFieldInfo();
        }

        #region IC1EmbeddedEditor
        /// <summary>
        /// The mask argument is ignored; the grid cell shows the value's plain string form.
        /// </summary>
        public virtual string C1EditorFormat(object value, string mask)
        {
            return value.ToString();
        }

        public virtual UITypeEditorEditStyle C1EditorGetStyle()
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        public virtual object C1EditorGetValue()
        {
            return Text;
        }

        /// <summary>
        /// A null cell value becomes empty text rather than the string of a null.
        /// </summary>
        public virtual void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            this.Text = value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Only Tab tells the grid to finish editing; Enter and Escape are left to the text box.
        /// </summary>
        public virtual bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
                return true;
            
            return false;
        }

        /// <summary>
        /// Height is copied from the cell only for single-line boxes, so a multiline box keeps its
        /// own taller height inside the grid.
        /// </summary>
        public virtual void C1EditorUpdateBounds(Rectangle rc)
        {
            Top = rc.Top;
            Left = rc.Left;
            Width = rc.Width;
            if (!Multiline) Height = rc.Height;
        }

        /// <summary>
        /// The grid is never told that the value is invalid; mandatory checking happens in
        /// OnValidating instead.
        /// </summary>
        public virtual bool C1EditorValueIsValid()
        {
            return true;
        }
        #endregion

        protected override void OnValidating(CancelEventArgs e)
        {
            // The base class runs external Validating handlers first, so one of them can cancel
            // and skip the mandatory check.
            base.OnValidating (e);
			
			if (!e.Cancel)
			{
                // e.Cancel is never set here, so focus can still leave an empty mandatory field;
                // the failure is recorded only through the error icon, the validation list and the
                // valid flag.
                if (!EmptyAllowed && IsEmpty)
                {
                    MandatoryProvider.SetError(this, "Mandatory field");
                    // Registers the failure along with the control's route from Init.FindRoute, so
                    // the validation list can locate this control.
                    Validation.ValidateControl(Init.ValidationList, this, "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                    valid = false;
                }
                else
                {
                    MandatoryProvider.SetError(this, string.Empty);
                    // A passing result is registered with a null route under the same Mandatory
                    // type, which replaces a previous failure entry for this control.
                    Validation.ValidateControl(Init.ValidationList, this, string.Empty, ValidationType.Mandatory, null);
                    valid = true;
                }
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
			base.OnKeyPress (e);			
            // Runs after base processing on every key press, so the width check sees the text as
            // it stands at that moment.
            CheckTextWidth();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter (e);
        }

        private void CheckTextWidth()
        {
            // Offset in pixels that places the long-form editor slightly up and to the left of
            // this box.
            const int smallNudge = 11;				//Small nudge upwards or sideways
            System.Drawing.Point pBox = new Point(0, 0);	//Points on the screen

            if ((!this.Multiline))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(this.Handle))
                    if ((g.MeasureString(Text, Font).Width > this.Width) && (this.Multiline))
                    {
                        // The long-form editor receives the current text, length limit and caret
                        // position. Its ShowDialog result replaces Text, and the caret is then
                        // placed at the end with nothing selected.
                        TextBoxLongForm BigEntry = new TextBoxLongForm(Text, this.MaxLength, this.SelectionStart);
                        BigEntry.Top = this.PointToScreen(pBox).Y - smallNudge;
                        BigEntry.Left = this.PointToScreen(pBox).X - smallNudge;
                        Text = BigEntry.ShowDialog();
                        this.SelectionStart = Text.Length; this.SelectionLength = 0;
                    }
        }
				
		protected override void OnMouseHover(EventArgs e)
		{
			// The field tooltip is shown only while the debug switch is enabled; otherwise
			// hovering behaves as normal.
			if ( DebugControl.DebugFieldsSwitch.Enabled )
				fielddebug = FieldDebug.ShowFieldTip(this);		
			
			base.OnMouseHover (e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{			
			if ( fielddebug != null ) fielddebug.Close();
			
			base.OnMouseLeave (e);
		}
		


		#region Painting

		/// <summary>
		/// Draws a red diagonal using the control's bounds in parent coordinates and a red
		/// rectangle around the client area converted to screen coordinates.
		/// </summary>
		private void ZenvedexEditBox_Paint(object sender, PaintEventArgs e)
		{
			Rectangle r = RectangleToScreen(ClientRectangle);
			e.Graphics.DrawLine(Pens.Red,Left,Top,Right,Bottom);
			e.Graphics.DrawRectangle(Pens.Red,r);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);			
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// After the normal background is drawn, adds a red diagonal and border in client
			// coordinates.
			base.OnPaintBackground (pevent);
			Rectangle r = new Rectangle(0,0,Width,Height);
			pevent.Graphics.DrawLine(Pens.Red,0,0,Width,Height);
			pevent.Graphics.DrawRectangle(Pens.Red,r);
		}

		#endregion

        /// <summary>
        /// Unlike the FieldId setter, this always reloads the DeltaField while logged on. The order
        /// matters: size and the mandatory flag are applied before the disabled check, which
        /// returns early and skips notes and validation.
        /// </summary>
        public virtual void RefreshFieldInfo()
        {
            if (Logon.Established && FieldId != 0)
            {
                deltaFieldInfo =  new DeltaField(FieldId);
                deltaFieldId = FieldId;
                this.MaxLength = FieldSize;
                // The merge only removes permission. For example, if isEmptyAllowed is true and
                // the field is mandatory, the result is false, and a later refresh of a
                // non-mandatory field does not turn it back to true.
                isEmptyAllowed = isEmptyAllowed && !deltaFieldInfo.Mandatory;

                if (deltaFieldInfo.Disabled)
                {
                    Enabled = false;
                    return;
                }

                if (!String.IsNullOrEmpty(deltaFieldInfo.Notes))
                {
                    // A non-empty note is shown through the note provider's error-style icon next
                    // to the control.
                    NoteProvider.SetError(this, deltaFieldInfo.Notes);
                }

                // Validating a mandatory field straight away shows the "Mandatory field" icon on
                // an empty control as soon as it loads.
                if (deltaFieldInfo != null && deltaFieldInfo.Mandatory)
                    OnValidating(new CancelEventArgs(false));
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                // The base text is set first, so validation below sees the new value.
                base.Text = value;
                if (deltaFieldInfo != null)
                {
                    // Validation runs only once field info is loaded. Non-empty text gets a full
                    // validation, while empty text only updates valid from isEmptyAllowed and
                    // leaves the error icon as it was.
                    if (value != null && !String.IsNullOrEmpty(value.ToString()))
                    {
                        this.OnValidating(new CancelEventArgs());
                    }
                    else if (!isEmptyAllowed)
                        valid = false;
                    else
                        valid = true;
                }
            }
        }
    }

    /// <summary>
    /// DevExpress DateEdit in which DateTime.MinValue is the empty value. EditValue reports that
    /// value as null, and DateTimeValue maps it to a null DateTime?.
    /// </summary>
    [ToolboxBitmap(typeof(DateTime), "Resources.DateEdit.bmp")]
	public class DateTimeEdit : DateEdit, IDeltaField,
                                          IZenvedexControl,
                                          IC1EmbeddedEditor
	{
        internal DeltaField deltaFieldInfo;
        private bool isEmptyAllowed = true;
        private int deltaFieldId = 0;
        /// <summary>
        /// updatevalue is true only while CheckDateTimeEdit runs, so OnValidating does nothing if
        /// it is raised while that method changes the value.
        /// </summary>
        private bool valid, updatevalue;
        /// <summary>
        /// Backing field for AcceptsTime; its setter also switches formats and masks.
        /// </summary>
        private bool acceptsTime;
        public DateTimeEdit()
        {
            // Null input is allowed, with MinValue as the null date, so clearing the editor yields
            // MinValue internally.
            Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            Properties.NullDate = DateTime.MinValue;
            Text = String.Empty;
            DateTime = DateTime.MinValue;
            // Assigning through the property runs its setter, which applies the date-and-time
            // format and mask from the start.
            this.AcceptsTime = true;
            isEmptyAllowed = true;
            // Invariant culture keeps the English month abbreviations that the mask expects,
            // whatever the user's locale.
            Properties.DisplayFormat.Format = System.Globalization.CultureInfo.InvariantCulture;
            Properties.EditFormat.Format = System.Globalization.CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Loads the DeltaField only once and only while logged on. Unlike TextBox, it sets no
        /// length limit and does not fold the mandatory flag into isEmptyAllowed; that happens only
        /// through the EmptyAllowed setter.
        /// </summary>
        private void RefreshFieldInfo()
        {
            if (deltaFieldInfo == null && Logon.Established)
            {
                if (deltaFieldId != 0)
                {
                    deltaFieldInfo = new DeltaField(deltaFieldId);
                }
            }
        }

        #region IDeltaField
        [DefaultValue(0)][Category("IDeltaField")]
        [Browsable(true)][Description("Maps the control to an entry the DeltaField table")]
        public int FieldId 
        {
            get { return deltaFieldId; }
            set
            {
                deltaFieldId = value;
                RefreshFieldInfo();
            }
        }

        [Browsable(false)]
        public int FieldSize { get { return deltaFieldInfo.FieldSize; } }

        [Browsable(false)]
        public int HelpContext { get { return 0; } }

        /// <summary>
        /// Because the EditValue getter turns MinValue into null, both a cleared editor and a
        /// MinValue date count as empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty { get { return EditValue == null || object.Equals(Properties.NullDate, EditValue); } }

        [Category("Behavior")][DefaultValue(true)]
        [Description("Can the control be empty?")]
        public bool EmptyAllowed
        {
            get { return isEmptyAllowed; }
            set 
            { 
                if(this.deltaFieldInfo != null && deltaFieldInfo.Mandatory)
                    isEmptyAllowed = value && !deltaFieldInfo.Mandatory;
                else
                    isEmptyAllowed = value;
            }
        }

        public bool UserMandatory { get { return deltaFieldInfo != null && deltaFieldInfo.Mandatory; } }

        public void Initialise()
        {
            RefreshFieldInfo();
        }
        #endregion

        #region IC1EmbeddedEditor

        public string C1EditorFormat(object value, string mask)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Validates before handing back the value, so the grid receives the text as normalised by
        /// parsing, not a DateTime.
        /// </summary>
        public object C1EditorGetValue()
        {
            OnValidating(new CancelEventArgs(false));
            return ((Control)this).Text;
        }

        /// <summary>
        /// Null marks the value invalid and a DateTime goes through DateTimeValue, which sets valid
        /// to true. Any other type leaves valid as it was. If valid ends up false, the editor shows
        /// "Format Error!" and is then reset to the null date.
        /// </summary>
        public void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            if (value == null)
                valid = false;
            else if (value is DateTime)
                DateTimeValue = (DateTime)value;
            if (valid)
                UpdateDisplayText(); 
            else
            {
                DateTime = DateTime.MinValue;
                ((Control)this).Text = "Format Error!";
                this.EditValue = Properties.NullDate;
            }
        }

        /// <summary>
        /// Tab, Enter and Escape all tell the grid to finish editing.
        /// </summary>
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
                return true;

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                return true;

            if (e.KeyCode == Keys.Escape)
                return true;

            return false;
        }

        /// <summary>
        /// Unlike TextBox, the height always follows the cell.
        /// </summary>
        public void C1EditorUpdateBounds(Rectangle rc)
        {
                ((Control)this).Top = rc.Top;
                ((Control)this).Left = rc.Left;
                ((Control)this).Height = rc.Height;
                ((Control)this).Width = rc.Width;
        }

        public bool C1EditorValueIsValid()
        {
            return true;
        }
        #endregion

        [Browsable(true)][Category("Behavior")][DefaultValue(true)]
        [Description("Should the control accept a time value in conjunction with the date value?")]
        public bool AcceptsTime
        {
            get { return acceptsTime; }
            set 
            { 
                acceptsTime = value;
                if (value == true)
                {
                    Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
                    Properties.DisplayFormat.FormatString = DateTimeHelper.StringDateTimeFormat();
                    Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    Properties.EditFormat.FormatString = DateTimeHelper.StringDateTimeFormat();
                    Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    // The date part is one or two day digits, then either a month abbreviation or
                    // two month digits, then two to four year digits; alternatively it is a signed
                    // day count such as "+3". A space and an h:mm or hh:mm time follow.
                    Properties.Mask.EditMask = @"(((\d\d?)((Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec)|(\d\d))(\d\d\d?\d?))|((\+|-)\d+)) (\d?\d):(\d?\d)";
                    Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                    Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Strong;
                }
                else
                {
                    Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.False;
                    Properties.DisplayFormat.FormatString = DateTimeHelper.StringDateFormat();
                    Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    Properties.EditFormat.FormatString = DateTimeHelper.StringDateFormat();
                    Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    // The same date alternatives as above, but with no time part.
                    Properties.Mask.EditMask = @"(((\d\d?)((Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec)|(\d\d))(\d\d\d?\d?))|((\+|-)\d+))";
                    Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                    Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Strong;
                }
                // A space placeholder keeps unfilled mask positions blank instead of showing the
                // default placeholder character.
                Properties.Mask.PlaceHolder = ' ';
            }
        }

        [DefaultValue(0)]
        public DateTime? DateTimeValue
        {
            get
            {
                // MinValue is the empty marker, so it reads as null.
                if (this.DateTime == DateTime.MinValue)
                    return null;
                return this.DateTime;
            }
            set
            {
                // Setting a date always marks the value valid; setting null marks it valid only
                // when empty input is allowed, then clears both the value and the text.
                if(value != null )
                {
                    this.DateTime = (DateTime)value;
                    valid = true;
                }
                else
                {
                    this.EditValue = Properties.NullDate;
                    if(EmptyAllowed)
                        valid = true;
                    else
                        valid = false;
                    this.Text = "";
                }                
            }
        }

        protected override void OnMaskBox_GotFocus(object sender, System.EventArgs e)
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

        public override object EditValue
        {
            get
            {
                // Hides the MinValue empty marker from callers, so they and IsEmpty see null
                // instead.
                if (base.EditValue != null &&
                    base.EditValue is DateTime &&
                    (DateTime)base.EditValue == DateTime.MinValue)
                    return null;
                return base.EditValue;
            }
            set{base.EditValue = value;}
        }

        /// <summary>
        /// Resets the state to valid with no error, then reapplies the empty rules. Since a
        /// DateTime's string form is never empty, the Mandatory entry is always cleared first. An
        /// empty value that is allowed is stored as MinValue. An empty value that is not allowed is
        /// flagged, registered with its route and reset to the null date.
        /// </summary>
        public void CheckDateTimeEdit()
        {
            updatevalue = true;
            valid = true;
            MandatoryProvider.SetError(this, string.Empty);

            var dateCheckResult = this.DateTime;

            if (!string.IsNullOrEmpty(dateCheckResult.ToString()))
            {
                Validation.ValidateControl(Init.ValidationList, this, string.Empty, ValidationType.Mandatory, null);
            }
            if (this.IsEmpty && this.EmptyAllowed)
            {
                this.DateTime = DateTime.MinValue;
            }
            else if (!this.EmptyAllowed && this.IsEmpty)
            {
                valid = false;
                MandatoryProvider.SetError(this, "Mandatory field");
                if (!string.IsNullOrEmpty(this.DateTime.ToString()))
                {
                    Validation.ValidateControl(Init.ValidationList, this, "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                }
            }
            if (!valid)
            {
                this.EditValue = this.Properties.NullDate;
            }
            // Cleared last, so OnValidating runs normally again once the value has settled.
            updatevalue = false;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Does nothing when an earlier handler has already cancelled or while
            // CheckDateTimeEdit is adjusting the value.
            if (!e.Cancel && !updatevalue)
            {
                // Empty text that is allowed skips parsing entirely and clears any earlier error.
                if (EmptyAllowed && string.IsNullOrEmpty(Text))
                {
                    ErrorText = null;
                }
                else
                {
                    try
                    {
                        CheckDateTimeEdit();
                        // Parsing goes through ExtractParsedValue, which throws on unreadable
                        // text; the catch shows that message and cancels, so focus stays in the
                        // editor.
                        ParseEditorValue();
                        // Puts the caret just after the first space, at the start of the time
                        // part; with no space, IndexOf returns -1 and the caret goes to 0.
                        SelectionStart = Text.IndexOf(' ') + 1;
                        ErrorText = null;
                    }
                    catch (Exception x)
                    {
                        ErrorText = x.GetBaseException().Message;
                        e.Cancel = true;
                    }
                }

                if (!e.Cancel)
                {
                    // External Validating handlers run only after this control's own checks have
                    // passed.
                    base.OnValidating(e);
                }
            }
        }

        public bool Valid
        {
            // The valid flag alone is not enough; an empty value must also be allowed.
            get { return valid && MandatorySatisfied; }
        }

        public bool MandatorySatisfied
        {
            get
            {
                return EmptyAllowed || !IsEmpty;
            }
        }
		
		private void textBoxDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            OnValidating(new CancelEventArgs(false));
		}

        /// <summary>
        /// Forwards to the popup form when one exists; without one, reads return Disable and writes
        /// are dropped.
        /// </summary>
        public AutoValidate AutoValidate
        {
            get
            {
                if (this.PopupForm != null)
                {
                    return this.PopupForm.AutoValidate;
                }
                return AutoValidate.Disable;
            }
            set
            {
                if (this.PopupForm != null)
                    this.PopupForm.AutoValidate = value;
            }
        }

        /// <summary>
        /// Set when a Tab press has been used to jump within the editor; OnKeyDown then suppresses
        /// the next key so the Tab is not also processed as typed input.
        /// </summary>
        private bool ignoreNextKeyPress;
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            bool routeToBase = false;
            // With time enabled, a Tab while the caret is before a space (still in the date part)
            // moves to the time part instead of leaving the control. For "05Mar2024 09:30" with
            // the caret at 2, the space at index 9 is found, the value is parsed and the caret
            // moves to 10.
            if (e.KeyData == Keys.Tab && AcceptsTime)
            {
                ignoreNextKeyPress = false;
                for (int i = this.SelectionStart; i < Text.Length; i++)
                    if (Text[i] == ' ')
                    {
                        routeToBase = true;
                        e.IsInputKey = true;
                        ignoreNextKeyPress = true;
                        break;
                    }
                try
                {
                    if (routeToBase)
                    {
                        CheckDateTimeEdit(); // needed to process a changed value
                        ParseEditorValue();
                        SelectionStart = Text.IndexOf(' ') + 1;
                        ErrorText = null;
                    }
                }
                catch (Exception x) { ErrorText = x.GetBaseException().Message; }
            }
            // A Tab pressed in the time part, or any other key, gets default handling, so focus
            // can leave as usual.
            if (!routeToBase) base.OnPreviewKeyDown(e);
        }

        protected override object ExtractParsedValue(DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            // A DateTime is first turned back into text, so both input kinds go through the same
            // string parsing below.
            string dateString = null;
            DateTime? dt;
            if (e.Value is DateTime)
            {
                dt = e.Value as DateTime?;
                if (dt == null || dt.Value == null)
                    return null;
                dateString = DateTimeHelper.ToString(dt.Value, AcceptsTime);
            }
            else if (e.Value is string)
            {
                dateString = e.Value as string;
            }

            string datePart = "";
            string timePart = "";
            DateTime value = new DateTime();
            value = new DateTime();
            int spaceIndex = -1;
            if (AcceptsTime)
            {
                // Splits at the first space; text with no space, or one at index 0, is treated as
                // date only, with midnight as the time.
                spaceIndex = dateString.IndexOf(" ");
                if (spaceIndex > 0)
                {
                    datePart = dateString.Substring(0, spaceIndex);
                    timePart = dateString.Substring(spaceIndex).Trim();
                }
                else
                {
                    datePart = dateString.Trim();
                    timePart = "00:00";
                }
            }
            else
                datePart = dateString.Trim();

            // check for relative date...
            if (datePart.StartsWith("+"))
            {
                int count = int.Parse(datePart.Substring(1));
                datePart = DateTimeHelper.ToString(DateTime.Now.AddDays(count), false);
            }
            else if (datePart.StartsWith("-"))
            {
                int count = int.Parse(datePart.Substring(1));
                datePart = DateTimeHelper.ToString(DateTime.Now.AddDays(-count), false);
            }
            // continue with processing of the dateString
            dateString = datePart;
            // value starts as new DateTime(), which equals MinValue, so it stays MinValue unless
            // the helpers fill it in. The time helper then receives the joined date and time text.
            DateTimeHelper.WebValidateDatePart(ref dateString, ref value, false, System.Globalization.CultureInfo.InvariantCulture, true);
            if (AcceptsTime)
            {
                dateString = datePart + ' ' + timePart;
                DateTimeHelper.WebValidateTimePart(ref dateString, ref value, true, System.Globalization.CultureInfo.InvariantCulture, true);
            }
            e.Handled = true;
            // MinValue means nothing usable was parsed. With text present, the caret moves to the
            // space (or to 0) and the exception reports the failure; with empty text, the unparsed
            // value is returned and nothing is thrown.
            if ( value == DateTime.MinValue)
            {
                if (Text.IndexOf(' ') >= 0)
                    SelectionStart = Text.IndexOf(' ');
                else
                    SelectionStart = 0;
                if (!string.IsNullOrEmpty(Text))
                {
                    e.Value = dateString;
                    throw new Exception("Invalid date.");
                }
            }
            else
                e.Value = value;
            return e.Value;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Drops the key that follows a Tab handled in OnPreviewKeyDown, then resets the flag
            // so later keys are processed normally.
            if (ignoreNextKeyPress)
            {
                e.SuppressKeyPress = true;
                ignoreNextKeyPress = false;
            }
            base.OnKeyDown(e);
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // Assigning the property to itself reruns its setter, reapplying the formats and mask
            // after the editor has finished loading.
            AcceptsTime = AcceptsTime;
        }
    }
}
