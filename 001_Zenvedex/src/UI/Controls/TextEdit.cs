namespace Zenvedex.UI.Controls
{
    using Zenvedex.Data;
    using Zenvedex.Data.Obsolete;
    using Zenvedex.Database.Logon;
    using Zenvedex.Runtime.Tools;
    using Zenvedex.UI.Controls.Tools;
    using System;
    using System.ComponentModel;

    public class TextEdit : DevExpress.XtraEditors.TextEdit, IDeltaField, IZenvedexControl
    {
        internal DeltaField deltaFieldInfo;
        private FieldDebug fielddebug;
        private bool isEmptyAllowed = true;
        private int deltaFieldId = 0;
        private bool valid = false;

        public TextEdit()
        {
            this.isEmptyAllowed = true;
            this.deltaFieldId = 0;
            this.valid = false;
        }

        public virtual bool Valid
        {
            get
            {
                return this.valid;
            }
        }

        /// <summary>
        /// Field info is loaded when the handle is created, so a FieldId set before logon takes
        /// effect if logon is established by then.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Initialise();
        }

        [Browsable(true), Description("Maps the control to an entry the DeltaField table"), DefaultValue(0), Category("IDeltaField")]
        public int FieldId
        {
            get
            {
                return this.deltaFieldId;
            }
            // Loads field info only the first time, and takes MaxLength from its size.
            set
            {
                this.deltaFieldId = value;
                if ((this.deltaFieldInfo == null) && (Logon.Established && (this.deltaFieldId != 0)))
                {
                    this.deltaFieldInfo = new DeltaField(this.deltaFieldId);
                    base.Properties.MaxLength = this.FieldSize;
                }
            }
        }

        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                return this.deltaFieldInfo.FieldSize;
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

        /// <summary>
        /// Whitespace-only text counts as empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                return (base.Text.Trim().Length == 0);
            }
        }

        [DefaultValue(true), Description("Can the control be empty?"), Category("Behavior")]
        public bool EmptyAllowed
        {
            get
            {
                return this.isEmptyAllowed;
            }
            set
            {
                if (this.deltaFieldInfo != null)
                {
                    this.isEmptyAllowed = value && !this.deltaFieldInfo.Mandatory;
                }
                else
                {
                    this.isEmptyAllowed = value;
                }
            }
        }

        public bool UserMandatory
        {
            get
            {
                return this.deltaFieldInfo != null && this.deltaFieldInfo.Mandatory;
            }
        }


        public void Initialise()
        {
            this.RefreshFieldInfo();
        }

        /// <summary>
        /// Runs base first; the mandatory check happens only if base did not cancel. It updates the
        /// error provider, the validation list and valid. It never cancels by itself, so an empty
        /// mandatory field does not hold focus.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel)
            {
                if (!this.EmptyAllowed && this.IsEmpty)
                {
                    MandatoryProvider.SetError(this, "Mandatory field");
                    Validation.ValidateControl(Init.ValidationList, this,
                             "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                    this.valid = false;
                }
                else
                {
                    MandatoryProvider.SetError(this, string.Empty);
                    Validation.ValidateControl(Init.ValidationList, this,
                                               string.Empty, ValidationType.Mandatory, null);
                    this.valid = true;
                }
            }
        }

        /// <summary>
        /// The debug tip appears only when the switch is enabled and is closed on mouse leave.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (DebugControl.DebugFieldsSwitch.Enabled)
            {
                this.fielddebug = FieldDebug.ShowFieldTip(this);
            }
            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (this.fielddebug != null)
            {
                this.fielddebug.Close();
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Unlike the FieldId setter, this reloads the field info on every call. EmptyAllowed can
        /// only become stricter here, never true again. A disabled field is disabled, and its notes
        /// and validation are skipped. A mandatory field is validated at once, so an empty one is
        /// flagged when loaded.
        /// </summary>
        public virtual void RefreshFieldInfo()
        {
            if (Logon.Established && this.FieldId != 0)
            {
                this.deltaFieldInfo = new DeltaField(this.FieldId);
                this.deltaFieldId = this.FieldId;
                base.Properties.MaxLength = this.FieldSize;
                this.isEmptyAllowed = this.isEmptyAllowed && !this.deltaFieldInfo.Mandatory;
                if (this.deltaFieldInfo.Disabled)
                {
                    base.Enabled = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.deltaFieldInfo.Notes))
                    {
                        NoteProvider.SetError(this, this.deltaFieldInfo.Notes);
                    }
                    if ((this.deltaFieldInfo != null) && this.deltaFieldInfo.Mandatory)
                    {
                        this.OnValidating(new CancelEventArgs(false));
                    }
                }
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Only acts once field info is loaded. Non-empty text runs full validation. Empty text
        /// sets valid from EmptyAllowed without touching the error provider or the validation list.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                if (this.deltaFieldInfo != null)
                {
                    if (((value != null) && (value.ToString() != "")) && !string.IsNullOrEmpty(value.ToString()))
                    {
                        this.OnValidating(new CancelEventArgs(false));
                    }
                    else if (!this.EmptyAllowed)
                    {
                        this.valid = false;
                    }
                    else
                    {
                        this.valid = true;
                    }
                }
            }
        }

        public virtual int MaxLength
        {
            get { return this.Properties.MaxLength; }
            set { this.Properties.MaxLength = value; }
        }

        public void AppendText(string text)
        {
            this.GetInnerTextBox(this).AppendText(text);
        }

        /// <summary>
        /// Returns the first child TextBox, or null. AppendText requires one to exist.
        /// </summary>
        private System.Windows.Forms.TextBox GetInnerTextBox(DevExpress.XtraEditors.TextEdit editor)
        {
            if (editor != null)
            {
                foreach (System.Windows.Forms.Control child in editor.Controls)
                {
                    System.Windows.Forms.TextBox innerTextBox = child as System.Windows.Forms.TextBox;
                    if (innerTextBox != null)
                    {
                        return innerTextBox;
                    }
                }
            }
            return null;
        }
   }
}
