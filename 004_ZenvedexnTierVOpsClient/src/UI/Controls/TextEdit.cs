/*
 * A DevExpress text editor bound to a DeltaField by a numeric id. Once a logon is established, it
 * takes its maximum length, mandatory and disabled state and notes from that field's metadata.
 * Metadata loads either when FieldId is set or when the handle is created, through Initialise and
 * RefreshFieldInfo. OnValidating enforces the mandatory rule: it sets or clears the
 * MandatoryProvider error, records the result in the shared Init.ValidationList and updates Valid.
 * Assigning Text reruns that check. When the debug switch is on, hovering shows a field tip that
 * closes when the mouse leaves.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Data.Obsolete;
using FieldDebug = Zenvedex.UI.Controls.FieldDebug;
using MandatoryProvider = Zenvedex.UI.Controls.Tools.MandatoryProvider;
using NoteProvider = Zenvedex.UI.Controls.Tools.NoteProvider;
using Init = Zenvedex.UI.Controls.Tools.Init;
using Validation = Zenvedex.Runtime.Tools.Validation;
using ValidationType = Zenvedex.Runtime.Tools.ValidationType;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    public class TextEdit : DevExpress.XtraEditors.TextEdit, IDeltaField, IZenvedexControl
    {
        /// <summary>
        /// Stays null until a logon is established and a non-zero id is set. FieldSize reads it
        /// directly, so FieldSize is only read after the metadata has loaded.
        /// </summary>
        internal DeltaField deltaFieldInfo;
        private FieldDebug fielddebug;
        private bool isEmptyAllowed;
        private int deltaFieldId;
        private bool valid;

        public TextEdit()
        {
            this.isEmptyAllowed = true;
            this.deltaFieldId = 0;
            // Valid starts false. It becomes true only after a validation pass or a Text
            // assignment on a loaded field.
            this.valid = false;
        }
        /// <summary>
        /// Specifies whether the control is valid
        /// </summary>
        public virtual bool Valid
        {
            get { return this.valid; }
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            // Loading here means a FieldId set before logon still gets its metadata when the
            // handle is created, provided the logon exists by then.
            Initialise();
        }

        [Description("Maps the control to an entry the DeltaField table")]
        [Category("IDeltaField")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int FieldId
        {
            get
            {
                return deltaFieldId;
            }
            set
            {
                deltaFieldId = value;
                // Loads only the first time. Once deltaFieldInfo exists, changing the id stores
                // the new number but keeps the old metadata until RefreshFieldInfo runs.
                if (deltaFieldInfo == null && Logon.Established && deltaFieldId != 0)
                {
                    deltaFieldInfo = new DeltaField(deltaFieldId);
                    this.Properties.MaxLength = FieldSize;
                }
            }
        }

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
            get { return 0; }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Whitespace-only text counts as empty; for example, "   " trims to length 0.
                return this.Text.Trim().Length == 0;
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Can the control be empty?")]
        public bool EmptyAllowed
        {
            get
            {
                return isEmptyAllowed;
            }
            set
            {
                if (deltaFieldInfo != null)
                {
                    // The == binds tighter than &, so a mandatory field forces false whatever is
                    // passed: value & (true == false) is false.
                    this.isEmptyAllowed = value & deltaFieldInfo.Mandatory == false;
                }
                else this.isEmptyAllowed = value;
            }
        }

        public bool UserMandatory
        {
            // Reports the combined system-or-user Mandatory, not the user flag alone. It is false
            // before metadata loads.
            get { return deltaFieldInfo != null && deltaFieldInfo.Mandatory; }
        }

        public void Initialise()
        {
            RefreshFieldInfo();
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Base handlers may cancel. The mandatory check runs only when nothing has cancelled.
            base.OnValidating(e);

            if (!e.Cancel)
            {
                if (this.EmptyAllowed == false && IsEmpty)
                {
                    MandatoryProvider.SetError(this, "Mandatory field");
                    // The failing entry carries the route found by Init.FindRoute, while the
                    // clearing call below passes null for it.
                    Validation.ValidateControl(Init.ValidationList, this, "Mandatory field", ValidationType.Mandatory, Init.FindRoute(this));
                    valid = false;
                }
                else
                {
                    MandatoryProvider.SetError(this, string.Empty);
                    Validation.ValidateControl(Init.ValidationList, this, string.Empty, ValidationType.Mandatory, null);
                    valid = true;
                }
            }
        }

        protected override void OnMouseHover(System.EventArgs e)
        {
            if (DebugControl.DebugFieldsSwitch.Enabled)
            {
                // The tip is kept so OnMouseLeave can close it.
                fielddebug = FieldDebug.ShowFieldTip(this);
            }

            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (fielddebug != null)
            {
                fielddebug.Close();
            }

            base.OnMouseLeave(e);
        }

        public virtual void RefreshFieldInfo()
        {
            // Both conditions must hold. Otherwise the control keeps whatever metadata and state
            // it already had.
            if ((Logon.Established) && (this.FieldId != 0))
            {
                deltaFieldInfo = new DeltaField(this.FieldId);
                deltaFieldId = this.FieldId;
                this.Properties.MaxLength = FieldSize;
                // This can only turn EmptyAllowed off. A non-mandatory field keeps the current
                // setting, for example true & (false == false) stays true.
                isEmptyAllowed = isEmptyAllowed & deltaFieldInfo.Mandatory == false;

                // A disabled field returns early, so it gets no note and no mandatory validation
                // pass.
                if (deltaFieldInfo.Disabled)
                {
                    this.Enabled = false;
                    return;
                }
                if (string.IsNullOrEmpty(deltaFieldInfo.Notes) == false)
                {
                    NoteProvider.SetError(this, deltaFieldInfo.Notes);
                }
                // if field will fail mandatory validation then flag by calling validation
                if (deltaFieldInfo != null && deltaFieldInfo.Mandatory)
                {
                    // The new CancelEventArgs starts uncancelled, so the mandatory check inside
                    // runs unless a base handler cancels it.
                    this.OnValidating(new System.ComponentModel.CancelEventArgs(false));
                }
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                if (deltaFieldInfo != null)
                {
                    // Non-empty text runs the full validation, which also updates the error
                    // providers. Whitespace-only text goes this way too, and IsEmpty then treats
                    // it as empty. Null or empty text only sets Valid from EmptyAllowed and leaves
                    // any displayed error unchanged.
                    if ((value != null) && !string.IsNullOrEmpty(value))
                    {
                        this.OnValidating(new CancelEventArgs(false));
                    }
                    else if (this.EmptyAllowed == false)
                    {
                        valid = false;
                    }
                    else
                    {
                        valid = true;
                    }
                }
            }
        }

        public virtual int MaxLength
        {
            get
            {
                return this.Properties.MaxLength;
            }
            set
            {
                this.Properties.MaxLength = value;
            }
        }

        public void AppendText(string text)
        {
            // Appends through the inner WinForms TextBox found among the editor's child controls.
            GetInnerTextBox(this).AppendText(text);
        }

        /// <summary>
        /// Returns the first child control that is a TextBox. It returns null for a null editor or
        /// when no child is a TextBox.
        /// </summary>
        private System.Windows.Forms.TextBox GetInnerTextBox(DevExpress.XtraEditors.TextEdit editor)
        {
            if (editor != null)
            {
                foreach (System.Windows.Forms.Control control in editor.Controls)
                {
                    if (control is System.Windows.Forms.TextBox)
                    {
                        return (System.Windows.Forms.TextBox) control;
                    }
                }
            }
            return null;
        }
    }
}
