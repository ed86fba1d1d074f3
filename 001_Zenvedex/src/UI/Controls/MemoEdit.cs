/*
 * Wraps a DevExpress memo editor so that it takes its rules from a DeltaField record chosen by
 * FieldId. RefreshFieldInfo runs when the window handle is created, but only once a logon is
 * established and FieldId is nonzero. It loads the record and applies the record's maximum length,
 * mandatory flag, disabled state and notes. OnValidating keeps the valid flag and the error
 * providers in step with whether the text may be empty, and the Text setter calls it again on each
 * non-empty assignment. The C1Editor methods let the control act as an embedded cell editor in a
 * C1FlexGrid, and a debug switch draws a red outline over it.
 */
namespace Zenvedex.UI.Controls
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using Zenvedex.Data;
    using Zenvedex.Data.Obsolete;
    using Zenvedex.Database.Logon;
    using Zenvedex.Runtime.Tools;
    using Zenvedex.UI.Controls.Tools;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;

    public class MemoEdit : DevExpress.XtraEditors.MemoEdit, IDeltaField, IZenvedexControl, IC1EmbeddedEditor
    {
        /// <summary>
        /// Stays null until a logon is established and a nonzero FieldId is seen, so most members
        /// check for null before they read it.
        /// </summary>
        internal DeltaField deltaFieldInfo;
        private FieldDebug fielddebug;
        private bool isEmptyAllowed;
        private int deltaFieldId = 0;
        /// <summary>
        /// Starts false and changes only in OnValidating or in the Text setter.
        /// </summary>
        private bool valid;
        private bool insertNewLine;

        public MemoEdit()
        {
            isEmptyAllowed = true;
            this.Paint += new PaintEventHandler(ZenvedexEditBox_Paint);
            valid = false;
        }

        public virtual bool Valid
        {
            get
            {
                return valid;
            }
        }

        /// <summary>
        /// Runs once the handle exists, so a FieldId set in the designer before then is already in
        /// place when the record is loaded.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Initialise();
        }

        [DefaultValue(0), Category("IDeltaField"), Browsable(true), Description("Maps the control to an entry the DeltaField table")]
        public int FieldId
        {
            set
            {
                deltaFieldId = value;
                // A record is loaded only if none is loaded yet, so a later FieldId change keeps
                // the old record until RefreshFieldInfo runs.
                if (deltaFieldInfo == null)
                    if (Logon.Established && deltaFieldId != 0)
                    {
                        deltaFieldInfo = new DeltaField(deltaFieldId);
                        Properties.MaxLength = FieldSize;
                    }
            }
            get
            {
                return deltaFieldId;
            }
        }

        [Browsable(false)]
        public int FieldSize
        {
            get
            {
                // Reads straight from the record, so it needs FieldId and a logon to have loaded
                // one first.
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
                // Text made only of whitespace counts as empty, for example a value of two spaces
                // and a line break.
                return Text.Trim().Length == 0;
            }
        }

        [Category("Behavior"), Description("Can the control be empty?"), DefaultValue(true)]
        public bool EmptyAllowed
        {
            get
            {
                return isEmptyAllowed;
            }
            set
            {
                // A mandatory record overrides the value, so setting true on a mandatory field
                // stores false.
                if (deltaFieldInfo != null)
                    isEmptyAllowed = value && !deltaFieldInfo.Mandatory;
                else
                    isEmptyAllowed = value;
            }
        }

        public bool UserMandatory
        {
            get { return deltaFieldInfo != null && deltaFieldInfo.Mandatory; }
        }

        public void Initialise()
        {
            RefreshFieldInfo();
        }

        public virtual string C1EditorFormat(object value, string mask)
        {
            return value.ToString();
        }

        public virtual UITypeEditorEditStyle C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.None;
        }

        public virtual object C1EditorGetValue()
        {
            return Text;
        }

        public virtual void C1EditorInitialize(object value, IDictionary editorAttributes)
        {
            Text = value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Only Tab ends the grid edit; every other key, Enter included, stays with the memo.
        /// </summary>
        public virtual bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Height is not set, so the editor keeps its own height over the cell.
        /// </summary>
        public virtual void C1EditorUpdateBounds(Rectangle rc)
        {
            Top = rc.Top;
            Left = rc.Left;
            Width = rc.Width;
        }

        public virtual bool C1EditorValueIsValid()
        {
            return true;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // Skipped when base validation has already cancelled. On an error the route from
            // Init.FindRoute goes to the validation list, and a cleared error passes a null route.
            if (e.Cancel == false)
            {
                if (!EmptyAllowed && IsEmpty)
                {
                    MandatoryProvider.SetError(this, "Mandatory field");
                    Validation.ValidateControl(Init.ValidationList, this, "Mandatory field", ValidationType.Mandatory,Init.FindRoute(this));
                    valid = false;
                }
                else
                {
                    MandatoryProvider.SetError(this, string.Empty);
                    Validation.ValidateControl(Init.ValidationList,this, string.Empty, ValidationType.Mandatory, (ArrayList)null);
                    valid = true;
                }
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (DebugControl.DebugFieldsSwitch.Enabled)
                fielddebug = FieldDebug.ShowFieldTip(this);
            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (fielddebug != null)
                fielddebug.Close();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Draws a red diagonal and border only while the debug switch is on; OnPaintBackground
        /// draws the same marks.
        /// </summary>
        private void ZenvedexEditBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (!DebugControl.DebugFieldsSwitch.Enabled)
                return;
            Rectangle rect = this.ClientRectangle;
            e.Graphics.DrawLine(Pens.Red, rect.Left, rect.Top, rect.Right, rect.Bottom);
            e.Graphics.DrawRectangle(Pens.Red, rect);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (!DebugControl.DebugFieldsSwitch.Enabled)
                return;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            pevent.Graphics.DrawLine(Pens.Red, 0, 0, this.Width, this.Height);
            pevent.Graphics.DrawRectangle(Pens.Red, rect);
        }

        /// <summary>
        /// Reloads the record on every call. isEmptyAllowed is combined with AND, so once a
        /// mandatory record makes it false, later refreshes cannot turn it back to true.
        /// </summary>
        public virtual void RefreshFieldInfo()
        {
            if (Logon.Established && FieldId != 0)
            {
                deltaFieldInfo = new DeltaField(FieldId);
                deltaFieldId = FieldId;
                Properties.MaxLength = FieldSize;
                isEmptyAllowed = isEmptyAllowed && !deltaFieldInfo.Mandatory;

                // A disabled field returns here, so its notes and its first validation are
                // skipped.
                if (deltaFieldInfo.Disabled)
                {
                    Enabled = false;
                    return;
                }

                if (!string.IsNullOrEmpty(deltaFieldInfo.Notes))
                {
                    NoteProvider.SetError(this, deltaFieldInfo.Notes);
                }

                // A mandatory field is validated at once, so an empty one shows its error as soon
                // as it loads.
                if (deltaFieldInfo != null && deltaFieldInfo.Mandatory)
                {
                    OnValidating(new CancelEventArgs(false));
                }
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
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
                // Without a loaded record nothing else happens. Non-empty text runs full
                // validation. Null or empty text sets valid from EmptyAllowed alone and leaves the
                // error providers as they were.
                if (deltaFieldInfo != null)
                {
                    if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    {
                        this.OnValidating(new CancelEventArgs(false));
                    }
                    else 
                    {
                         if(!EmptyAllowed)
                             this.valid = false;
                        else
                            this.valid = true;
                    }
                }
            }
        }
    }
}
