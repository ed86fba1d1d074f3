using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using Zenvedex.Config;
using Zenvedex.Database.Logon;
using Zenvedex.Logging;
using Zenvedex.Runtime;
using Zenvedex.Runtime.Tools;
using Zenvedex.UI.Data;
using Zenvedex.UI.Tools;

namespace Zenvedex.UI.Dialogs
{
    /// <summary>
    /// Base class to be used for all Zenvedex dialogs.  Provides extended features.
    /// </summary>
    public class ZenvedexDialogBase : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The menu ID for the About options added to the system menu.
        /// </summary>
        public const int ABOUT_MENU_ID = 0x100;

        /// <summary>
        /// Defines delegate type for OnValidateOnOkButtonClick event
        /// </summary>
        public delegate void ValidateOnOkButtonClickDelegate(object sender, System.ComponentModel.CancelEventArgs e);

        private static DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeelSingleton;
        /// <summary>
        /// The static constructor runs once per process, before the first dialog is created. The
        /// theme therefore applies to every dialog, and changing the setting needs a restart.
        /// </summary>
        static ZenvedexDialogBase() 
        {
            //Default theme settings.
            if (defaultLookAndFeelSingleton == null)
            {
                // The bonus skins must be registered before a skin name from that set can be
                // assigned.
                BonusSkins.Register();
                defaultLookAndFeelSingleton = new DevExpress.LookAndFeel.DefaultLookAndFeel();
                defaultLookAndFeelSingleton.LookAndFeel.SkinName = "The Asphalt World";
            }

            //Check user settings to see if theme is overridden.
            string val = null;
            // Configuration errors are swallowed, so a missing or unreadable config file leaves
            // the default skin in place.
            try
            {
                IConfigWrapper config = ConfigWrapperFactory.CreateConfigWrapper();
                val = config.GetSystemSetting("Default", "Skin");
            }
            catch { } //Trap errors here...

            //If there is a user setting then use it.
            if (!string.IsNullOrEmpty(val))
            {
                // The XP theme is enabled only when the setting is exactly "Use XP Theme". Any
                // other non-empty value is treated as a skin name.
                defaultLookAndFeelSingleton.LookAndFeel.UseWindowsXPTheme = "Use XP Theme".Equals(val);
                try
                {
                    // An unknown skin name throws here. The exception is swallowed and the skin
                    // set earlier stays.
                    defaultLookAndFeelSingleton.LookAndFeel.SkinName = val;
                }
                catch { } //Trap errors here...
            }
        }

        #region Properties
        private string appName;
        /// <summary>
        /// The name for this application.  This is used for saving and loading position, as well as for other application settings.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        public string AppName
        {
            get
            {
                return appName;
            }
            set
            {
                appName = value;
            }
        }

        /// <summary>
        /// The Dialog auto closes when OK or Cancel buttons pressed, otherwise it will not close (allowing you to take care of that yourself).
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoCloseOnClick
        {
            get
            {
                return autoCloseOnClick;
            }
            set
            {
                autoCloseOnClick = value;
            }
        }
        private bool autoCloseOnClick = true;

        /// <summary>
        /// Automatically Saves and Loads position to user settings file (name AppName), as well as bringing the dialog back on the screen if it is no longer on there (all monitors).
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoSaveLoadPosition
        {
            get
            {
                return autoSaveLoadPosition;
            }
            set
            {
                autoSaveLoadPosition = value;
            }
        }
        private bool autoSaveLoadPosition = true;

        private bool autoFocusFirstControl = false;
        /// <summary>
        /// Will TAB to the first control to focus, upon dialog load.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(false)]
        public bool AutoFocusFirstControl 
        {
            set
            {
                autoFocusFirstControl = value;
            }
            get
            {
                return autoFocusFirstControl;
            }
        }

        /// <summary>
        /// If AutoDisplayAboutBox is set to true, then an about option will be placed in the system menu.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool AutoDisplayAboutBox
        {
            get;
            set;
        }

        private ButtonAlignment buttonAlign = ButtonAlignment.Left;
        /// <summary>
        /// Button alignment, whether to the right, left or center.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(ButtonAlignment.Left)]
        public ButtonAlignment ButtonAlign
        {
            get
            {
                return buttonAlign;
            }
            set
            {
                buttonAlign = value;
                // Setting the alignment re-lays the buttons at once, including when the designer
                // assigns it.
                AllignButtons();
            }
        }

        /// <summary>
        /// Text label for the OK button.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue("OK")]
        public string OKButtonText
        {
            get
            {
                return simpleButtonOK.Text;
            }
            set
            {
                simpleButtonOK.Text = value;
            }
        }

        /// <summary>
        /// Text label for the Cancel button.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue("Cancel")]
        public string CancelButtonText
        {
            get
            {
                return simpleButtonCancel.Text;
            }
            set
            {
                simpleButtonCancel.Text = value;
            }
        }

        private bool buttonPanelVisible = true;
        /// <summary>
        /// Is the button panel visible (OK and Cancel buttons)?
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ButtonPanelVisible
        {
            get
            {
                return buttonPanelVisible;
            }
            set
            {
                buttonPanelVisible = value;
                // Hiding the bottom-docked panel gives its space to the filled content.
                this.panelControlButton.Visible = value;
            }
        }

        private ButtonsToShow buttonsToShow = ButtonsToShow.OKCancel;
        /// <summary>
        /// Which buttons to show in the dialog, OK, Cancel, OKCancel.
        /// </summary>
        [System.ComponentModel.Category("ZenvedexDialog")]
        [System.ComponentModel.DefaultValue(ButtonsToShow.OKCancel)]
        public ButtonsToShow ShowButtons
        {
            get
            {
                return buttonsToShow;
            }
            set
            {
                // The chosen value is stored before the buttons change, so the getter reflects it
                // even for values the switch does not handle.
                buttonsToShow = value;
                switch (value)
                {
                    case ButtonsToShow.OK:
                        simpleButtonOK.Visible = true;
                        simpleButtonCancel.Visible = false;
                        break;
                    case ButtonsToShow.Cancel:
                        simpleButtonOK.Visible = false;
                        simpleButtonCancel.Visible = true;
                        break;
                    case ButtonsToShow.OKCancel:
                        simpleButtonOK.Visible = true;
                        simpleButtonCancel.Visible = true;
                        break;
                    // This branch handles an enum value outside the three known ones. It logs a
                    // warning and leaves the button visibility as it was.
                    default:
                        string val = Zenvedex.Runtime.Tools.Utils.GetEnumDescription(value);
                        LoggerFactory.Instance.CreateLogger().Log(AppName, "Button show mode " + val + " not catered for", LogType.Warning);
                        break;
                }
                AllignButtons();
            }
        }

        /// <summary>
        /// This member is hidden from the designer and always returns a new instance. A skin name
        /// assigned through it is therefore not kept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("This is only for building 1105 purposes.", false)]
        public LookAndFeelProperty defaultLookAndFeelZenvedex
        {
            get
            {
                return new LookAndFeelProperty();
            }
        }

        #region Classes
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("This is only for building 1105 purposes.", false)]
        public class LookAndFeelProperty
        {
            public SkinProperty LookAndFeel
            {
                get
                {
                    return new SkinProperty();
                }
            }
            public class SkinProperty
            {
                private string skinName;
                public string SkinName
                {
                    get
                    {
                        return skinName;
                    }
                    set
                    {
                        skinName = value;
                    }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// This lays out the visible OK/Cancel buttons in the panel using a 12 pixel margin and a 6
        /// pixel gap. It also sets anchors so the buttons stay in place on resize.
        /// </summary>
        private void AllignButtons()
        {
            int left = 12;
            int buttonSpace = 6;
            // The Cancel button's width is used for both buttons, so the layout assumes the two
            // buttons are the same width.
            int buttonWidth = simpleButtonCancel.Width;
            int buttonStart = 0;

            if (buttonAlign == ButtonAlignment.Right)
            {
                // Right alignment places the buttons so the last one ends 12 pixels from the
                // panel's right edge. Example: panel 425, both buttons 75 wide, gap 6: start = 425
                // - 12 - 75 - 75 - 6 = 257. OK goes at 257 and Cancel at 338, ending at 413.
                buttonStart = panelControlButton.Width - left;
                if (simpleButtonCancel.Visible)
                    buttonStart -= buttonWidth;
                if (simpleButtonOK.Visible)
                    buttonStart -= buttonWidth;
                if (simpleButtonOK.Visible && simpleButtonCancel.Visible)
                    buttonStart -= buttonSpace;
                simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; //Set Anchor styles
                simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; //Set Anchor styles
            }
            else if (buttonAlign == ButtonAlignment.Center)
            {
                int buttonTraverse = 0;
                if (simpleButtonCancel.Visible)
                    buttonTraverse += buttonWidth;
                if (simpleButtonOK.Visible)
                    buttonTraverse += buttonWidth;
                if (simpleButtonOK.Visible && simpleButtonCancel.Visible)
                    buttonTraverse += buttonSpace;
                // Centering example: panel 425, both buttons shown: traverse = 75 + 75 + 6 = 156,
                // so start = 212.5 - 78 = 134.5, truncated to 134.
                buttonStart = (int)((panelControlButton.Width / 2.0) - (buttonTraverse / 2.0));
                // With only a Bottom anchor, the buttons keep their horizontal position when the
                // panel resizes rather than staying centred. OnShown runs the alignment again once
                // the final size is known.
                simpleButtonCancel.Anchor = AnchorStyles.Bottom; //Set Anchor styles
                simpleButtonOK.Anchor = AnchorStyles.Bottom; //Set Anchor styles
            }
            else if (buttonAlign == ButtonAlignment.Left)
            {
                buttonStart = left;
                simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left; //Set Anchor styles
                simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left; //Set Anchor styles
            }

            // OK always comes before Cancel. When OK is hidden, Cancel takes the starting
            // position.
            if (simpleButtonOK.Visible)
            {
                //Position OK.
                simpleButtonOK.Location = new Point(buttonStart, simpleButtonOK.Top);
                // This moves the start past the OK button and the gap, so Cancel follows it.
                buttonStart += buttonWidth + buttonSpace;
            }
            if (simpleButtonCancel.Visible)
            {
                //Position cancel.
                simpleButtonCancel.Location = new Point(buttonStart, simpleButtonOK.Top);
            }
        }

        public ZenvedexDialogBase()
        {
            InitializeComponent();
            // These assignments make Enter trigger OK and Esc trigger Cancel.
            this.AcceptButton = simpleButtonOK;
            this.CancelButton = simpleButtonCancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // At design time the method returns early, so the designer never reads config, never
            // moves the form and never touches the system menu.
            if (DesignTime.IsDesignTime)
                return;

            // Without an AppName, position loading and the About entry are both skipped, because
            // settings are keyed by it.
            if (string.IsNullOrEmpty(appName))
            {
                UserInteractionDialogs.ShowMessageDialog("The application name could not been initialized. This dialog will not operate according to design.", "Internal software error.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LoggerFactory.Instance.CreateLogger().Log("ZenvedexDialogBase", "Appname not set", LogType.Error);
                return;
            }

            if (AutoSaveLoadPosition)
            {
                IUIConfigWrapper uiConfig = UIConfigWrapperFactory.Instance.CreateUIConfigWrapper();
                uiConfig.LoadFormPosition(this, appName, Logon.Username);
                // This runs after the saved position is loaded, so a position saved on a monitor
                // that is no longer attached is pulled back onto a visible screen.
                EnsureFormOnVisibleDesktop();
            }

            if (AutoDisplayAboutBox)
            {
                // The About entry is added each time the form loads. WndProc handles the command
                // it sends.
                NoSystemMenuException.SystemMenu sysMenu = null;
                sysMenu = NoSystemMenuException.SystemMenu.FromForm(this);
                sysMenu.AppendSeparator();
                sysMenu.AppendMenu(ABOUT_MENU_ID, "About");
            }
        }

        /// <summary>
        /// If the form is partly off every screen, this moves it fully into the working area of the
        /// screen that shows most of it, without resizing it.
        /// </summary>
        private void EnsureFormOnVisibleDesktop()
        {
            //Check if the form is running "off screen" (maybe a different screen/absolute resolution)
            //If it is then pull it back onto the visible screen.
            Screen[] screens = Screen.AllScreens;
            // A screen counts if the form overlaps its full bounds. The correction below then uses
            // the working area, which leaves out the taskbar.
            System.Collections.Generic.List<Screen> onTheseScreens = new System.Collections.Generic.List<Screen>(screens.Length);

            foreach (Screen scr in screens)
            {
                if (scr.Bounds.IntersectsWith(this.Bounds))
                {
                    onTheseScreens.Add(scr);
                }
            }

            double intersectArea = 0;
            double thisArea = System.Math.Abs(this.Height * this.Width);

            System.Collections.Generic.List<double> intersections = new System.Collections.Generic.List<double>();

            foreach (Screen scr in onTheseScreens)
            {
                Rectangle intersect = scr.Bounds;
                intersect.Intersect(this.Bounds);
                // Rectangle.Intersect leaves an empty rectangle when there is no overlap, so the
                // area is 0 in that case.
                double ia = System.Math.Abs(intersect.Height * intersect.Width);
                intersections.Add(ia);
                intersectArea += ia;
            }

            // The 1 pixel tolerance absorbs rounding. Example: a 400x300 form has an area of
            // 120000. If only 119000 of it lies on any screen, the form is pulled back. Two
            // side-by-side screens that together cover the whole form add up to 120000, so the
            // form is left where it is.
            if (intersectArea < thisArea - 1)
            {
                //We are a chunk off screen...
                //Get the screen that it is most on...
                double onThisScreen = 0;
                Screen onThis = null;
                // This picks the screen that holds the largest share of the form. The strict ">"
                // means the first screen wins a tie. If the form touches no screen, onThis stays
                // null and the primary screen's working area is used.
                for (int i = 0; i < onTheseScreens.Count; i++)
                {
                    if (intersections[i] > onThisScreen)
                    {
                        onThis = onTheseScreens[i];
                        onThisScreen = intersections[i];
                    }
                }
                // The new bounds start from the current ones, so the size never changes and only
                // X/Y are adjusted.
                Rectangle newBounds = new Rectangle(this.Left, this.Top, this.Width, this.Height);

                Rectangle screenBounds;
                if (onThis == null)
                    screenBounds = Screen.PrimaryScreen.WorkingArea;
                else
                    screenBounds = onThis.WorkingArea;

                // Each axis is corrected separately, and the top/left edge is checked first. If
                // the form is taller or wider than the working area, it ends up aligned to the
                // top/left and runs past the bottom/right. Example: working area Top 0, Height
                // 1040, form Top 900, Height 300. The form's bottom would be 1200, so Y becomes
                // 1040 - 300 = 740.
                if (this.Top < screenBounds.Top)
                {
                    newBounds.Y = screenBounds.Top;
                }
                else if (this.Top + this.Height > screenBounds.Top + screenBounds.Height)
                {
                    newBounds.Y = screenBounds.Top + screenBounds.Height - this.Height;
                }
                if (this.Left < screenBounds.Left)
                {
                    newBounds.X = screenBounds.Left;
                }
                else if (this.Left + this.Width > screenBounds.Left + screenBounds.Width)
                {
                    newBounds.X = screenBounds.Left + screenBounds.Width - this.Width;
                }
                this.Bounds = newBounds;
            }
        }

        /// <summary>
        /// Indicates the OK button has been pressed.
        /// <remarks>The cancel parameter on: e.CancelEventArgs e is not used in the base class. AutoCloseOnClick property and DialogResult property controls how user input affects closure of the dialog</remarks>
        /// </summary>
        public event ValidateOnOkButtonClickDelegate ValidateOnOkButtonClick;

        /// <summary>
        /// Raises the ValidateOnOkButtonClick event.
        /// </summary>
        /// <param name="e">A CancelEventArgs that contains the event data.</param>
        protected virtual void OnValidateOnOkButtonClick(System.ComponentModel.CancelEventArgs e)
        {
            // Copying is not needed on the UI thread. The handler is invoked only when at least
            // one subscriber exists.
            if (ValidateOnOkButtonClick != null)
            {
                ValidateOnOkButtonClick(this, e);
            }
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            OnOkButtonClick();
        }
        /// <summary>
        /// When oK button clicked, give parent form a chance to validate. Auto closes (if set as per AutoCloseOnClick.)
        /// </summary>
        protected virtual void OnOkButtonClick()
        {
            // Cancel starts as false. A ValidateOnOkButtonClick handler sets it to true to keep
            // the dialog open.
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs(false);
            OnValidateOnOkButtonClick(args);
            if ((!args.Cancel) && (AutoCloseOnClick))
            {
                // DialogResult is set before Close, so ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            OnCancelButtonClick();
        }
        /// <summary>
        /// When cancel button clicked process close.  Auto closes (if set as per AutoCloseOnClick.)
        /// </summary>
        protected virtual void OnCancelButtonClick()
        {
            // With AutoCloseOnClick off, the Cancel button does nothing here, and the subclass has
            // to close the dialog itself.
            if (AutoCloseOnClick)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        #region Application/User setting manipulations
        /// <summary>
        /// Get an application setting that is stored in the user settings file (same one as where form position is stored).
        /// </summary>
        /// <param name="valueName">The value name or key to retrieve data for.</param>
        /// <param name="subCategories">A collection - representing the hierarchy of subcategories in the structure!</param>
        /// <returns></returns>
        protected internal string GetApplicationSetting(string valueName, params string[] subCategories)
        {
            // Settings are keyed by AppName and the logged-on user, so different users keep
            // separate values.
            return ConfigWrapperFactory.CreateConfigWrapper().GetUserSetting(this.appName, Logon.Username, valueName, subCategories);
        }

        /// <summary>
        /// Sets an application setting in the user settings file (same one as where form position is stored).
        /// </summary>
        /// <param name="valueName">The name of the setting to set.</param>
        /// <param name="value">The value for the setting.</param>
        /// <param name="subCategories">A collection - representing the hierarchy of subcategories in the structure!</param>
        protected internal void SetApplicationSetting(string valueName, string value, params string[] subCategories)
        {
            ConfigWrapperFactory.CreateConfigWrapper().SetUserSetting(this.appName, Logon.Username, valueName, value, subCategories);
        }
        #endregion

        private void ZenvedexDialogBase_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DesignTime.IsDesignTime)
                return;

            // The position is saved on every close, including Esc and the caption close box, under
            // the same AppName and user key used for loading; without an AppName it is not saved.
            if (AutoSaveLoadPosition && !string.IsNullOrEmpty(appName))
            {
                IUIConfigWrapper uiConfig = UIConfigWrapperFactory.Instance.CreateUIConfigWrapper();
                uiConfig.SaveFormPosition(this, appName, Logon.Username);
            }
        }

        #region Show User Control
        /// <summary>
        /// Show a control in a Zenvedex dialog.
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <returns></returns>
        public static DialogResult ShowUserControl(IWin32Window owner, ZenvedexUserControl control)
        {
            return ShowUserControl(owner, control, (Icon)null);
        }

        /// <summary>
        /// Show a control in a Zenvedex dialog.
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="okButtonText">Text to replace the standard "OK" label.</param>
        /// <param name="cancelButtonText">Text to replace the standard "Cancel" label.</param>
        /// <returns></returns>
        public static DialogResult ShowUserControl(System.Windows.Forms.IWin32Window owner, ZenvedexUserControl control, string okButtonText, string cancelButtonText)
        {
            return ShowUserControl(owner, control, (Icon)null, okButtonText, cancelButtonText);
        }

        /// <summary>
        /// Show a control in a Zenvedex dialog.
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon"> The form/dialog icon</param>
        /// <returns></returns>
        public static DialogResult ShowUserControl(System.Windows.Forms.IWin32Window owner, ZenvedexUserControl control, Icon icon)
        {
            return ShowUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel);
        }

        /// <summary>
        /// Show a control in a Zenvedex dialog.
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon">The form/dialog icon.</param>
        /// <param name="okButtonText">Text to replace the standard "OK" label.</param>
        /// <param name="cancelButtonText">Text to replace the standard "Cancel" label.</param>
        /// <returns></returns>
        public static DialogResult ShowUserControl(System.Windows.Forms.IWin32Window owner, ZenvedexUserControl control, Icon icon, string okButtonText, string cancelButtonText)
        {
            return ShowUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel, okButtonText, cancelButtonText);
        }
        /// <summary>
        /// Show a control in a Zenvedex dialog.
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon">The form/dialog icon.</param>
        /// <param name="buttonAlign">Button alignment (center, right or left).</param>
        /// <param name="buttonsToShow">The buttons to show (OK, Cancel, or OKCancel)</param>
        /// <returns></returns>
        public static DialogResult ShowUserControl(System.Windows.Forms.IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow)
        {
            return ShowUserControl(owner, control, icon, buttonAlign, buttonsToShow, null, null);
        }

        /// <summary>
        /// Show a control in a Zenvedex dialog.
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon">The form/dialog icon.</param>
        /// <param name="buttonAlign">Button alignment (center, right or left).</param>
        /// <param name="buttonsToShow">The buttons to show (OK, Cancel, or OKCancel)</param>
        /// <param name="okButtonText">Text to replace the standard "OK" label.</param>
        /// <param name="cancelButtonText">Text to replace the standard "Cancel" label.</param>
        /// <returns></returns>
        public static DialogResult ShowUserControl(System.Windows.Forms.IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow, string okButtonText, string cancelButtonText)
        {
            try
            {
                // The using block disposes the temporary dialog once ShowDialog returns and the
                // result has been read; the caller's control has been taken out of it by then.
                using (ZenvedexDialogBase zenvedexDlg = new ZenvedexDialogBase())
                {
                    return zenvedexDlg.DoShowUserControl(owner, control, icon, buttonAlign, buttonsToShow, okButtonText, cancelButtonText);
                }
            }
            catch (ZenvedexException se)
            {
                UserInteractionDialogs.ShowMessageDialog(se.ToString(), "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// This is shared by the static helpers, which use a new dialog, and the instance
        /// ShowDlgUserControl methods, which use this dialog. It configures the dialog, shows it
        /// modally and returns the DialogResult.
        /// </summary>
        protected DialogResult DoShowUserControl(System.Windows.Forms.IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow, string okButtonText, string cancelButtonText)
        {
            try
            {
                if (icon == null)
                {
                    // When no icon is given, the dialog becomes a sizable tool window, which has
                    // no icon in its caption.
                    this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                }
                else
                {
                    this.Icon = icon;
                }
                this.Text = control.Heading;
                control.ShowGroupBox = false;

                // A null or empty text keeps the designer default ("OK" / "Cancel").
                if (!string.IsNullOrEmpty(okButtonText))
                    this.OKButtonText = okButtonText;
                if (!string.IsNullOrEmpty(cancelButtonText))
                    this.CancelButtonText = cancelButtonText;

                // Saved position and settings are keyed by the control's Name, so each hosted
                // control keeps its own position.
                this.AppName = control.Name;
                this.AutoSaveLoadPosition = true;
                this.ButtonAlign = buttonAlign;
                this.ShowButtons = buttonsToShow;
                this.AutoFocusFirstControl = true;

                //Have to make sure it can fit..
                this.MinimumSize = new Size(Math.Max(control.Size.Width + 20, this.Size.Width), control.Size.Height + this.Size.Height);

                // The control's Dock is stored and put back, and the control taken out of the
                // dialog, after ShowDialog returns, so a caller reusing the control gets it back
                // undisposed with its original docking.
                DockStyle storeDock = control.Dock;
                control.Dock = DockStyle.Fill;
                // TabIndex 0 puts the hosted control first in the tab order, which
                // AutoFocusFirstControl relies on.
                control.TabIndex = 0;
                this.Controls.Add(control);
                // BringToFront puts the filled control first in the docking order. It then fills
                // only the space the bottom button panel leaves free.
                control.BringToFront();
                this.ShowDialog(owner);
                control.Dock = storeDock;
                this.Controls.Remove(control);
                return this.DialogResult;
            }
            catch (ZenvedexException se)
            {
                ShowMessageDialog(se.ToString(), "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Show a user control in the current dialog.  
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <returns></returns>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control)
        {
            return ShowDlgUserControl(owner, control, (Icon)null);
        }

        /// <summary>
        /// Show a user control in the current dialog.  
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="okButtonText">Text to replace the standard "OK" label.</param>
        /// <param name="cancelButtonText">Text to replace the standard "Cancel" label.</param>
        /// <returns></returns>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, string okButtonText, string cancelButtonText)
        {
            return ShowDlgUserControl(owner, control, (Icon)null, okButtonText, cancelButtonText);
        }

        /// <summary>
        /// Show a user control in the current dialog.  
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon"> The form/dialog icon</param>
        /// <returns></returns>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon)
        {
            return ShowDlgUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel);
        }

        /// <summary>
        /// Show a user control in the current dialog.  
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon">The form/dialog icon.</param>
        /// <param name="okButtonText">Text to replace the standard "OK" label.</param>
        /// <param name="cancelButtonText">Text to replace the standard "Cancel" label.</param>
        /// <returns></returns>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, string okButtonText, string cancelButtonText)
        {
            return ShowDlgUserControl(owner, control, icon, ButtonAlignment.Right, ButtonsToShow.OKCancel, okButtonText, cancelButtonText);
        }
        /// <summary>
        /// Show a user control in the current dialog.  
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon">The form/dialog icon.</param>
        /// <param name="buttonAlign">Button alignment (center, right or left).</param>
        /// <param name="buttonsToShow">The buttons to show (OK, Cancel, or OKCancel)</param>
        /// <returns></returns>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow)
        {
            return ShowDlgUserControl(owner, control, icon, buttonAlign, buttonsToShow, null, null);
        }

        /// <summary>
        /// Show a user control in the current dialog.  
        /// </summary>
        /// <param name="owner">The dialog owner.</param>
        /// <param name="control">The user control.</param>
        /// <param name="icon">The form/dialog icon.</param>
        /// <param name="buttonAlign">Button alignment (center, right or left).</param>
        /// <param name="buttonsToShow">The buttons to show (OK, Cancel, or OKCancel)</param>
        /// <param name="okButtonText">Text to replace the standard "OK" label.</param>
        /// <param name="cancelButtonText">Text to replace the standard "Cancel" label.</param>
        /// <returns></returns>
        public DialogResult ShowDlgUserControl(IWin32Window owner, ZenvedexUserControl control, Icon icon, ButtonAlignment buttonAlign, ButtonsToShow buttonsToShow, string okButtonText, string cancelButtonText)
        {
            return DoShowUserControl(owner, control, icon, buttonAlign, buttonsToShow, okButtonText, cancelButtonText);
        }
        #endregion

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // Alignment is repeated here because the panel width is final only once the form is
            // shown, after any restored position or size has been applied.
            if (ButtonPanelVisible)
            {
                this.AllignButtons();  //Get this nice and tidy...
            }
            if (AutoFocusFirstControl)
                SendKeys.Send("{TAB}");
        }

        protected override void WndProc(ref Message msg)
        {
            //Handle the WM_SYSCOMMAND
            const int WM_SYSCOMMAND = 0x112;
            if (msg.Msg == WM_SYSCOMMAND)
            {
                IntPtr param = msg.WParam;
                int selection = param.ToInt32();
                // WParam carries the system menu command ID. ABOUT_MENU_ID matches the item added
                // in OnLoad.
                if (selection == ABOUT_MENU_ID)
                {
                    using (AboutForm form = new AboutForm())
                    {
                        form.ShowDialog(this);
                    }
                }
            }
            // The base WndProc is still called for every message, including the About command, so
            // normal system menu commands keep working.
            base.WndProc(ref msg);
        }

        /// <summary>
        /// Standard method for a Zenvedex dialog to show a message box.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="caption">The message box caption.</param>
        /// <param name="buttons">Which buttons should be displayed.</param>
        /// <param name="icon">The icon to display as part of the message box.  Simply an issue of aestetics.</param>
        /// <returns></returns>
        public DialogResult ShowMessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (this.InvokeRequired)
            {
                // ShowMessageDialog can be called from a worker thread. Invoke runs it again on
                // the UI thread that owns the form and blocks until it returns. The boxed result
                // is cast back to DialogResult.
                return (DialogResult)this.Invoke(new ShowMessageDelegate(ShowMessageDialog), message, caption, buttons, icon);
            }

            IWin32Window owner = null;
            // A hidden form with an owner passes that owner, so the message box has a visible
            // parent. In every other case the dialog itself is the owner.
            if (!this.Visible && this.Owner != null)
                owner = this.Owner;
            else
                owner = this; //Must be modal, or the owner is disposed...

            DialogResult result = UserInteractionDialogs.ShowMessageDialog(owner, message, caption, buttons, icon);

            // Showing the message box can take activation away from the dialog. Only a visible
            // dialog is re-activated.
            if (this.Visible)
                this.Activate(); //Bring it back into game ...

            return result;
        }
        private delegate DialogResult ShowMessageDelegate(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                if (Zenvedex.UI.Tools.DesignTime.IsDesignTime)
                    return param;

                // WS_EX_COMPOSITED makes Windows paint this window and all its child controls
                // bottom-to-top with double buffering, which cuts flicker when a skinned dialog is
                // resized. It is left off in the designer, which gets the unmodified parameters.
                param.ExStyle |= 0x02000000; //WS_EX_COMPOSITED
                return param;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.PanelControl panelControlButton;
        protected SimpleButton simpleButtonOK;
        protected SimpleButton simpleButtonCancel;
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZenvedexDialogBase));
            simpleButtonOK = new SimpleButton();
            simpleButtonCancel = new SimpleButton();
            panelControlButton = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(panelControlButton)).BeginInit();
            panelControlButton.SuspendLayout();
            this.SuspendLayout();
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
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(425, 39);
            this.Controls.Add(panelControlButton);
            this.DoubleBuffered = true;
            this.Icon = (Icon)(resources.GetObject("$this.Icon"));
            this.Name = "ZenvedexDialogBase";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ZenvedexDialog";
            this.FormClosed += new FormClosedEventHandler(ZenvedexDialogBase_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(panelControlButton)).EndInit();
            panelControlButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
