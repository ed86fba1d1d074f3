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
    /// A check box editor: EditValue is true/false (null is indeterminate); Checked changes raise
    /// CheckedChanged. The caption (Text) is Properties.Caption. Drawn by an inner CheckBox.
    /// </summary>
    public class CheckEdit : BaseEdit
    {
        private readonly InnerCheckBox checkBox;
        private bool pendingChecked;

        public CheckEdit()
        {
            fEditValue = false;
            // The check glyph and caption are drawn by a child WinForms CheckBox, and its clicks,
            // keys and focus are forwarded to this editor. DevExpress instead paints the check
            // itself.
            checkBox = new InnerCheckBox(this);
            checkBox.Dock = DockStyle.Fill;
            checkBox.AutoCheck = false;
            checkBox.UseMnemonic = false;
            Controls.Add(checkBox);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            base.BackColor = Color.Transparent;
            ApplyProperties();
        }

        public event EventHandler CheckedChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCheckEdit Properties
        {
            get { return base.Properties as RepositoryItemCheckEdit; }
        }

        public override string EditorTypeName
        {
            get { return "CheckEdit"; }
        }

        [Bindable(true)]
        [DefaultValue(false)]
        public bool Checked
        {
            get { return IsChecked(EditValue); }
            set { EditValue = value; }
        }

        /// <summary>The caption (Properties.Caption).</summary>
        public override string Text
        {
            get
            {
                RepositoryItemCheckEdit item = base.Properties as RepositoryItemCheckEdit;
                return item != null ? item.Caption : base.Text;
            }
            set
            {
                RepositoryItemCheckEdit item = base.Properties as RepositoryItemCheckEdit;
                if (item != null)
                {
                    item.Caption = value;
                }
                base.Text = value;
            }
        }

        protected override Control InnerControl
        {
            get { return checkBox; }
        }

        /// <summary>Toggles the value (as a click does).</summary>
        public void Toggle()
        {
            if (!base.Properties.ReadOnly)
            {
                Checked = !Checked;
            }
        }

        protected override bool CompareEditValue(object val1, object val2, bool parse)
        {
            return Equals(val1, val2);
        }

        protected override void UpdateDisplayText()
        {
            if (checkBox != null)
            {
                checkBox.CheckState = StateOf(EditValue);
            }
        }

        internal override Control FocusTarget
        {
            get { return checkBox; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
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

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            EventHandler handler = CheckedChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            RaiseStateEvents();
        }

        internal override void OnEditValueChanging(ChangingEventArgs e)
        {
            base.OnEditValueChanging(e);
            if (!e.Cancel)
            {
                bool wasChecked = IsChecked(e.OldValue);
                // Raised after the value is stored (see RaiseStateEvents).
                pendingChecked = wasChecked != IsChecked(e.NewValue);
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            RepositoryItemCheckEdit item = base.Properties as RepositoryItemCheckEdit;
            if (checkBox == null || item == null)
            {
                return;
            }
            checkBox.Text = item.Caption;
            checkBox.CheckAlign = item.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            checkBox.TextAlign = item.GlyphAlignment == HorzAlignment.Center && item.Caption.Length == 0 ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            checkBox.ForeColor = ForeColor;
            checkBox.Font = Font;
            checkBox.CheckState = StateOf(EditValue);
        }

        /// <summary>
        /// Only bool and CheckState values count here, and any other value reads as unchecked.
        /// DevExpress compares the value with Properties.ValueChecked and ValueUnchecked.
        /// </summary>
        private bool IsChecked(object value)
        {
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is CheckState)
            {
                return (CheckState)value == CheckState.Checked;
            }
            return false;
        }

        private CheckState StateOf(object value)
        {
            if (value == null || value is DBNull)
            {
                RepositoryItemCheckEdit item = base.Properties as RepositoryItemCheckEdit;
                StyleIndeterminate style = item != null ? item.NullStyle : StyleIndeterminate.Grayed;
                return style == StyleIndeterminate.Unchecked ? CheckState.Unchecked : style == StyleIndeterminate.Checked ? CheckState.Checked : CheckState.Indeterminate;
            }
            return IsChecked(value) ? CheckState.Checked : CheckState.Unchecked;
        }

        private void RaiseStateEvents()
        {
            bool checkedChanged = pendingChecked;
            pendingChecked = false;
            if (checkedChanged)
            {
                OnCheckedChanged(EventArgs.Empty);
            }
        }

        /// <summary>The drawn check box; a click toggles the editor's value.</summary>
        private sealed class InnerCheckBox : CheckBox
        {
            private readonly CheckEdit owner;

            public InnerCheckBox(CheckEdit owner)
            {
                this.owner = owner;
            }

            protected override void OnClick(EventArgs e)
            {
                owner.Toggle();
                base.OnClick(e);
                owner.OnClick(e);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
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
                if (!e.Handled)
                {
                    base.OnKeyPress(e);
                }
            }

            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                owner.OnGotFocus(e);
            }

            protected override void OnLostFocus(EventArgs e)
            {
                base.OnLostFocus(e);
                owner.OnLostFocus(e);
            }

            protected override void OnMouseHover(EventArgs e)
            {
                base.OnMouseHover(e);
                owner.OnMouseHover(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                owner.OnMouseLeave(e);
            }
        }
    }
}
