// Stand-in for DevExpress (DevExpress.XtraEditors), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A text editor with buttons (Properties.Buttons) at its right; a click raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly List<EditorButtonControl> buttonControls = new List<EditorButtonControl>();
        private string buttonsSignature;

        public ButtonEdit()
        {
            ApplyProperties();
        }

        /// <summary>Raised (by Properties.RaiseButtonClick) when an editor button is clicked.</summary>
        public event ButtonPressedEventHandler ButtonClick
        {
            add { ButtonProperties.ButtonClick += value; }
            remove { ButtonProperties.ButtonClick -= value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemButtonEdit Properties
        {
            get { return base.Properties as RepositoryItemButtonEdit; }
        }

        public override string EditorTypeName
        {
            get { return "ButtonEdit"; }
        }

        internal RepositoryItemButtonEdit ButtonProperties
        {
            get
            {
                RepositoryItemButtonEdit item = base.Properties as RepositoryItemButtonEdit;
                if (item == null)
                {
                    throw new InvalidOperationException("The properties of " + GetType().Name + " are not a RepositoryItemButtonEdit.");
                }
                return item;
            }
        }

        internal override bool AllowTyping
        {
            get
            {
                RepositoryItemButtonEdit item = base.Properties as RepositoryItemButtonEdit;
                return base.AllowTyping && (item == null || item.TextEditStyle == TextEditStyles.Standard);
            }
        }

        /// <summary>Called when an editor button is clicked; raises ButtonClick through Properties.</summary>
        protected virtual void OnClickButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            ButtonProperties.NotifyButtonClick(new ButtonPressedEventArgs(buttonInfo.Button));
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (MaskBoxControl == null || buttonControls == null)
            {
                return;
            }
            RepositoryItemButtonEdit item = base.Properties as RepositoryItemButtonEdit;
            if (item != null)
            {
                UpdateButtons(item);
            }
        }

        private void UpdateButtons(RepositoryItemButtonEdit item)
        {
            StringBuilder signature = new StringBuilder();
            foreach (EditorButton button in item.Buttons)
            {
                signature.Append(button.GetHashCode()).Append(button.Visible).Append(button.Enabled).Append(button.DisplayText).Append(button.Width).Append(';');
            }
            signature.Append(Enabled).Append(item.ReadOnly);
            if (signature.ToString() == buttonsSignature)
            {
                return;
            }
            buttonsSignature = signature.ToString();
            SuspendLayout();
            foreach (EditorButtonControl control in buttonControls)
            {
                Controls.Remove(control);
                control.Dispose();
            }
            buttonControls.Clear();
            foreach (EditorButton button in item.Buttons)
            {
                if (!button.Visible)
                {
                    continue;
                }
                // Each visible button becomes a child WinForms Button docked to the right.
                // DevExpress instead paints editor buttons itself inside the editor. Hidden
                // buttons get no control here.
                EditorButtonControl control = new EditorButtonControl(this, button);
                control.Enabled = button.Enabled;
                buttonControls.Add(control);
                Controls.Add(control);
            }
            if (IsMaskBoxInUse)
            {
                MaskBoxControl.BringToFront();
            }
            ResumeLayout(true);
        }

        /// <summary>A button inside the editor; it never takes the focus.</summary>
        private sealed class EditorButtonControl : System.Windows.Forms.Button
        {
            private readonly ButtonEdit owner;
            private readonly EditorButton button;

            public EditorButtonControl(ButtonEdit owner, EditorButton button)
            {
                this.owner = owner;
                this.button = button;
                SetStyle(ControlStyles.Selectable, false);
                TabStop = false;
                UseMnemonic = false;
                Dock = DockStyle.Right;
                Width = button.Width > 0 ? button.Width : 18;
                Padding = new Padding(0);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // The glyph is drawn without the button's text padding, which is too wide for a narrow button.
                TextRenderer.DrawText(e.Graphics, button.DisplayText, Font, ClientRectangle,
                    Enabled ? ForeColor : System.Drawing.SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                owner.OnClickButton(new EditorButtonObjectInfoArgs(button));
            }
        }
    }

    /// <summary>A HyperLinkEdit: shows its value as a link; a click raises Click and OpenLink.</summary>
    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            Cursor = Cursors.Hand;
            MaskBoxControl.Cursor = Cursors.Hand;
            ApplyProperties();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemHyperLinkEdit Properties
        {
            get { return base.Properties as RepositoryItemHyperLinkEdit; }
        }

        public override string EditorTypeName
        {
            get { return "HyperLinkEdit"; }
        }

        private RepositoryItemHyperLinkEdit LinkProperties
        {
            get
            {
                RepositoryItemHyperLinkEdit item = base.Properties as RepositoryItemHyperLinkEdit;
                if (item == null)
                {
                    throw new InvalidOperationException("The properties of " + GetType().Name + " are not a RepositoryItemHyperLinkEdit.");
                }
                return item;
            }
        }

        /// <summary>Raises OpenLink; if not handled and the value is an absolute URI, opens it.</summary>
        public void ShowLink()
        {
            OpenLinkEventArgs e = new OpenLinkEventArgs(EditValue);
            LinkProperties.RaiseOpenLink(e);
            string link = e.EditValue == null ? null : e.EditValue.ToString();
            Uri uri;
            if (!e.Handled && !string.IsNullOrEmpty(link) && Uri.TryCreate(link, UriKind.Absolute, out uri))
            {
                try
                {
                    System.Diagnostics.Process.Start(uri.ToString());
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowLink();
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            System.Windows.Forms.TextBox box = MaskBoxControl;
            if (box != null)
            {
                // The link is always shown blue and underlined here, whatever the appearance
                // settings. In DevExpress the link colour can be set through the properties
                // (LinkColor).
                box.ForeColor = System.Drawing.Color.Blue;
                if (!box.Font.Underline)
                {
                    box.Font = new System.Drawing.Font(box.Font, box.Font.Style | System.Drawing.FontStyle.Underline);
                }
            }
        }
    }
}
