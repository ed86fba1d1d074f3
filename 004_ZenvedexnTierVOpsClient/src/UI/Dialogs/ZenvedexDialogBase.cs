/*
 * Hosts a UserControl-based editor in a modal DevExpress form with a bottom panel of OK and Cancel
 * buttons, and all such dialogs share one static look-and-feel whose skin comes from system
 * configuration. Callers use ShowUserControl, which creates and disposes a new dialog, or
 * ShowDlgUserControl, which reuses this instance; both end in DoShowUserControl, which configures
 * the form from the control, docks it, runs ShowDialog and detaches it again. AppName must be
 * non-empty before the form loads, because it keys the per-user position load in OnLoad, the save
 * in FormClosed and the setting helpers. An OK click raises ValidateOnOkButtonClick and closes
 * only if no handler cancels, and an optional About item is added to the system menu and handled
 * in WndProc.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.LookAndFeel;
using Zenvedex.nTier.VOps.Client.Config;
using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.UI.Data;
using Zenvedex.nTier.VOps.Client.UI.Tools;
using NoSystemMenuException = Zenvedex.UI.Tools.NoSystemMenuException;
using AboutForm = Zenvedex.UI.Dialogs.AboutForm;

namespace Zenvedex.nTier.VOps.Client.UI.Dialogs
{
    /// <summary>
    /// Implements a dialog with OK and Cancel buttons for UserControl derived controls.
    /// </summary>
    public class ZenvedexDialogBase : XtraForm
    {
        #region Public Fields
        // Summary: //The AboutBox menu item ID field
        public const int ABOUT_MENU_ID = 0x100;
        #endregion

        #region Private Fields
        /// <summary>
        /// Window message sent for system menu commands; WndProc watches it for ABOUT_MENU_ID.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Extended window style that makes Windows paint the form and its children bottom-to-top
        /// with double buffering; it is added in CreateParams.
        /// </summary>
        private const int WS_EX_COMPOSITED = 0x02000000;

        /// <summary>
        /// Shared by every dialog instance and set up once in the static constructor, so a skin
        /// change here affects all dialogs.
        /// </summary>
        private static DefaultLookAndFeel defaultLookAndFeelSingleton;
        /// <summary>
        /// Empty or null makes OnLoad show an error and skip position loading and the About menu;
        /// DoShowUserControl fills it from the control's Name.
        /// </summary>
        private string appName;
        private bool autoFocusFirstControl;
        private ButtonAlignment buttonAlign;
        /// <summary>
        /// When false, neither button closes the form, so a subclass or handler must set
        /// DialogResult and close it itself.
        /// </summary>
        private bool autoCloseOnClick = true;
        private bool autoSaveLoadPosition = true;
        private bool buttonPanelVisible = true;
        private ButtonsToShow buttonsToShow = ButtonsToShow.OKCancel;

        private IContainer components;
        private PanelControl panelControlButton;
        protected SimpleButton simpleButtonOK;
        protected SimpleButton simpleButtonCancel;
        #endregion

        #region Delegates and Events
        /// <summary>
        /// Same signature as ShowMessageDialog, so that method can be marshalled to the UI thread
        /// through Invoke.
        /// </summary>
        private delegate DialogResult ShowMessageDelegate(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// Handler used to validate the dialog content when the OK button is clicked.
        /// </summary>
        public delegate void ValidateOnOkButtonClickDelegate(object sender, CancelEventArgs e);

        /// <summary>
        /// Raised when the OK button is clicked; set Cancel to keep the dialog open.
        /// </summary>
        public event ValidateOnOkButtonClickDelegate ValidateOnOkButtonClick;
        #endregion

        #region Construction
        /// <summary>
        /// The default skin is set first; the configured skin then replaces it. A failed
        /// configuration read or an invalid skin name is swallowed, leaving the earlier value in
        /// place.
        /// </summary>
        static ZenvedexDialogBase()
        {
            if (defaultLookAndFeelSingleton == null)
            {
                defaultLookAndFeelSingleton = new DefaultLookAndFeel();
                defaultLookAndFeelSingleton.LookAndFeel.SkinName = "The Asphalt World";
            }

            string skinName = null;
            try
            {
                // Reads the Skin value from the Default section of system settings, with no
                // subcategories.
                skinName = ConfigWrapperFactory.CreateConfigWrapper().GetSystemSetting("Default", "Skin", new string[0]);
            }
            catch
            {
            }

            if (!string.IsNullOrEmpty(skinName))
            {
                // The XP theme is switched on only when the setting exactly matches the string,
                // with case counted; any other skin name switches it off.
                defaultLookAndFeelSingleton.LookAndFeel.UseWindowsXPTheme = "Use XP Theme".Equals(skinName);
                try
                {
                    defaultLookAndFeelSingleton.LookAndFeel.SkinName = skinName;
                }
                catch
                {
                }
            }
        }

        public ZenvedexDialogBase()
        {
            // The buttons are created in InitializeComponent, so AcceptButton and CancelButton can
            // only be assigned afterwards; Enter then clicks OK and Esc clicks Cancel.
            InitializeComponent();
            AcceptButton = simpleButtonOK;
            CancelButton = simpleButtonCancel;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Also serves as the configuration key in GetApplicationSetting, SetApplicationSetting and
        /// the position load and save.
        /// </summary>
        [Category("ZenvedexDialog")]
        public string AppName
        {
            get { return appName; }
            set { appName = value; }
        }

        [Category("ZenvedexDialog")]
        [DefaultValue(true)]
        public bool AutoCloseOnClick
        {
            get { return autoCloseOnClick; }
            set { autoCloseOnClick = value; }
        }

        /// <summary>
        /// Read only in OnLoad and in the FormClosed handler, so changing it while the form is open
        /// affects only the save.
        /// </summary>
        [Category("ZenvedexDialog")]
        [DefaultValue(true)]
        public bool AutoSaveLoadPosition
        {
            get { return autoSaveLoadPosition; }
            set { autoSaveLoadPosition = value; }
        }

        [Category("ZenvedexDialog")]
        [DefaultValue(false)]
        public bool AutoFocusFirstControl
        {
            get { return autoFocusFirstControl; }
            set { autoFocusFirstControl = value; }
        }

        /// <summary>
        /// Read only in OnLoad, so setting it after the form has loaded adds no menu item.
        /// </summary>
        [Category("ZenvedexDialog")]
        [DefaultValue(false)]
        public virtual bool AutoDisplayAboutBox { get; set; }

        [Category("ZenvedexDialog")]
        [DefaultValue(ButtonAlignment.Left)]
        public ButtonAlignment ButtonAlign
        {
            get { return buttonAlign; }
            // Re-lays the buttons at once so a change made after load takes effect without waiting
            // for OnShown.
            set
            {
                buttonAlign = value;
                AllignButtons();
            }
        }

        [Category("ZenvedexDialog")]
        [DefaultValue("OK")]
        public string OKButtonText
        {
            // Stored directly in the button, so no separate field backs the text.
            get { return simpleButtonOK.Text; }
            set { simpleButtonOK.Text = value; }
        }

        [Category("ZenvedexDialog")]
        [DefaultValue("Cancel")]
        public string CancelButtonText
        {
            get { return simpleButtonCancel.Text; }
            set { simpleButtonCancel.Text = value; }
        }

        [Category("ZenvedexDialog")]
        [DefaultValue(true)]
        public bool ButtonPanelVisible
        {
            get { return buttonPanelVisible; }
            set
            {
                buttonPanelVisible = value;
                // Hides the whole docked bottom panel; OnShown skips the button layout when this
                // is false.
                panelControlButton.Visible = value;
            }
        }

        [Category("ZenvedexDialog")]
        [DefaultValue(ButtonsToShow.OKCancel)]
        public ButtonsToShow ShowButtons
        {
            get { return buttonsToShow; }
            set
            {
                buttonsToShow = value;
                // Only visibility changes here; the buttons keep their places until the
                // AllignButtons call below.
                switch (value)
                {
                    case ButtonsToShow.OK:
                        simpleButtonCancel.Visible = false;
                        simpleButtonOK.Visible = true;
                        break;
                    case ButtonsToShow.Cancel:
                        simpleButtonCancel.Visible = true;
                        simpleButtonOK.Visible = false;
                        break;
                    case ButtonsToShow.OKCancel:
                        simpleButtonCancel.Visible = true;
                        simpleButtonOK.Visible = true;
                        break;
                    default:
                        // For an unlisted value both buttons keep their current visibility and
                        // only a warning is logged under AppName.
                        LoggerFactory.Instance.CreateLogger().Log(AppName, "Button show mode " + Utils.GetEnumDescription(value) + " not catered for", LogType.Warning);
                        break;
                }
                AllignButtons();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This is only for building 1105 purposes.", false)]
        public LookAndFeelProperty defaultLookAndFeelZenvedex
        {
            // Every read returns a new object, so nothing set through it is kept on the dialog.
            get { return new LookAndFeelProperty(); }
        }
        #endregion

        #region Button Handling
        /// <summary>
        /// Places the visible buttons on one row using Cancel's width for both and OK's Top for
        /// both. With the 425-wide panel, 75-wide buttons, margin 12 and spacing 6: Left gives OK
        /// at 12 and Cancel at 93; Right gives 425-12-75-75-6 = 257, so OK at 257 and Cancel at
        /// 338, ending at 413; Center gives total 156 and left = 212.5-78 = 134.
        /// </summary>
        private void AllignButtons()
        {
            int margin = 12;
            int spacing = 6;
            int buttonWidth = simpleButtonCancel.Width;
            int left = 0;

            // Anchors follow the alignment so that the buttons keep their relative place when the
            // panel is resized.
            if (buttonAlign == ButtonAlignment.Right)
            {
                left = panelControlButton.Width - margin;
                if (simpleButtonCancel.Visible)
                {
                    left -= buttonWidth;
                }
                if (simpleButtonOK.Visible)
                {
                    left -= buttonWidth;
                }
                if (simpleButtonOK.Visible && simpleButtonCancel.Visible)
                {
                    left -= spacing;
                }
                simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            }
            else if (buttonAlign == ButtonAlignment.Center)
            {
                int totalWidth = 0;
                if (simpleButtonCancel.Visible)
                {
                    totalWidth += buttonWidth;
                }
                if (simpleButtonOK.Visible)
                {
                    totalWidth += buttonWidth;
                }
                if (simpleButtonOK.Visible && simpleButtonCancel.Visible)
                {
                    totalWidth += spacing;
                }
                left = (int)(panelControlButton.Width / 2d - totalWidth / 2d);
                simpleButtonCancel.Anchor = AnchorStyles.Bottom;
                simpleButtonOK.Anchor = AnchorStyles.Bottom;
            }
            else if (buttonAlign == ButtonAlignment.Left)
            {
                left = margin;
                simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            }

            // OK is always placed left of Cancel; when only one button is visible it takes the
            // computed start position.
            if (simpleButtonOK.Visible)
            {
                simpleButtonOK.Location = new Point(left, simpleButtonOK.Top);
                left += buttonWidth + spacing;
            }
            if (simpleButtonCancel.Visible)
            {
                simpleButtonCancel.Location = new Point(left, simpleButtonOK.Top);
            }
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            OnOkButtonClick();
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            OnCancelButtonClick();
        }

        protected virtual void OnValidateOnOkButtonClick(CancelEventArgs e)
        {
            // The handler is copied to a local first so that an unsubscribe on another thread
            // between the null check and the call cannot cause a null invoke.
            ValidateOnOkButtonClickDelegate handler = ValidateOnOkButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnOkButtonClick()
        {
            // Starts uncancelled; any handler may set Cancel to true to keep the dialog open, and
            // later handlers see the value set by earlier ones.
            CancelEventArgs args = new CancelEventArgs(false);
            OnValidateOnOkButtonClick(args);
            // A cancelled validation always keeps the dialog open, and with AutoCloseOnClick off
            // the dialog stays open even when validation passes.
            if (!args.Cancel && AutoCloseOnClick)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected virtual void OnCancelButtonClick()
        {
            if (AutoCloseOnClick)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        #endregion

        #region Form Overrides
        protected override void OnLoad(EventArgs e)
        {
            // The base call runs first so that Load subscribers have run before the checks below;
            // at design time nothing further happens.
            base.OnLoad(e);
            if (DesignTime.IsDesignTime)
            {
                return;
            }

            if (string.IsNullOrEmpty(appName))
            {
                UserInteractionDialogs.ShowMessageDialog("The application name could not been initialized. This dialog will not operate according to design.", "Internal software error.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                LoggerFactory.Instance.CreateLogger().Log("ZenvedexDialogBase", "Appname not set", LogType.Error);
                return;
            }

            if (AutoSaveLoadPosition)
            {
                IUIConfigWrapper uiConfig = UIConfigWrapperFactory.Instance.CreateUIConfigWrapper();
                // The form, AppName and current logon user name are passed so the stored position
                // is kept per application and per user.
                uiConfig.LoadFormPosition(this, appName, Zenvedex.nTier.VOps.Client.Database.Logon.Logon.Username);
                // The loaded position may come from a screen layout that no longer exists, so it
                // is pulled back onto a visible working area.
                EnsureFormOnVisibleDesktop();
            }

            if (AutoDisplayAboutBox)
            {
                // The item ID appended here is the one WndProc compares against WM_SYSCOMMAND's
                // WParam.
                NoSystemMenuException.SystemMenu systemMenu = NoSystemMenuException.SystemMenu.FromForm(this);
                systemMenu.AppendSeparator();
                systemMenu.AppendMenu(ABOUT_MENU_ID, "About");
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (ButtonPanelVisible)
            {
                // Runs again after the form is shown because the panel width, and therefore the
                // right and center positions, may have changed through scaling or loaded size.
                AllignButtons();
            }
            if (AutoFocusFirstControl)
            {
                // One Tab moves focus to the next control in tab order, so the hosted control,
                // which DoShowUserControl gives TabIndex 0, receives focus.
                SendKeys.Send("{TAB}");
            }
        }

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_SYSCOMMAND)
            {
                int command = msg.WParam.ToInt32();
                if (command == ABOUT_MENU_ID)
                {
                    // Opened modally over this dialog and disposed when closed; the message is
                    // still passed to the base afterwards.
                    using (AboutForm aboutForm = new AboutForm())
                    {
                        aboutForm.ShowDialog(this);
                    }
                }
            }
            base.WndProc(ref msg);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // The composited style is left out in the designer and applied only at run time.
                if (DesignTime.IsDesignTime)
                {
                    return createParams;
                }
                createParams.ExStyle |= WS_EX_COMPOSITED;
                return createParams;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Moves the form onto a working area when part of it lies outside every screen.
        /// </summary>
        private void EnsureFormOnVisibleDesktop()
        {
            // Visibility is measured against full screen bounds, but the form is moved into the
            // working area of the screen it overlaps most. Example: a 400x300 form at X=1800 on
            // one 1920x1080 screen overlaps 120x300 = 36000 of 120000, so it is moved and its X
            // becomes 1920-400 = 1520.
            Screen[] allScreens = Screen.AllScreens;
            List<Screen> touchedScreens = new List<Screen>(allScreens.Length);
            foreach (Screen screen in allScreens)
            {
                if (screen.Bounds.IntersectsWith(Bounds))
                {
                    touchedScreens.Add(screen);
                }
            }

            double visibleArea = 0d;
            double formArea = Math.Abs(Height * Width);
            List<double> areas = new List<double>();
            foreach (Screen screen in touchedScreens)
            {
                Rectangle intersection = screen.Bounds;
                intersection.Intersect(Bounds);
                double area = Math.Abs(intersection.Height * intersection.Width);
                areas.Add(area);
                visibleArea += area;
            }

            // The tolerance of one unit lets rounding pass; if the overlaps sum to the form area
            // the position is kept.
            if (visibleArea >= formArea - 1d)
            {
                return;
            }

            double largestArea = 0d;
            Screen bestScreen = null;
            for (int index = 0; index < touchedScreens.Count; index++)
            {
                if (areas[index] > largestArea)
                {
                    bestScreen = touchedScreens[index];
                    largestArea = areas[index];
                }
            }

            Rectangle newBounds = new Rectangle(Left, Top, Width, Height);
            // When the form touches no screen at all the primary screen's working area is used.
            Rectangle workingArea = bestScreen == null ? Screen.PrimaryScreen.WorkingArea : bestScreen.WorkingArea;

            // Each axis is corrected on its own: a form beyond the top or left edge is pinned
            // there, otherwise one past the bottom or right edge is moved back inside.
            if (Top < workingArea.Top)
            {
                newBounds.Y = workingArea.Top;
            }
            else if (Top + Height > workingArea.Top + workingArea.Height)
            {
                newBounds.Y = workingArea.Top + workingArea.Height - Height;
            }

            if (Left < workingArea.Left)
            {
                newBounds.X = workingArea.Left;
            }
            else if (Left + Width > workingArea.Left + workingArea.Width)
            {
                newBounds.X = workingArea.Left + workingArea.Width - Width;
            }

            // Assigning Bounds once moves the form in a single step rather than separately per
            // axis.
            Bounds = newBounds;
        }

        private void ZenvedexDialogBase_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Mirrors the load in OnLoad: nothing is saved at design time, when auto position is
            // off, or without an AppName.
            if (!DesignTime.IsDesignTime && AutoSaveLoadPosition && !string.IsNullOrEmpty(appName))
            {
                IUIConfigWrapper uiConfig = UIConfigWrapperFactory.Instance.CreateUIConfigWrapper();
                uiConfig.SaveFormPosition(this, appName, Zenvedex.nTier.VOps.Client.Database.Logon.Logon.Username);
            }
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Setting is stored per user under AppName and the current logon user name, so AppName has
        /// to be set before use.
        /// </summary>
        protected internal string GetApplicationSetting(string valueName, params string[] subCategories)
        {
            return ConfigWrapperFactory.CreateConfigWrapper().GetUserSetting(appName, Zenvedex.nTier.VOps.Client.Database.Logon.Logon.Username, valueName, subCategories);
        }

        protected internal void SetApplicationSetting(string valueName, string value, params string[] subCategories)
        {
            ConfigWrapperFactory.CreateConfigWrapper().SetUserSetting(appName, Zenvedex.nTier.VOps.Client.Database.Logon.Logon.Username, valueName, value, subCategories);
        }

        /// <summary>
        /// The control is shown inside this dialog and the dialog's final DialogResult is returned.
        /// A null icon switches to a sizable tool window border; empty button texts leave the
        /// existing ones in place. AutoSaveLoadPosition and AutoFocusFirstControl are always turned
        /// on, and AppName becomes the control's Name, so positions are stored per control.
        /// </summary>
        protected DialogResult DoShowUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow, string okButtonText, string cancelButtonText)
        {
            DialogResult result;
            try
            {
                if (icon == null)
                {
                    FormBorderStyle = FormBorderStyle.SizableToolWindow;
                }
                else
                {
                    Icon = icon;
                }
                Text = control.Heading;
                control.ShowGroupBox = false;
                if (!string.IsNullOrEmpty(okButtonText))
                {
                    OKButtonText = okButtonText;
                }
                if (!string.IsNullOrEmpty(cancelButtonText))
                {
                    CancelButtonText = cancelButtonText;
                }
                AppName = control.Name;
                AutoSaveLoadPosition = true;
                ButtonAlign = buttonAlign;
                ShowButtons = buttonsToShow;
                AutoFocusFirstControl = true;
                // Width is the larger of the control width plus 20 and the dialog width; height
                // adds the control height to the dialog height, since the control fills the space
                // above the button panel.
                MinimumSize = new Size(Math.Max(control.Size.Width + 20, Size.Width), control.Size.Height + Size.Height);

                // The caller's Dock is restored and the control taken out of the dialog after the
                // modal loop, so the control can be reused elsewhere, undisposed.
                DockStyle originalDock = control.Dock;
                // Bringing the filled control to the front makes it dock last, so it takes only
                // the space left above the bottom-docked button panel.
                control.Dock = DockStyle.Fill;
                control.TabIndex = 0;
                Controls.Add(control);
                control.BringToFront();
                // Blocks until the dialog closes; closing through the title bar close box leaves
                // DialogResult as Cancel.
                ShowDialog(owner);
                control.Dock = originalDock;
                Controls.Remove(control);
                result = DialogResult;
            }
            catch (ZenvedexException ex)
            {
                // Only ZenvedexException is caught here and reported as Cancel; any other
                // exception reaches the caller.
                ShowMessageDialog(ex.ToString(), "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                result = DialogResult.Cancel;
            }
            return result;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The static overloads chain down to the seven-argument one, defaulting to no icon,
        /// right-aligned buttons, OK and Cancel both shown, and unchanged button texts.
        /// </summary>
        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control)
        {
            return ShowUserControl(owner, control, (Icon)null);
        }

        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control, string okButtonText, string cancelButtonText)
        {
            return ShowUserControl(owner, control, (Icon)null, okButtonText, cancelButtonText);
        }

        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon)
        {
            return ShowUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel);
        }

        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, string okButtonText, string cancelButtonText)
        {
            return ShowUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel, okButtonText, cancelButtonText);
        }

        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow)
        {
            return ShowUserControl(owner, control, icon, buttonAlign, buttonsToShow, null, null);
        }

        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow, string okButtonText, string cancelButtonText)
        {
            try
            {
                // Each call gets a new dialog that is disposed on return, while the hosted control
                // has already been removed and so is not disposed with it.
                using (ZenvedexDialogBase dialog = new ZenvedexDialogBase())
                {
                    return dialog.DoShowUserControl(owner, control, icon, buttonAlign, buttonsToShow, okButtonText, cancelButtonText);
                }
            }
            catch (ZenvedexException ex)
            {
                // Handles a ZenvedexException raised while creating the dialog or escaping
                // DoShowUserControl by showing it and returning Cancel.
                UserInteractionDialogs.ShowMessageDialog(ex.ToString(), "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The instance overloads use the same defaults as the static ones but reuse this dialog,
        /// whose disposal stays with the caller.
        /// </summary>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control)
        {
            return ShowDlgUserControl(owner, control, (Icon)null);
        }

        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, string okButtonText, string cancelButtonText)
        {
            return ShowDlgUserControl(owner, control, (Icon)null, okButtonText, cancelButtonText);
        }

        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon)
        {
            return ShowDlgUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel);
        }

        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, string okButtonText, string cancelButtonText)
        {
            return ShowDlgUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel, okButtonText, cancelButtonText);
        }

        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow)
        {
            return ShowDlgUserControl(owner, control, icon, buttonAlign, buttonsToShow, null, null);
        }

        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow, string okButtonText, string cancelButtonText)
        {
            return DoShowUserControl(owner, control, icon, buttonAlign, buttonsToShow, okButtonText, cancelButtonText);
        }

        public DialogResult ShowMessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // When called from a thread other than the one that owns the form, the call is re-run
            // on that thread and its result is passed back.
            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new ShowMessageDelegate(ShowMessageDialog), new object[] { message, caption, buttons, icon });
            }

            IWin32Window dialogOwner;
            // A hidden dialog cannot serve as owner, so its own owner is used instead when there
            // is one.
            if (!Visible && Owner != null)
            {
                dialogOwner = Owner;
            }
            else
            {
                dialogOwner = this;
            }

            DialogResult result = UserInteractionDialogs.ShowMessageDialog(dialogOwner, message, caption, buttons, icon);
            // Focus goes back to the dialog after the message box closes, but only while the
            // dialog is visible.
            if (Visible)
            {
                Activate();
            }
            return result;
        }
        #endregion

        #region Designer
        /// <summary>
        /// The bottom panel is 39 high and docked to the bottom; the 75x23 buttons sit at X 12 and
        /// 93 (12+75+6), matching the Left layout of AllignButtons. FormClosed is hooked here so
        /// that the position is saved.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZenvedexDialogBase));
            simpleButtonOK = new SimpleButton();
            simpleButtonCancel = new SimpleButton();
            panelControlButton = new PanelControl();
            ((ISupportInitialize)panelControlButton).BeginInit();
            panelControlButton.SuspendLayout();
            SuspendLayout();
            // 
            // simpleButtonOK
            // 
            simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonOK.Location = new Point(12, 7);
            simpleButtonOK.Name = "simpleButtonOK";
            simpleButtonOK.Size = new Size(75, 23);
            simpleButtonOK.TabIndex = 0;
            simpleButtonOK.Text = "OK";
            simpleButtonOK.Click += new EventHandler(simpleButtonOK_Click);
            // 
            // simpleButtonCancel
            // 
            simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonCancel.Location = new Point(93, 7);
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Size = new Size(75, 23);
            simpleButtonCancel.TabIndex = 1;
            simpleButtonCancel.Text = "Cancel";
            simpleButtonCancel.Click += new EventHandler(simpleButtonCancel_Click);
            // 
            // panelControlButton
            // 
            panelControlButton.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlButton.Controls.Add(simpleButtonCancel);
            panelControlButton.Controls.Add(simpleButtonOK);
            panelControlButton.Dock = DockStyle.Bottom;
            panelControlButton.Location = new Point(0, 0);
            panelControlButton.Name = "panelControlButton";
            panelControlButton.Size = new Size(425, 39);
            panelControlButton.TabIndex = 1;
            // 
            // ZenvedexDialogBase
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(425, 39);
            Controls.Add(panelControlButton);
            DoubleBuffered = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ZenvedexDialogBase";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ZenvedexDialog";
            FormClosed += new FormClosedEventHandler(ZenvedexDialogBase_FormClosed);
            ((ISupportInitialize)panelControlButton).EndInit();
            panelControlButton.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Nested Types
        /// <summary>
        /// Both nested types hand out new instances on every read, and SkinName is kept only in the
        /// SkinProperty object it was set on.
        /// </summary>
        [Obsolete("This is only for building 1105 purposes.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class LookAndFeelProperty
        {
            public SkinProperty LookAndFeel
            {
                get { return new SkinProperty(); }
            }

            public class SkinProperty
            {
                private string skinName;

                public string SkinName
                {
                    get { return skinName; }
                    set { skinName = value; }
                }
            }
        }
        #endregion
    }
}
