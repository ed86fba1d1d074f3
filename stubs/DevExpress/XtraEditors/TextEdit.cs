// Stand-in for DevExpress (DevExpress.XtraEditors), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A one-line text editor. The typing is done by an inner System.Windows.Forms.TextBox (the
    /// "mask box"); its text becomes EditValue as the user types, and its key, mouse and focus
    /// events are passed on to the editor.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private readonly MaskBox maskBox;
        private bool writingMaskBox;
        private bool typing;

        public TextEdit()
        {
            maskBox = new MaskBox(this);
            maskBox.Dock = DockStyle.Fill;
            maskBox.TextChanged += OnMaskBoxTextChanged;
            maskBox.GotFocus += OnMaskBoxGotFocus;
            maskBox.LostFocus += OnMaskBoxLostFocus;
            Controls.Add(maskBox);
            ApplyProperties();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTextEdit Properties
        {
            get { return base.Properties as RepositoryItemTextEdit; }
        }

        public override string EditorTypeName
        {
            get { return "TextEdit"; }
        }

        /// <summary>The entered text (the inner text box's text while it is in use).</summary>
        public override string Text
        {
            get { return IsMaskBoxInUse ? maskBox.Text : base.Text; }
            set
            {
                base.Text = value;
                if (typing && IsMaskBoxInUse)
                {
                    // Code rewrote the text while the user typed: the text box shows it, caret kept.
                    int caret = maskBox.SelectionStart;
                    WriteMaskBox(base.Text);
                    maskBox.SelectionStart = Math.Min(caret, maskBox.TextLength);
                }
            }
        }

        [Browsable(false)]
        public int SelectionStart
        {
            get { return maskBox.SelectionStart; }
            set { maskBox.SelectionStart = value < 0 ? 0 : value; }
        }

        [Browsable(false)]
        public int SelectionLength
        {
            get { return maskBox.SelectionLength; }
            set { maskBox.SelectionLength = value < 0 ? 0 : value; }
        }

        [Browsable(false)]
        public string SelectedText
        {
            get { return maskBox.SelectedText; }
        }

        public void SelectAll()
        {
            maskBox.SelectAll();
        }

        /// <summary>Selects a part of the text.</summary>
        public void Select(int start, int length)
        {
            int textLength = maskBox.TextLength;
            start = Math.Max(0, Math.Min(start, textLength));
            maskBox.Select(start, Math.Max(0, Math.Min(length, textLength - start)));
        }

        protected override Control InnerControl
        {
            get { return IsMaskBoxInUse ? maskBox : null; }
        }

        /// <summary>Whether the inner text box is still a child (subclasses may replace it).</summary>
        internal bool IsMaskBoxInUse
        {
            get { return maskBox != null && maskBox.Parent == this; }
        }

        /// <summary>True while a value typed by the user is being applied.</summary>
        internal bool IsTyping
        {
            get { return typing; }
        }

        internal System.Windows.Forms.TextBox MaskBoxControl
        {
            get { return maskBox; }
        }

        /// <summary>Whether the user may type (not read-only; button editors may block typing).</summary>
        internal virtual bool AllowTyping
        {
            get
            {
                return !base.Properties.ReadOnly;
            }
        }

        /// <summary>Called when the inner text box gets the focus.</summary>
        protected virtual void OnMaskBox_GotFocus(object sender, EventArgs e)
        {
        }

        /// <summary>Writes the display text of the value into the inner text box (not while the user types).</summary>
        protected virtual void UpdateMaskBoxDisplayText()
        {
            if (maskBox == null || typing)
            {
                return;
            }
            WriteMaskBox(base.Text);
        }

        protected override void UpdateDisplayText()
        {
            base.UpdateDisplayText();
            UpdateMaskBoxDisplayText();
        }

        internal override void ShowDisplayText(string text)
        {
            // The text box first, so that TextChanged handlers read the new text through Text.
            if (maskBox != null && !typing)
            {
                WriteMaskBox(text);
            }
            base.ShowDisplayText(text);
        }

        /// <summary>The editor passes its focus on to the text box.</summary>
        internal override Control FocusTarget
        {
            get { return IsMaskBoxInUse ? maskBox : null; }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (IsMaskBoxInUse && maskBox.Focused)
            {
                return;
            }
            base.OnLostFocus(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyProperties();
        }

        internal override object GetEnteredValue()
        {
            return Text;
        }

        internal override void OnEditValueChangeCancelled()
        {
            bool wasTyping = typing;
            typing = false;
            try
            {
                base.OnEditValueChangeCancelled();
                WriteMaskBox(base.Text);
            }
            finally
            {
                typing = wasTyping;
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (maskBox == null)
            {
                // Still constructing.
                return;
            }
            RepositoryItemTextEdit item = base.Properties as RepositoryItemTextEdit;
            if (item == null)
            {
                return;
            }
            maskBox.MaxLength = item.MaxLength > 0 ? item.MaxLength : 32767;
            maskBox.PasswordChar = item.PasswordChar;
            maskBox.ReadOnly = !AllowTyping;
            switch (item.BorderStyle)
            {
                case BorderStyles.NoBorder:
                    maskBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    break;
                case BorderStyles.Style3D:
                    maskBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                    break;
                default:
                    maskBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    break;
            }
            AppearanceObject appearance = item.Appearance;
            maskBox.BackColor = appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty ? appearance.BackColor : BackColor;
            maskBox.ForeColor = ForeColor;
            maskBox.Font = Font;
            switch (appearance.TextOptions.HAlignment)
            {
                case HorzAlignment.Center:
                    maskBox.TextAlign = HorizontalAlignment.Center;
                    break;
                case HorzAlignment.Far:
                    maskBox.TextAlign = HorizontalAlignment.Right;
                    break;
                default:
                    maskBox.TextAlign = HorizontalAlignment.Left;
                    break;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            ApplyProperties();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            ApplyProperties();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ApplyProperties();
        }

        /// <summary>Turns the text being typed into a value; throws while it is not (yet) a valid value.</summary>
        internal virtual object ParseTypedText(string text)
        {
            return ExtractParsedValue(new ConvertEditValueEventArgs(text));
        }

        /// <summary>Hook for editors that react to a click into the text box (e.g. to open a popup).</summary>
        internal virtual void OnMaskBoxMouseDown(MouseEventArgs e)
        {
        }

        /// <summary>Hook for editors that handle keys of the text box first (e.g. popup navigation).</summary>
        internal virtual bool ProcessMaskBoxKey(KeyEventArgs e)
        {
            return false;
        }

        private void WriteMaskBox(string text)
        {
            if (maskBox.Text == text)
            {
                return;
            }
            writingMaskBox = true;
            try
            {
                maskBox.Text = text;
            }
            finally
            {
                writingMaskBox = false;
            }
        }

        private void OnMaskBoxTextChanged(object sender, EventArgs e)
        {
            if (writingMaskBox)
            {
                return;
            }
            IsModified = true;
            object value;
            try
            {
                value = ParseTypedText(maskBox.Text);
            }
            catch (Exception)
            {
                // Not (yet) a valid value: it is parsed again on validation.
                return;
            }
            typing = true;
            try
            {
                EditValue = value;
            }
            finally
            {
                typing = false;
            }
            if (base.Text != maskBox.Text && CompareEditValue(fEditValue, value, false))
            {
                // The value is unchanged but the text differs (e.g. formatting): keep the typed text
                // as the shown text (not as the value: base.Text would set EditValue).
                SetShownText(maskBox.Text);
            }
        }

        private void OnMaskBoxGotFocus(object sender, EventArgs e)
        {
            OnMaskBox_GotFocus(sender, e);
            OnGotFocus(e);
        }

        private void OnMaskBoxLostFocus(object sender, EventArgs e)
        {
            OnLostFocus(e);
        }

        /// <summary>The inner text box; passes its input events on to the editor.</summary>
        private sealed class MaskBox : System.Windows.Forms.TextBox
        {
            private readonly TextEdit owner;

            public MaskBox(TextEdit owner)
            {
                this.owner = owner;
            }

            protected override bool IsInputKey(Keys keyData)
            {
                return owner.IsInputKey(keyData) || base.IsInputKey(keyData);
            }

            protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
            {
                owner.OnPreviewKeyDown(e);
                base.OnPreviewKeyDown(e);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (owner.ProcessMaskBoxKey(e))
                {
                    e.Handled = true;
                    return;
                }
                owner.OnKeyDown(e);
                if (!e.Handled)
                {
                    base.OnKeyDown(e);
                }
            }

            protected override void OnKeyUp(KeyEventArgs e)
            {
                owner.OnKeyUp(e);
                if (!e.Handled)
                {
                    base.OnKeyUp(e);
                }
            }

            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                owner.OnKeyPress(e);
                if (!e.Handled && e.KeyChar == '\t' && !Multiline)
                {
                    e.Handled = true;
                }
                if (!e.Handled && !char.IsControl(e.KeyChar) && !ReadOnly)
                {
                    string candidate = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
                    RepositoryItemTextEdit item = owner.Properties;
                    if (item != null && !item.Mask.AcceptsTypedText(candidate))
                    {
                        e.Handled = true;
                    }
                }
                if (!e.Handled)
                {
                    base.OnKeyPress(e);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                owner.OnMaskBoxMouseDown(e);
                owner.OnMouseDown(Translate(e));
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                owner.OnMouseUp(Translate(e));
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                owner.OnClick(e);
            }

            protected override void OnDoubleClick(EventArgs e)
            {
                base.OnDoubleClick(e);
                owner.OnDoubleClick(e);
            }

            protected override void OnMouseHover(EventArgs e)
            {
                base.OnMouseHover(e);
                owner.OnMouseHover(e);
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                owner.OnMouseEnter(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                owner.OnMouseLeave(e);
            }

            private MouseEventArgs Translate(MouseEventArgs e)
            {
                return new MouseEventArgs(e.Button, e.Clicks, e.X + Left, e.Y + Top, e.Delta);
            }
        }
    }
}
