/*
 * Provides a base Windows Forms user control that wraps derived content in a DevExpress bar
 * manager, two collapsible information bars and a dock container, and sends default menu and
 * toolbar clicks to overridable methods. Each constructor runs the designer setup and then
 * ConfigureBaseUserControl. That method creates the dock container, builds the default File, Edit,
 * View and Help menus and hooks the information bars' size handlers. Close and Refresh clicks
 * raise their obsolete events before calling DoOnCloseClick and DoOnRefreshClick, while the base
 * DoOnSaveClick raises OnSaveClick itself. The save results decide whether IsModified is cleared,
 * and validation checks the docked BaseControls as well as the inherited child validation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.Dialogs;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.Framework.Client.UI.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    public class BaseUserControl : BaseControl
    {
        /// <summary>
        /// Owns the bar manager and image collection created in InitializeComponent; Dispose
        /// releases it only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private Zenvedex.nTier.Framework.Client.UI.Controls.InformationBar informationBarTop;
        private Zenvedex.nTier.Framework.Client.UI.Controls.InformationBar informationBarBottom;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupTop;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupBottom;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTop;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemBottom;
        /// <summary>
        /// Custom bar manager holding the main menu, tool bar and status bar; the Enable properties
        /// and the Add methods forward to it.
        /// </summary>
        protected Zenvedex.nTier.Framework.Client.UI.Controls.BarManager barManager;
        protected DevExpress.XtraBars.Bar barTools;
        protected DevExpress.XtraBars.Bar barMainMenu;
        protected DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Image list shared with the bar manager. Menu and toolbar items pick images by index into
        /// it, such as 0 for close, 1 for save, 2 for refresh, 15 for help and 17 for save and
        /// close, matching the key order set in InitializeComponent.
        /// </summary>
        public DevExpress.Utils.ImageCollection barItemImageCollection;
        /// <summary>
        /// Created in ConfigureBaseUserControl rather than by the designer, so it stays null until
        /// the constructor has run that call. Every ShowAs method and FindDockPanelByTitle delegate
        /// to it.
        /// </summary>
        public DockContainer dockContainer;

        protected delegate void SaveClickEventHandle();
        /// <summary>
        /// Set once the grid's multi-row context items have been added under Edit, so later Edit
        /// clicks do not add them again.
        /// </summary>
        private bool isSubMenusAdded;
        /// <summary>
        /// Raised by the base DoOnSaveClick; a derived override that does not call the base skips
        /// it.
        /// </summary>
        [Obsolete("this method is obsoleted,Override the virtual method DoOnSaveClick")]
        protected event SaveClickEventHandle OnSaveClick;
        /// <summary>
        /// Raised by the Refresh menu click before DoOnRefreshClick runs.
        /// </summary>
        [Obsolete("this method is obsoleted,Override the virtual method DoOnRefreshClick")]
        protected event EventHandler OnRefreshClick;
        /// <summary>
        /// Raised by the Close toolbar click before DoOnCloseClick runs.
        /// </summary>
        [Obsolete("this method is obsoleted,Override the virtual method DoOnCloseClick")]
        protected event EventHandler OnCloseClick;

        /// <summary>
        /// Designer setup has to run first, because ConfigureBaseUserControl adds the dock
        /// container to panelControl and configures barManager, both created there.
        /// </summary>
        public BaseUserControl()
            : base()
        {
            InitializeComponent();
            ConfigureBaseUserControl();
        }

        /// <summary>
        /// Same order as the parameterless constructor, with the controller handed to the base
        /// control.
        /// </summary>
        public BaseUserControl(MessageController controller)
            : base(controller)
        {
            InitializeComponent();
            ConfigureBaseUserControl();
        }

        #region "Abstract Properties"

        /// <summary>
        /// Enables/disables the MenuBar.
        /// </summary>
        protected bool EnableMenuBar
        {
            set
            {
                barManager.EnableMenuBar = value;
            }
        }

        /// <summary>
        /// Enables/disables the ToolBar
        /// </summary>
        protected bool EnableToolBar
        {
            set
            {
                barManager.EnableToolBar = value;
            }
        }

        /// <summary>
        /// enable default toolbar items for the control if this is true.
        /// </summary>
        internal bool EnableDefaultToolBarItems
        {
            // Each true assignment builds a new set of Save and Close, Save and Close buttons and
            // adds it to the toolbar; false does nothing and leaves existing items in place.
            set
            {
                if (value)
                {
                    ConstructDefaultToolBarItems();
                }
            }
        }

        /// <summary>
        /// Set a text in the StatusBar
        /// </summary>
        internal string SetStatusBarText
        {
            set
            {
                barManager.StatusBarText = value;
            }
        }
        /// <summary>
        /// if this is set to true, Panel Header will be visible, else not
        /// </summary>
        protected bool EnablePanelHeader
        {
            set
            {
                // Forwards to the dock container, so it only works after ConfigureBaseUserControl
                // has created it; that method sets it to true.
                dockContainer.EnablePanelHeader = value;
            }
        }
        /// <summary>
        /// Enables/disables the StatusBar .
        /// </summary>
        protected bool EnableStatusBar
        {
            set
            {
                barManager.EnableStatusBar = value;
            }
        }
        /// <summary>
        /// if this boolean value is set true, it will Enable Save And Close Button
        /// </summary>
        protected bool EnableSaveAndCloseButton
        {
            set
            {
                // barItemSaveClose exists only after the default toolbar items have been built
                // through EnableDefaultToolBarItems. Setting this earlier has no effect and is not
                // remembered.
                if (barItemSaveClose != null)
                {
                    if (value)
                    {
                        barItemSaveClose.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    }
                    else
                    {
                        barItemSaveClose.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    }
                }
            }
        }
        #endregion

        #region "User Methods"

        /// <summary>
        /// Show a message in the specified location.
        /// </summary>
        protected void ShowMessage(string message, MessageType type, BarIndexType barIndexType)
        {
            // Color.Empty remains for any message type not listed in the switch.
            System.Drawing.Color color = System.Drawing.Color.Empty;

            // A Warning takes ErrorMessageColor and an Alert takes WarningMessageColor;
            // Information and Success take the colors of the same name.
            switch (type)
            {
                case MessageType.Warning:
                    color = GlobalSettingsBase.ErrorMessageColor;
                    break;
                case MessageType.Information:
                    color = GlobalSettingsBase.InformationMessageColor;
                    break;
                case MessageType.Success:
                    color = GlobalSettingsBase.SuccessMessageColor;
                    break;
                case MessageType.Alert:
                    color = GlobalSettingsBase.WarningMessageColor;
                    break;
                default:
                    break;
            }

            // Any value other than Top goes to the bottom bar.
            if (barIndexType == BarIndexType.Top)
            {
                // Auto sizing is on when the message is set, and if the bar's size then changes,
                // informationBarTop_SizeChanged resizes its layout item to LayoutHeight. The group
                // is expanded at the end so the bar shows even when its size stayed the same.
                informationBarTop.AutoSizeInLayoutControl = true;
                informationBarTop.ShowMessage(message, type);
                informationBarTop.TextBackColor = color;
                this.layoutControlGroupTop.Expanded = true;
            }
            else
            {
                informationBarBottom.AutoSizeInLayoutControl = true;
                informationBarBottom.ShowMessage(message, type);
                informationBarBottom.TextBackColor = color;
                this.layoutControlGroupBottom.Expanded = true;
            }
        }

        /// <summary>
        /// Hide the Message Bar in the specified location.
        /// </summary>
        protected void HideMessage(BarIndexType barIndexType)
        {
            // Only collapses the group; the message is not cleared here and stays in the bar until
            // the next ShowMessage.
            if (barIndexType == BarIndexType.Top)
            {
                layoutControlGroupTop.Expanded = false;
            }
            else
            {
                layoutControlGroupBottom.Expanded = false;
            }
        }

        /// <summary>
        /// shows a control in a panel
        /// </summary>
        protected DockPanel ShowAsPanel(BaseControl baseControl)
        {
            DockPanel returnpanel = dockContainer.ShowAsPanel(baseControl);
            return returnpanel;
        }

        /// <summary>
        /// Shows a control in a dock Panel based on Panel options.
        /// </summary>
        protected DockPanel ShowAsPanel(BaseControl baseControl, PanelOptions panelOptions)
        {
            DockPanel returnpanel = dockContainer.ShowAsPanel(baseControl, panelOptions);
            return returnpanel;
        }

        /// <summary>
        /// shows a control as a tab.
        /// </summary>
        protected DockPanel ShowAsTab(BaseControl baseControl, TabsPosition tabsPosition)
        {
            DockPanel returnpanel = dockContainer.ShowAsTab(baseControl, tabsPosition);
            return returnpanel;
        }

        /// <summary>
        /// shows a control as a tab, with the tabs at the top.
        /// </summary>
        protected DockPanel ShowAsTab(BaseControl baseControl)
        {
            return ShowAsTab(baseControl, TabsPosition.Top);
        }

        /// <summary>
        /// shows a base control as a tab.
        /// </summary>
        protected DockPanel ShowAsTab(BaseControl baseControl, TabsPosition tabsPosition, DockPanel targetPanel)
        {
            DockPanel returnpanel = dockContainer.ShowAsTab(baseControl, tabsPosition, targetPanel);
            return returnpanel;
        }

        /// <summary>
        /// Shows a control in a basic form. 
        /// </summary>
        [Obsolete("this method is obsoleted, use overload method")]
        protected BaseForm ShowAsWindow(BaseControl baseControl, FormType formType)
        {
            BaseForm returnForm = dockContainer.ShowAsWindow(baseControl, formType);
            return returnForm;
        }

        /// <summary>
        /// Shows a control in a basic form. 
        /// </summary>
        [Obsolete("this method is obsoleted, use overload method")]
        protected BaseForm ShowAsWindow(BaseControl baseControl, FormOptions formOptions)
        {
            BaseForm returnForm = dockContainer.ShowAsWindow(baseControl, formOptions);
            return returnForm;
        }

        /// <summary>
        /// Shows a control in a basic form. 
        /// </summary>
        protected void ShowAsWindow(BaseControl baseControl, FormType formType, BaseForm baseform)
        {
            // Unlike the obsolete overloads, this one returns nothing and shows the control in the
            // form passed in.
            dockContainer.ShowAsWindow(baseControl, formType, baseform);
        }

        protected void AddMenuBarItems(List<BarItem> barItems, DisplayMenuType displayMenuType)
        {
            barManager.AddMenuBarItems(barItems, displayMenuType);
        }

        protected void AddToolBarItems(List<BarItem> barItems, DisplayMenuType displayMenuType)
        {
            barManager.AddToolBarItems(barItems, displayMenuType);
        }

        /// <summary>
        /// To find control inside Dock panel based on title of the panel
        /// </summary>
        protected DockPanel FindDockPanelByTitle(string panelTitle)
        {
            return dockContainer.FindDockPanelByTitle(panelTitle);
        }

        /// <summary>
        /// Check whether the values are valid or not.
        /// </summary>
        public override bool ValidateChildren()
        {
            // The non-short-circuit & makes the docked controls and the inherited child validation
            // both run even when the first returns false; the result is true only if both are
            // true.
            return InitChildControlValidation() & base.ValidateChildren();
        }
        #endregion


        /// <summary>
        /// Disposes the designer container, and with it the components registered on it, before the
        /// base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Component Designer generated code"

        /// <summary>
        /// Stacks the content inside layoutControl. The top information bar group sits at y 0 and
        /// the bottom one at y 23, each 23 high, and the panel follows at y 46 with height 279.
        /// That totals 325, the space left between the 51-pixel top bar dock and the 25-pixel
        /// bottom one in a 401-high control. The main menu starts hidden on row 0, the tool bar
        /// sits on row 1 and the status bar is docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseUserControl));
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.informationBarTop = new Zenvedex.nTier.Framework.Client.UI.Controls.InformationBar();
            this.informationBarBottom = new Zenvedex.nTier.Framework.Client.UI.Controls.InformationBar();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroupTop = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemTop = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupBottom = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemBottom = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.barManager = new Zenvedex.nTier.Framework.Client.UI.Controls.BarManager(this.components);
            this.barTools = new DevExpress.XtraBars.Bar();
            this.barMainMenu = new DevExpress.XtraBars.Bar();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barItemImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barItemImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.panelControl);
            this.layoutControl.Controls.Add(this.informationBarTop);
            this.layoutControl.Controls.Add(this.informationBarBottom);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 51);
            this.layoutControl.Margin = new System.Windows.Forms.Padding(0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.Root = this.layoutControlGroup1;
            this.layoutControl.Size = new System.Drawing.Size(690, 325);
            this.layoutControl.TabIndex = 1;
            this.layoutControl.Text = "layoutControl1";
            // 
            // panelControl
            // 
            this.panelControl.Location = new System.Drawing.Point(0, 46);
            this.panelControl.Margin = new System.Windows.Forms.Padding(0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(690, 279);
            this.panelControl.TabIndex = 5;
            // 
            // informationBarTop
            // 
            this.informationBarTop.AllowHtmlString = true;
            this.informationBarTop.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.informationBarTop.Location = new System.Drawing.Point(0, 0);
            this.informationBarTop.Name = "informationBarTop";
            this.informationBarTop.Size = new System.Drawing.Size(690, 23);
            this.informationBarTop.StyleController = this.layoutControl;
            this.informationBarTop.TabIndex = 4;
            this.informationBarTop.OnCloseEvent += new System.EventHandler(this.informationBar1_OnCloseEvent);
            // 
            // informationBarBottom
            // 
            this.informationBarBottom.AllowHtmlString = true;
            this.informationBarBottom.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.informationBarBottom.Location = new System.Drawing.Point(0, 23);
            this.informationBarBottom.Name = "informationBarBottom";
            this.informationBarBottom.Size = new System.Drawing.Size(690, 23);
            this.informationBarBottom.StyleController = this.layoutControl;
            this.informationBarBottom.TabIndex = 4;
            this.informationBarBottom.OnCloseEvent += new System.EventHandler(this.informationBar2_OnCloseEvent);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroupTop,
            this.layoutControlGroupBottom,
            this.layoutControlItem2});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(690, 325);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroupTop
            // 
            this.layoutControlGroupTop.CustomizationFormText = "layoutControlGroup2";
            this.layoutControlGroupTop.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroupTop.ExpandButtonVisible = true;
            this.layoutControlGroupTop.GroupBordersVisible = false;
            this.layoutControlGroupTop.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemTop});
            this.layoutControlGroupTop.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupTop.Name = "layoutControlGroup2";
            this.layoutControlGroupTop.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroupTop.Size = new System.Drawing.Size(690, 23);
            this.layoutControlGroupTop.Text = "layoutControlGroup2";
            // 
            // layoutControlItemTop
            // 
            this.layoutControlItemTop.AppearanceItemCaption.Options.UseImage = true;
            this.layoutControlItemTop.Control = this.informationBarTop;
            this.layoutControlItemTop.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemTop.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemTop.MinSize = new System.Drawing.Size(139, 17);
            this.layoutControlItemTop.Name = "layoutControlItem1";
            this.layoutControlItemTop.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItemTop.Size = new System.Drawing.Size(690, 23);
            this.layoutControlItemTop.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemTop.Text = "layoutControlItem1";
            this.layoutControlItemTop.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemTop.TextToControlDistance = 0;
            this.layoutControlItemTop.TextVisible = false;
            // 
            // layoutControlGroupBottom
            // 
            this.layoutControlGroupBottom.CustomizationFormText = "layoutControlGroup3";
            this.layoutControlGroupBottom.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroupBottom.ExpandButtonVisible = true;
            this.layoutControlGroupBottom.GroupBordersVisible = false;
            this.layoutControlGroupBottom.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemBottom});
            this.layoutControlGroupBottom.Location = new System.Drawing.Point(0, 23);
            this.layoutControlGroupBottom.Name = "layoutControlGroup3";
            this.layoutControlGroupBottom.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroupBottom.Size = new System.Drawing.Size(690, 23);
            this.layoutControlGroupBottom.Text = "layoutControlGroup3";
            // 
            // layoutControlItemBottom
            // 
            this.layoutControlItemBottom.AppearanceItemCaption.Options.UseImage = true;
            this.layoutControlItemBottom.Control = this.informationBarBottom;
            this.layoutControlItemBottom.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItemBottom.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemBottom.MinSize = new System.Drawing.Size(139, 17);
            this.layoutControlItemBottom.Name = "layoutControlItem3";
            this.layoutControlItemBottom.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItemBottom.Size = new System.Drawing.Size(690, 23);
            this.layoutControlItemBottom.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemBottom.Text = "layoutControlItem3";
            this.layoutControlItemBottom.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemBottom.TextToControlDistance = 0;
            this.layoutControlItemBottom.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panelControl;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 46);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.Size = new System.Drawing.Size(690, 279);
            this.layoutControlItem2.Text = "layoutControlItem2";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // barManager
            // 
            this.barManager.BarImageCollection = null;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barTools,
            this.barMainMenu,
            this.barStatus});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.MainMenu = this.barMainMenu;
            this.barManager.MaxItemId = 3;
            this.barManager.StatusBar = this.barStatus;
            this.barManager.ToolBar = this.barTools;
            // 
            // barTools
            // 
            this.barTools.BarName = "Tools";
            this.barTools.DockCol = 0;
            this.barTools.DockRow = 1;
            this.barTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTools.OptionsBar.UseWholeRow = true;
            this.barTools.Text = "Tools";
            // 
            // barMainMenu
            // 
            this.barMainMenu.BarName = "Main menu";
            this.barMainMenu.DockCol = 0;
            this.barMainMenu.DockRow = 0;
            this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainMenu.OptionsBar.MultiLine = true;
            this.barMainMenu.OptionsBar.UseWholeRow = true;
            this.barMainMenu.Text = "Main menu";
            this.barMainMenu.Visible = false;
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status bar";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            this.barStatus.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(690, 51);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 376);
            this.barDockControlBottom.Size = new System.Drawing.Size(690, 25);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 51);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 325);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(690, 51);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 325);
            // 
            // barItemImageCollection
            // 
            this.barItemImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("barItemImageCollection.ImageStream")));
            this.barItemImageCollection.Images.SetKeyName(0, "Zenvedex.nTier.Framework.Client.Close16.png");
            this.barItemImageCollection.Images.SetKeyName(1, "Zenvedex.nTier.Framework.Client.Save16.png");
            this.barItemImageCollection.Images.SetKeyName(2, "Zenvedex.nTier.FrameWork.Client.Refresh16.png");
            this.barItemImageCollection.Images.SetKeyName(3, "Zenvedex.nTier.FrameWork.Client..Filter16.png");
            this.barItemImageCollection.Images.SetKeyName(4, "Zenvedex.nTier.FrameWork.Client.Copy16.png");
            this.barItemImageCollection.Images.SetKeyName(5, "Zenvedex.nTier.FrameWork.Client.Cut16.png");
            this.barItemImageCollection.Images.SetKeyName(6, "Zenvedex.nTier.FrameWork.Client.Export.CSV16.png");
            this.barItemImageCollection.Images.SetKeyName(7, "Zenvedex.nTier.FrameWork.Client.Export.PDF16.png");
            this.barItemImageCollection.Images.SetKeyName(8, "Zenvedex.nTier.FrameWork.Client.Export.RTF16.png");
            this.barItemImageCollection.Images.SetKeyName(9, "Zenvedex.nTier.FrameWork.Client.Export.XLS16.png");
            this.barItemImageCollection.Images.SetKeyName(10, "Zenvedex.nTier.FrameWork.Client.Export16.png");
            this.barItemImageCollection.Images.SetKeyName(11, "Zenvedex.nTier.FrameWork.Client.Paste16.png");
            this.barItemImageCollection.Images.SetKeyName(12, "Zenvedex.nTier.FrameWork.Client.SelectAll16.png");
            this.barItemImageCollection.Images.SetKeyName(13, "Zenvedex.nTier.FrameWork.Client.ClearSelection16.png");
            this.barItemImageCollection.Images.SetKeyName(14, "Zenvedex.nTier.FrameWork.Client.Undo16.png");
            this.barItemImageCollection.Images.SetKeyName(15, "Zenvedex.nTier.FrameWork.Client.Help16.png");
            this.barItemImageCollection.Images.SetKeyName(16, "Zenvedex.nTier.FrameWork.Client.About16.png");
            this.barItemImageCollection.Images.SetKeyName(17, "Zenvedex.nTier.FrameWork.Client.SaveAndClose16.png");
            // 
            // BaseUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Name = "BaseUserControl";
            this.Size = new System.Drawing.Size(690, 401);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barItemImageCollection)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region "Overidable methods"

        /// <summary>
        /// This method will be called when clicked on Help - View Help Menu.
        /// This method should be overriden by the derived class if only one Html Help File present.
        /// </summary>
        protected virtual void OnViewHelpClick(string HelpFileFolder, string HelpFileName, string HelpNavigator)
        {
            // The path climbs two folders above the startup folder. With a startup path of
            // C:\App\bin\Debug, folder Help and file Main.chm, it resolves to
            // C:\App\Help\Main.chm.
            try
            {
                string fileName = string.Format(@"{0}\..\..\{1}\{2}", Application.StartupPath, HelpFileFolder, HelpFileName);

                // A missing file gives an information box, and any exception from building the
                // path or showing help is caught and turned into an error box, so callers never
                // see it.
                if (System.IO.File.Exists(fileName))
                {
                    // The help window is owned by the form containing this control, as returned by
                    // FindParentForm.
                    Help.ShowHelp(FindParentForm(this), fileName, HelpNavigator);
                }
                else
                {
                    XtraMessageBox.ShowMessageBox("Help file not found.", "Help file", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {
                XtraMessageBox.ShowMessageBox("Error occurred while loading the help file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This method will be called when clicked on Help - View Help Menu. 
        /// This method should be overriden by the derived class.
        /// 
        /// This method will display the Html Help File present in the Help folder.
        /// </summary>
        protected virtual void OnViewHelpClick(string HelpFileName, string HelpNavigator)
        {
            try
            {
                // Same lookup as the three-argument overload, but the folder comes from
                // StringConstants.Help.HelpFileFolder; the View Help menu handler calls only the
                // three-argument overload.
                string fileName = string.Format(@"{0}\..\..\{1}\{2}", Application.StartupPath, StringConstants.Help.HelpFileFolder, HelpFileName);

                if (System.IO.File.Exists(fileName))
                {
                    Help.ShowHelp(FindParentForm(this), fileName, HelpNavigator);
                }
                else
                {
                    XtraMessageBox.ShowMessageBox("Help file not found.", "Help file", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {
                XtraMessageBox.ShowMessageBox("Error occurred while loading the help file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This method will be called when clicked on Help - About Menu. 
        /// This method should be overriden by the derived class.
        /// </summary>
        protected virtual void OnAboutHelpClick()
        {
        }

        /// <summary>
        /// Handle Save Click Event, This method will be called when user 
        /// clicked on Save Button. <br/>
        /// </summary>
        protected virtual bool DoOnSaveClick()
        {
            // Raises the obsolete event when it has subscribers but always returns false. Save
            // therefore leaves IsModified set, and Save and Close never closes, unless a derived
            // class overrides this and returns true.
            if (OnSaveClick != null)
            {
                this.OnSaveClick();
            }
            return false;
        }

        /// <summary>
        /// Handles Refresh Button Click, This method will be called when user 
        /// clicked on Refresh button. 
        /// </summary>
		protected virtual bool DoOnRefreshClick()
        {
            // The Refresh handler ignores this result.
            return false;
        }

        /// <summary>
        /// Handles Close Button Click, This method will be called when user 
        /// clicked on Close button. 
        /// </summary>
		protected virtual bool DoOnCloseClick()
        {
            // The form is read before CloseForm runs, and ModifiedResult is checked on that
            // reference afterwards. Only a BaseForm whose result is Yes triggers DoOnSaveClick,
            // and its result becomes the return value.
            Form form = Form;
            CloseForm();

            if (form != null && form is BaseForm)
            {
                if ((form as BaseForm).ModifiedResult == System.Windows.Forms.DialogResult.Yes)
                {
                    return DoOnSaveClick();
                }
            }
            return false;
        }

        #endregion

        private void ConfigureBaseUserControl()
        {
            // The dock container fills panelControl, which layoutControlItem2 places below the two
            // information bars.
            dockContainer = new DockContainer();
            dockContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl.Controls.Add(dockContainer);

            // Defaults are menu bar off and status and tool bars on; derived classes change them
            // through the Enable properties.
            barManager.EnableMenuBar = false;
            barManager.EnableStatusBar = true;
            barManager.EnableToolBar = true;

            // Both information bars start collapsed until ShowMessage expands one.
            layoutControlGroupTop.Expanded = false;
            layoutControlGroupBottom.Expanded = false;

            // Construct default Menu bar items.
            ConstructDefaultMenuBarItems();

            // Set bar item image collection to the barmanager.
            this.barManager.BarImageCollection = barItemImageCollection;

            // Hooked after the groups are collapsed; from here on, any size change of a bar
            // expands its group again.
            this.informationBarTop.SizeChanged += new System.EventHandler(informationBarTop_SizeChanged);
            this.informationBarBottom.SizeChanged += new System.EventHandler(informationBarBottom_SizeChanged);

            // Goes through the property so the dock container's header setting is applied now that
            // the container exists.
            EnablePanelHeader = true;
        }

        #region "Toolbar and Menu"

        private DevExpress.XtraBars.BarButtonItem barItemSaveClose;

        private void ConstructDefaultToolBarItems()
        {
            List<BarItem> toolBarItems = new List<BarItem>();

            // Save and Close uses Alt+S and image 17, and Save uses Ctrl+S and image 1. Close has
            // no shortcut, uses image 0 and has MergeOrder 99 against 1 for the two save buttons.
            barItemSaveClose = new DevExpress.XtraBars.BarButtonItem(this.barManager, BarManagerConstants.SaveClose);
            barItemSaveClose.Description = "Save and close the active window ";
            barItemSaveClose.Hint = "Save And Close";
            barItemSaveClose.Id = 0;
            barItemSaveClose.MergeOrder = 1;
            barItemSaveClose.MergeType = DevExpress.XtraBars.BarMenuMerge.Add;
            barItemSaveClose.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            barItemSaveClose.ImageIndex = 17;
            barItemSaveClose.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Alt);
            // Kept in a field, unlike the other two items, so EnableSaveAndCloseButton can show or
            // hide it later.
            barItemSaveClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSaveClose_ItemClick);
            barItemSaveClose.Name = BarManagerConstants.SaveCloseBarName;


            DevExpress.XtraBars.BarButtonItem barItemSave = new DevExpress.XtraBars.BarButtonItem(this.barManager, BarManagerConstants.Save);
            barItemSave.Description = "Saves the active window";
            barItemSave.Hint = "Save";
            barItemSave.Id = 0;
            barItemSave.MergeOrder = 1;
            barItemSave.MergeType = DevExpress.XtraBars.BarMenuMerge.Add;
            barItemSave.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            barItemSave.ImageIndex = 1;
            barItemSave.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control);
            barItemSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemSave_ItemClick);
            barItemSave.Name = BarManagerConstants.SaveBarName;

            DevExpress.XtraBars.BarButtonItem barItemClose = new DevExpress.XtraBars.BarButtonItem(this.barManager, BarManagerConstants.Close);
            barItemClose.Description = "Closes the active window.";
            barItemClose.Hint = "Close";
            barItemClose.Id = 1;
            barItemClose.MergeOrder = 99;
            barItemClose.MergeType = DevExpress.XtraBars.BarMenuMerge.Add;
            barItemClose.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barItemClose.ImageIndex = 0;
            barItemClose.Name = BarManagerConstants.CloseBarName;
            barItemClose.ItemClick += new ItemClickEventHandler(this.barItemClose_ItemClick);

            toolBarItems.Add(barItemSaveClose);
            toolBarItems.Add(barItemSave);
            toolBarItems.Add(barItemClose);
            // Images is set to the same collection used for BarImageCollection, so ImageIndex
            // values such as 17 refer to its entries.
            barManager.Images = barItemImageCollection;
            this.barManager.ToolBar.AddItems(toolBarItems.ToArray());
        }

        /// <summary>
        /// Builds four top-level menus in the order File, Edit, View, Help. File holds Exit, View
        /// holds Refresh on Ctrl+R, and Help holds View Help on F1, then About after a separator.
        /// Edit starts empty until mEdit_ItemClick fills it.
        /// </summary>
        private void ConstructDefaultMenuBarItems()
        {
            List<BarItem> menuBarItems = new List<BarItem>();

            //------------------ File Bar--------------------------------
            BarSubItem barFile = new BarSubItem(); ;
            BarButtonItem barMenuBarExit = new BarButtonItem();
            barMenuBarExit.Caption = BarManagerConstants.Exit;
            barMenuBarExit.Id = 1;
            barMenuBarExit.Name = BarManagerConstants.ExitBarName;
            barMenuBarExit.MergeOrder = 99;
            barMenuBarExit.Hint = "Exit";
            barMenuBarExit.ImageIndex = 0;
            barMenuBarExit.ItemClick += new ItemClickEventHandler(this.barButtonItemExit_ItemClick);
            barMenuBarExit.Description = "Exit the current window.";
            barFile.Caption = BarManagerConstants.File;
            barFile.Id = 0;
            barFile.MergeOrder = 0;
            barFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barMenuBarExit) });
            barFile.Name = BarManagerConstants.FileBarName;

            //------------------ Edit Bar--------------------------------
            BarSubItem barEdit = new BarSubItem(); ;
            barEdit.Caption = BarManagerConstants.Edit;
            barEdit.Id = 1;
            barEdit.MergeOrder = 1;
            // Clicking Edit is what adds the grid's multi-row items beneath it, on the first
            // qualifying click only.
            barEdit.ItemClick += new ItemClickEventHandler(this.mEdit_ItemClick);
            barEdit.Name = BarManagerConstants.EditBarName;

            //------------------View Bar--------------------------------
            BarSubItem barView = new BarSubItem(); ;
            BarButtonItem barMenuBarRefresh = new BarButtonItem();
            barMenuBarRefresh.Caption = BarManagerConstants.Refresh;
            barMenuBarRefresh.Description = "Refresh the active control";
            barMenuBarRefresh.Id = 5;
            barMenuBarRefresh.Name = BarManagerConstants.RefreshBarName;

            barMenuBarRefresh.ImageIndex = 2;
            barMenuBarRefresh.ItemShortcut = new BarShortcut(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control);
            barMenuBarRefresh.ItemClick += new ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);

            barView.Caption = BarManagerConstants.View;
            barView.Id = 2;
            barView.MergeOrder = 2;
            barView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barMenuBarRefresh) }); ;
            barView.Name = BarManagerConstants.ViewBarName;

            //------------------Help Bar--------------------------------
            BarSubItem barHelp = new BarSubItem(); ;
            BarButtonItem barButtonViewHelp = new BarButtonItem();
            barButtonViewHelp.Caption = BarManagerConstants.ViewHelp;
            barButtonViewHelp.Id = 6;
            barButtonViewHelp.ImageIndex = 15;
            barButtonViewHelp.Name = BarManagerConstants.ViewHelpBarName;
            barButtonViewHelp.Hint = " ";
            barButtonViewHelp.ItemShortcut = new BarShortcut(System.Windows.Forms.Keys.F1);
            barButtonViewHelp.ItemClick += new ItemClickEventHandler(this.barButtonItemViewHelp_ItemClick);

            BarButtonItem barButtonAbout = new BarButtonItem();
            barButtonAbout.Caption = BarManagerConstants.About;
            barButtonAbout.Description = "Displays the description of this program.";
            barButtonAbout.Id = 7;
            barButtonAbout.Name = BarManagerConstants.AboutBarName;
            barButtonAbout.Hint = " ";
            barButtonAbout.ItemClick += new ItemClickEventHandler(this.barButtonItemAbout_ItemClick);

            barHelp.Caption = BarManagerConstants.Help;
            barHelp.Id = 99;
            barHelp.MergeOrder = 99;
            barHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonViewHelp), new LinkPersistInfo(barButtonAbout, true) });
            barHelp.Name = BarManagerConstants.HelpBarName;


            // Only the leaf buttons are registered in the manager's Items here; the four submenus
            // go in through MainMenu.AddItems below.
            this.barManager.Items.AddRange(new BarItem[] { barMenuBarExit, barMenuBarRefresh, barButtonViewHelp, barButtonAbout });


            menuBarItems.Add(barFile);
            menuBarItems.Add(barEdit);
            menuBarItems.Add(barView);            
            menuBarItems.Add(barHelp);

            this.barManager.Images = this.barItemImageCollection;

            this.barManager.MainMenu.AddItems(menuBarItems.ToArray());
        }
        #endregion

        /// <summary>
        /// To initalise the validation for child controls.
        /// </summary>
        private bool InitChildControlValidation()
        {
            // Every docked BaseControl is validated, even after one has failed, before the base
            // ValidateChildren runs. A null list is skipped; the result is false when any failed.
            bool valid = true;
            List<BaseControl> baseControls = dockContainer.GetControlsFromDockManager();

            if (baseControls != null)
            {
                foreach (BaseControl control in baseControls)
                {
                    valid &= control.Validate();
                }
            }
            return valid;
        }

        private void barButtonItemAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            OnAboutHelpClick();
        }

        private void barButtonItemViewHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passes empty folder, file and navigator strings, so the base overload builds a path
            // that ends at a folder. File.Exists is false for it, and the not-found box appears
            // unless a derived class overrides the three-argument method.
            OnViewHelpClick(string.Empty, string.Empty, string.Empty);
        }

        private void mEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (barMainMenu.Visible)
            {
                // The control is cast to MainControl to reach its grid; items are added only if
                // that grid allows multiple selection.
                GridControl grid = ((MainControl)this).GridControl;

                if (grid != null && grid.AllowSelectMultiple && !isSubMenusAdded)
                {
                    List<BarItem> barItems = grid.GetPopupContextMenuItems(RowSelectionType.MultipleRow);
                    // The Edit submenu is located by its caption "&Edit" before the grid's items
                    // are attached to it.
                    BarItem barItem = barManager.GetBarItemByCaption("&Edit");

                    barManager.AddMenuSubBarItems(barItem, barItems);

                    isSubMenusAdded = true;
                }
            }
        }

        private void informationBar1_OnCloseEvent(object sender, EventArgs e)
        {
            // Closing the top bar from its own close button collapses its group, the same as
            // HideMessage with Top.
            layoutControlGroupTop.Expanded = false;
        }

        private void informationBar2_OnCloseEvent(object sender, EventArgs e)
        {
            // Bottom counterpart: closing the bar collapses its group, as HideMessage does for any
            // non-Top value.
            layoutControlGroupBottom.Expanded = false;
        }

        private void barItemSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            // && stops at a failed Validate, so DoOnSaveClick does not run; IsModified is cleared
            // only when the save returns true.
            if (Validate() && DoOnSaveClick())
            {
                this.IsModified = false;                
            }
        }

        private void barItemClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The obsolete event runs first; DoOnCloseClick then closes the form, and its result
            // is ignored here.
            if (OnCloseClick != null)
            {
                OnCloseClick(sender, e);
            }
            DoOnCloseClick();
        }

        private void barButtonItemExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Exit closes the form directly, skipping DoOnCloseClick and the save check it holds.
            CloseForm();
        }

        private void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same order as Close: the obsolete event first, then DoOnRefreshClick.
            if (OnRefreshClick != null)
            {
                OnRefreshClick(sender, e);
            }
            DoOnRefreshClick();
        }

        /// <summary>
        /// The window closes only after a save that succeeds. The close path runs DoOnCloseClick,
        /// which saves again only when a docked part is still modified and its prompt gets Yes.
        /// </summary>
        private void barItemSaveClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Validate() && DoOnSaveClick())
            {
                IsModified = false;
                DoOnCloseClick();
            }
        }

        private void informationBarBottom_SizeChanged(object sender, EventArgs e)
        {
            // The minimum height follows the bar's LayoutHeight while the width minimum stays at
            // 139, as in the designer. The group is expanded before the item is resized to that
            // height.
            layoutControlItemBottom.MinSize = new System.Drawing.Size(139, informationBarBottom.LayoutHeight);
            layoutControlGroupBottom.Expanded = true;
            layoutControlItemBottom.Size = new System.Drawing.Size(layoutControlItemBottom.Width, informationBarBottom.LayoutHeight);
        }

        private void informationBarTop_SizeChanged(object sender, EventArgs e)
        {
            // Top counterpart of the bottom handler: any size change re-expands the group, even
            // one not caused by ShowMessage.
            layoutControlItemTop.MinSize = new System.Drawing.Size(139, informationBarTop.LayoutHeight);
            layoutControlGroupTop.Expanded = true;
            layoutControlItemTop.Size = new System.Drawing.Size(layoutControlItemTop.Width, informationBarTop.LayoutHeight);
        }
    }
}
