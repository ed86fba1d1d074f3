using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.Controls;

namespace Zenvedex.nTier.Framework.Client.Dialogs
{
    /// <summary>
    /// The window that hosts a framework control. It takes the application theme, keeps its layout under
    /// FormName in the user configuration, and raises OnCloseEvent while closing so that the hosted screen
    /// can ask about unsaved changes and cancel the close.
    /// </summary>
    public class BaseForm : XtraForm
    {
        private DialogResult modifiedResult = DialogResult.None;

        public BaseForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ApplyTheme();
        }

        /// <summary>
        /// Raised while the form closes, with the form as sender and FormClosingEventArgs that can cancel.
        /// </summary>
        public event EventHandler OnCloseEvent;

        /// <summary>
        /// When true, the caption is prefixed with the program's name.
        /// </summary>
        public bool EnableCaptionPrefix { get; set; }

        /// <summary>
        /// Key of the form's layout (position and size) in the user configuration.
        /// </summary>
        public string FormName { get; set; }

        public bool IsResizable
        {
            set
            {
                FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
                MaximizeBox = value;
            }
        }

        /// <summary>
        /// The answer to the last unsaved-changes prompt.
        /// </summary>
        public DialogResult ModifiedResult
        {
            get { return modifiedResult; }
        }

        /// <summary>
        /// Hosts the control over the whole client area.
        /// </summary>
        public void AddControl(BaseControl control)
        {
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(control.Title))
            {
                Text = control.Title;
            }
        }

        /// <summary>
        /// Asks whether to save the named modified controls; true means the close is cancelled.
        /// </summary>
        public bool ShowIsModifiedMessage(string modifiedControlNames)
        {
            modifiedResult = DialogResult.None;
            if (string.IsNullOrEmpty(modifiedControlNames))
            {
                return false;
            }
            modifiedResult = XtraMessageBox.Show(this,
                string.Format("Do you want to save the changes to {0}?", modifiedControlNames.Trim().TrimEnd(',')),
                Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return modifiedResult == DialogResult.Cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (EnableCaptionPrefix && !Text.StartsWith(Application.ProductName))
            {
                Text = Application.ProductName + " - " + Text;
            }
            if (GlobalSettingsBase.UserConfiguration != null)
            {
                GlobalSettingsBase.UserConfiguration.LoadFormLayout(this, FormName);
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent(this, e);
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (GlobalSettingsBase.UserConfiguration != null && !string.IsNullOrEmpty(FormName))
            {
                GlobalSettingsBase.UserConfiguration.UnloadFormData(this, FormName);
            }
            base.OnFormClosed(e);
        }

        private static void ApplyTheme()
        {
            if (!string.IsNullOrEmpty(GlobalSettingsBase.AppTheme))
            {
                try
                {
                    new DefaultLookAndFeel().LookAndFeel.SkinName = GlobalSettingsBase.AppTheme;
                }
                catch (ArgumentException)
                {
                    // An unknown skin keeps the default look.
                }
            }
        }
    }
}
