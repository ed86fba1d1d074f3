// Stand-in for DevExpress (DevExpress.XtraEditors), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Base of all editors: holds an edit value, raises EditValueChanging (cancellable) and
    /// EditValueChanged, and keeps its settings in a RepositoryItem ("Properties") created from the
    /// registration of the editor's EditorTypeName.
    /// </summary>
    public abstract class BaseEdit : Control
    {
        /// <summary>The value; subclasses write it directly to change the value without notifications.</summary>
        protected object fEditValue;

        private static readonly object editValueChanging = new object();

        private RepositoryItem properties;
        private BaseEditViewInfo viewInfo;
        private bool viewInfoUnavailable;
        private bool loaded;
        private string errorText;
        private System.Windows.Forms.ErrorProvider errorIcon;

        protected BaseEdit()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            base.BackColor = SystemColors.Window;
        }

        /// <summary>Raised before the value changes; set Cancel to keep the old value.</summary>
        public event ChangingEventHandler EditValueChanging
        {
            add { Events.AddHandler(editValueChanging, value); }
            remove { Events.RemoveHandler(editValueChanging, value); }
        }

        /// <summary>The settings of this editor.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties
        {
            get
            {
                if (properties == null)
                {
                    EditorClassInfo info = EditorRegistrationInfo.Default.Find(EditorTypeName, GetType());
                    properties = info != null && info.RepositoryType != null ? info.CreateRepositoryItem() : new RepositoryItem();
                    properties.Owner = this;
                    ApplyProperties();
                }
                return properties;
            }
        }

        /// <summary>Name of this editor in EditorRegistrationInfo.Default.</summary>
        [Browsable(false)]
        public virtual string EditorTypeName
        {
            get { return "BaseEdit"; }
        }

        [Bindable(true)]
        [DefaultValue(null)]
        public virtual object EditValue
        {
            get { return fEditValue; }
            set { ChangeEditValue(value); }
        }

        /// <summary>Shown text; setting it sets EditValue.</summary>
        [Bindable(true)]
        public override string Text
        {
            get { return base.Text; }
            set { EditValue = value; }
        }

        /// <summary>Whether the user changed the value (set when the user types; code may reset it).</summary>
        [Browsable(false)]
        public bool IsModified { get; set; }

        /// <summary>Error shown next to the editor; null or empty hides it.</summary>
        [Browsable(false)]
        public string ErrorText
        {
            set
            {
                errorText = value;
                if (errorIcon == null && !string.IsNullOrEmpty(value))
                {
                    errorIcon = new System.Windows.Forms.ErrorProvider();
                    errorIcon.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                }
                if (errorIcon != null)
                {
                    errorIcon.SetError(this, value ?? string.Empty);
                }
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 20); }
        }

        /// <summary>The control that does the editing (null when the editor edits by itself).</summary>
        protected virtual Control InnerControl
        {
            get { return null; }
        }

        /// <summary>The view info of this editor's registration (null if it cannot be created).</summary>
        internal BaseEditViewInfo ViewInfo
        {
            get
            {
                if (viewInfo == null && !viewInfoUnavailable)
                {
                    try
                    {
                        EditorClassInfo info = EditorRegistrationInfo.Default.Find(EditorTypeName, GetType());
                        viewInfo = info != null ? info.CreateViewInfo(Properties) : null;
                    }
                    catch (Exception)
                    {
                        viewInfo = null;
                    }
                    if (viewInfo == null)
                    {
                        viewInfoUnavailable = true;
                    }
                    else
                    {
                        viewInfo.OwnerEdit = this;
                        viewInfo.UpdateEditValue();
                    }
                }
                return viewInfo;
            }
        }

        public void BeginUpdate()
        {
            Properties.BeginUpdate();
        }

        public void EndUpdate()
        {
            Properties.EndUpdate();
        }

        /// <summary>Converts what the user entered into EditValue (via ExtractParsedValue).</summary>
        protected internal void ParseEditorValue()
        {
            object entered = GetEnteredValue();
            object parsed = ExtractParsedValue(new ConvertEditValueEventArgs(entered));
            if (!ReferenceEquals(parsed, fEditValue))
            {
                EditValue = parsed;
            }
            OnEditorValueParsed();
        }

        /// <summary>Whether two values are the same (no change is raised then).</summary>
        protected virtual bool CompareEditValue(object val1, object val2, bool parse)
        {
            return Equals(val1, val2);
        }

        /// <summary>Called when the entered value cannot be parsed; true accepts it, false keeps the focus.</summary>
        protected virtual bool OnInvalidValue(Exception sourceException)
        {
            ErrorText = sourceException.GetBaseException().Message;
            return false;
        }

        /// <summary>Shows the text of the current value.</summary>
        protected virtual void UpdateDisplayText()
        {
            ShowDisplayText(Properties.GetDisplayText(EditValue) ?? string.Empty);
        }

        /// <summary>Shows the display text of the value; editors with an inner control show it there too.</summary>
        internal virtual void ShowDisplayText(string text)
        {
            SetShownText(text);
        }

        /// <summary>Sets the shown text (Control.Text) without changing the value.</summary>
        internal void SetShownText(string text)
        {
            if (base.Text != text)
            {
                base.Text = text;
            }
        }

        /// <summary>Passes the current value to the view info.</summary>
        protected virtual void UpdateViewInfoEditValue()
        {
            BaseEditViewInfo info = ViewInfo;
            if (info != null)
            {
                info.UpdateEditValue();
            }
        }

        /// <summary>Turns an entered value into the edit value; by default returns it unchanged.</summary>
        protected virtual object ExtractParsedValue(ConvertEditValueEventArgs e)
        {
            return e.Value;
        }

        /// <summary>Called once when the editor has been created.</summary>
        protected virtual void OnLoaded()
        {
            Properties.NotifyLoaded();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!loaded)
            {
                loaded = true;
                OnLoaded();
            }
        }

        /// <summary>
        /// A child that takes the focus whenever the editor gets it (GotFocus/LostFocus of the
        /// editor are then raised for that child's focus).
        /// </summary>
        internal virtual Control FocusTarget
        {
            get { return null; }
        }

        protected override void Select(bool directed, bool forward)
        {
            Control target = FocusTarget;
            if (target != null && target.CanSelect)
            {
                // Selecting (also by Tab) the editor selects its focus target directly.
                target.Select();
                return;
            }
            base.Select(directed, forward);
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_SETFOCUS = 0x0007;
            const int WM_KILLFOCUS = 0x0008;
            Control target = FocusTarget;
            if (m.Msg == WM_KILLFOCUS && target != null)
            {
                // The editor's own (passing) focus raises no GotFocus/LostFocus; the target's does.
                return;
            }
            if (m.Msg == WM_SETFOCUS && target != null && target.CanFocus)
            {
                // Moved once the current focus change is complete, so Enter is raised only once.
                BeginInvoke(new MethodInvoker(delegate
                {
                    Control current = FocusTarget;
                    if (current != null && !current.Focused && current.CanFocus)
                    {
                        current.Focus();
                    }
                }));
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!e.Cancel && IsModified)
            {
                try
                {
                    ParseEditorValue();
                }
                catch (Exception ex)
                {
                    if (!OnInvalidValue(ex))
                    {
                        e.Cancel = true;
                    }
                }
            }
            base.OnValidating(e);
        }

        /// <summary>Hovering over a value whose text does not fit shows the view info's tool tip.</summary>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            TextEditViewInfo textInfo = ViewInfo as TextEditViewInfo;
            if (textInfo == null)
            {
                return;
            }
            DevExpress.Utils.ToolTipControlInfo tip = textInfo.GetToolTipInfo(PointToClient(Cursor.Position));
            if (tip != null && !string.IsNullOrEmpty(tip.Text) && TextRenderer.MeasureText(tip.Text, Font).Width > ClientSize.Width - 4)
            {
                DevExpress.Utils.ToolTipController.Default.ShowHint(this, tip.Text);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            DevExpress.Utils.ToolTipController.Default.HideHint();
            base.OnMouseLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && errorIcon != null)
            {
                errorIcon.Dispose();
                errorIcon = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>The value the user entered (the text for text editors).</summary>
        internal virtual object GetEnteredValue()
        {
            return fEditValue;
        }

        /// <summary>Called after ParseEditorValue() has applied the entered value (editors may show it formatted).</summary>
        internal virtual void OnEditorValueParsed()
        {
        }

        /// <summary>Sets the value with notifications; false if unchanged or cancelled.</summary>
        internal bool ChangeEditValue(object value)
        {
            if (CompareEditValue(fEditValue, value, false))
            {
                return false;
            }
            ChangingEventArgs e = new ChangingEventArgs(fEditValue, value);
            OnEditValueChanging(e);
            if (e.Cancel)
            {
                OnEditValueChangeCancelled();
                return false;
            }
            fEditValue = e.NewValue;
            OnEditValueChanged();
            return true;
        }

        internal virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            ChangingEventHandler handler = (ChangingEventHandler)Events[editValueChanging];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void OnEditValueChangeCancelled()
        {
            UpdateDisplayText();
        }

        internal virtual void OnEditValueChanged()
        {
            UpdateDisplayText();
            UpdateViewInfoEditValue();
            Properties.NotifyEditValueChanged(EventArgs.Empty);
        }

        /// <summary>Shows the settings of Properties (colours, font, read-only, ...).</summary>
        internal virtual void ApplyProperties()
        {
            if (properties == null)
            {
                return;
            }
            DevExpress.Utils.AppearanceObject appearance = properties.Appearance;
            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty)
            {
                BackColor = appearance.BackColor;
            }
            if (appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty)
            {
                ForeColor = appearance.ForeColor;
            }
            if (appearance.Options.UseFont && appearance.Font != null)
            {
                Font = appearance.Font;
            }
        }
    }
}
