/*
 * Hosts BaseControl instances inside dock panels run by one dock manager, or inside separate
 * BaseForm windows, and guards closing against unsaved changes. ShowAsPanel creates each panel,
 * and ShowAsTab and the PanelOptions overload build on it. Panel creation, panel closing,
 * re-docking and resizing of this control all lead to ResizePanels, which splits the container's
 * height or width evenly among visible panels. Closing a panel, or a window opened by
 * ShowAsWindow, walks the contained controls through ValidateModifiedControls, which gathers
 * modified control names into a shared field; the form's prompt then decides whether to cancel.
 * The static IsPanelActive flag keeps ResizePanels idle until a panel is first created or closed
 * in any instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using Zenvedex.nTier.Framework.Client.Configuration;
using Zenvedex.nTier.Framework.Client.Dialogs;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.Framework.Client.UI.Controls;
using Zenvedex.nTier.Framework.Client.Common;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    [System.ComponentModel.DesignerCategory("Component")]
    public class DockContainer : BaseControl
    {
        #region private fields

        private IContainer components;
        /// <summary>
        /// Hosts every panel this container creates. Its Form is this control, so the panels are
        /// laid out inside it.
        /// </summary>
        private Zenvedex.nTier.Framework.Client.UI.Controls.DockManager baseDockManager;
        private string headerText = string.Empty;
        /// <summary>
        /// Buffer of modified control names filled by ValidateModifiedControls. Each close path
        /// clears it before filling it, then passes it to ShowIsModifiedMessage.
        /// </summary>
        private string modifiedControlNames = string.Empty;
        /// <summary>
        /// Static, so one value is shared by all DockContainer instances. It starts false, which
        /// keeps ResizePanels idle until a panel is created or closed, and nothing in this class
        /// sets it back to false.
        /// </summary>
        private static bool IsPanelActive;
        /// <summary>
        /// The last window opened by any ShowAsWindow overload. The close handlers prompt on it in
        /// preference to the panel's own form.
        /// </summary>
        private BaseForm currentBaseForm;

        #endregion

        #region public fields

        /// <summary>
        /// Raised by ShowAsPanel with a null sender once each panel is set up. The constructor
        /// subscribes DockContainer_DockPanelCreated, so every new panel triggers a resize.
        /// </summary>
        public event EventHandler DockPanelCreated;

        #endregion
        
        #region protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Creates the dock manager and attaches it to this control. The listed bar, status bar and
        /// ribbon types stay above docked panels in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.baseDockManager = new Zenvedex.nTier.Framework.Client.UI.Controls.DockManager();
            ((System.ComponentModel.ISupportInitialize)(this.baseDockManager)).BeginInit();
           
            this.SuspendLayout();
            this.baseDockManager.Form = this;
            this.baseDockManager.TopZIndexControls.AddRange(new String[] { "DevExpress.XtraBars.BarDockControl",
                                                                           "DevExpress.XtraBars.StandaloneBarDockControl",
                                                                           "System.Windows.Forms.StatusBar", 
                                                                           "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
                                                                           "DevExpress.XtraBars.Ribbon.RibbonControl" });
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DockContainer";
            this.Size = new System.Drawing.Size(429, 256);
            ((System.ComponentModel.ISupportInitialize)(this.baseDockManager)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Splits the container evenly among visible panels: top and bottom panels share its
        /// height, and all others share its width. With a 429x256 container and two visible top
        /// panels, each gets height 128; a single visible top panel takes the full 256. BeginUpdate
        /// and EndUpdate wrap each panel so its bounds, original size and size change together. Any
        /// exception ends the pass silently, leaving the panels handled so far resized.
        /// </summary>
        private void ResizePanels()
        {
            try
            {
                if (!IsPanelActive)
                {
                    return;
                }

                int verticalCount = 0;
                int horizontalCount = 0;

                int height = 0;
                int width = 0;
            
                #region get count from visble panels

                foreach (DockPanel panel in this.baseDockManager.Panels)
                {
                    if (panel.Visibility == DockVisibility.Visible)
                    {
                        if (panel.Dock == DevExpress.XtraBars.Docking.DockingStyle.Top
                            || panel.Dock == DevExpress.XtraBars.Docking.DockingStyle.Bottom)
                        {
                            verticalCount++;
                        }
                        else
                        {
                            horizontalCount++;
                        }
                    }
                }

                #endregion

                #region get size from container

                // The divisors are guarded, so with no visible panels of a kind the size stays 0;
                // it is only applied when that count is above 1. Three visible side panels in a
                // 429-wide container get 143 each.
                if (verticalCount != 0)
                {
                    height = this.Size.Height / verticalCount;
                }

                if (horizontalCount != 0)
                {
                    width = this.Size.Width / horizontalCount;
                }
                #endregion

                #region apply sizes

                foreach (DockPanel tempPanel in this.baseDockManager.Panels)
                {
                    tempPanel.DockManager.BeginUpdate();
                    if (tempPanel.Visibility == DockVisibility.Visible
                        && (tempPanel.Dock == DevExpress.XtraBars.Docking.DockingStyle.Top
                            || tempPanel.Dock == DevExpress.XtraBars.Docking.DockingStyle.Bottom))
                    {

                        if (verticalCount > 1)
                        {
                            tempPanel.Bounds = new Rectangle(tempPanel.Location.X, tempPanel.Location.Y, tempPanel.Width, height);
                            tempPanel.OriginalSize = new Size(tempPanel.Width, height);
                            tempPanel.Size = new Size(tempPanel.Width, height);
                        }
                        else
                        {

                            // A lone visible top or bottom panel stretches to the whole container
                            // height.
                            tempPanel.Bounds = new Rectangle(tempPanel.Location.X, tempPanel.Location.Y, tempPanel.Width, this.Size.Height);
                            tempPanel.OriginalSize = new Size(tempPanel.Width, this.Size.Height);
                            tempPanel.Size = new Size(tempPanel.Width, this.Size.Height);
                        }
                    }
                    else
                    {
                        // This branch takes every panel that is not a visible top or bottom panel,
                        // hidden ones included. Such panels get the shared width whenever more
                        // than one side panel is visible.
                        if (horizontalCount > 1)
                        {
                            tempPanel.Bounds = new Rectangle(tempPanel.Location.X, tempPanel.Location.Y, width, tempPanel.Height);
                            tempPanel.OriginalSize = new Size(width, tempPanel.Height);
                            tempPanel.Size = new Size(width, tempPanel.Height);
                        }
                    }
                    tempPanel.DockManager.EndUpdate();
                }
                #endregion

            }
            catch (Exception)
            {
            }
        }
      
        /// <summary>
        /// Only a panel whose state is Docked after the parent change causes a resize.
        /// </summary>
        private void dockPanel_ParentChanged(object sender, EventArgs e)
        {
            if ((sender as DockPanel).State == DevExpress.XtraBars.Docking.DockPanelState.Docked)
            {
                ResizePanels();
            }
        }

        /// <summary>
        /// A close also marks panels active, so the remaining panels are re-balanced over the freed
        /// space.
        /// </summary>
        private void dockPanel_ClosedPanel(object sender, DockPanelEventArgs e)
        {
            IsPanelActive = true;
            ResizePanels();
        }

        private void DockContainer_DockPanelCreated(object sender, EventArgs e)
        {
            IsPanelActive = true;
            ResizePanels();
        }

        /// <summary>
        /// Re-balances sizes after the user drops a panel in a new dock position.
        /// </summary>
        private void baseDockManager_EndDocking(object sender, EndDockingEventArgs e)
        {
            ResizePanels();
        }

        /// <summary>
        /// Subscribed to this control's own SizeChanged, because the dock manager's Form is this
        /// control, so panels follow container resizes.
        /// </summary>
        private void Form_SizeChanged(object sender, EventArgs e)
        {
            ResizePanels();
        }

        /// <summary>
        /// Cancels the close when the panel holds modified controls and the user cancels the
        /// unsaved changes prompt. The prompt is shown on the window opened by ShowAsWindow, or
        /// else on the panel's own window; the names are collected afresh for each close.
        /// </summary>
        private void dockPanel_ClosingPanel(object sender, DockPanelCancelEventArgs e)
        {
            DockPanel panelToClose = sender as DockPanel;
            if (panelToClose.Controls != null && panelToClose.Controls.Count > 0)
            {
                modifiedControlNames = string.Empty;
                ValidateModifiedControls(panelToClose.Controls);
                BaseForm form = currentBaseForm ?? panelToClose.FindForm() as BaseForm;
                if (form != null && form.ShowIsModifiedMessage(modifiedControlNames))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Close handler for windows from ShowAsWindow. The sender may be the BaseForm or a control
        /// collection; any other sender leaves the collection null, so nothing is reported.
        /// Cancelling only works when the arguments are FormClosingEventArgs. The container's Title
        /// is cleared on every call, whether or not the close is cancelled.
        /// </summary>
        private void baseForm_OnCloseEvent(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ControlCollection controls = null;
                if (sender is BaseForm)
                {
                    controls = (sender as XtraForm).Controls;
                }
                else if (sender is ControlCollection)
                {
                    controls = sender as ControlCollection;
                }

                modifiedControlNames = string.Empty;
                ValidateModifiedControls(controls);
                // Only the window recorded by the last ShowAsWindow call prompts; when none is
                // recorded, the close goes ahead.
                if (currentBaseForm != null && currentBaseForm.ShowIsModifiedMessage(modifiedControlNames))
                {
                    if (e is FormClosingEventArgs)
                    {
                        (e as FormClosingEventArgs).Cancel = true;
                    }
                }
            }
            this.Title = string.Empty;
        }

        /// <summary>
        /// Walks a control tree and records modified controls in modifiedControlNames, returning
        /// nothing. A modified control without a form appends "Name, ". A modified control inside a
        /// form replaces all text collected so far with that form's caption, so the result then
        /// names only the last such form.
        /// </summary>
        private void ValidateModifiedControls(ControlCollection controlCollection)
        {
            if (controlCollection != null)
            {
                foreach (Control controls in controlCollection)
                {
                    if (controls is BaseUserControl)
                    {
                        if ((controls as BaseUserControl).IsModified)
                        {
                            if (controls.FindForm() != null)
                            {
                                this.modifiedControlNames = controls.FindForm().Text;
                            }
                            else
                            {
                                this.modifiedControlNames = this.modifiedControlNames + controls.Name + ", ";
                            }
                        }
                        // A BaseUserControl has its own DockContainer. Each of its panels is
                        // checked through GetControlFromDockPanel, which looks at most two levels
                        // down.
                        ReadOnlyPanelCollection panelCollection = (controls as BaseUserControl).dockContainer.baseDockManager.Panels;

                        foreach (DockPanel panel in panelCollection)
                        {
                            BaseControl auxControl = GetControlFromDockPanel(panel);

                            if (auxControl != null && auxControl.IsModified)
                            {
                                if (auxControl.FindForm() != null)
                                {
                                    this.modifiedControlNames = auxControl.FindForm().Text;
                                }
                                else
                                {
                                    this.modifiedControlNames = this.modifiedControlNames + auxControl.Name + ", ";
                                }
                            }
                        }
                    }
                    else if (controls is BaseControl)
                    {
                        // Plain BaseControls are reported by Title rather than Name. UnSubscribe
                        // is set on every BaseControl visited, whether modified or not.
                        if ((controls as BaseControl).IsModified)
                        {
                            this.modifiedControlNames = this.modifiedControlNames + (controls as BaseControl).Title + ", ";
                        }

                        (controls as BaseControl).UnSubscribe = true;
                    }
                    // Recurses into each control's children, so a modified control nested under
                    // any of them is reported; a BaseUserControl's parts were checked through its
                    // panels above.
                    if (!(controls is BaseUserControl) && controls.Controls.Count > 0)
                    {
                        this.ValidateModifiedControls(controls.Controls);
                    }
                }
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Returns the first panel whose caption equals the title exactly, case included. Returns
        /// null for an empty title, no panels or no match.
        /// </summary>
        internal DockPanel FindDockPanelByTitle(string panelTitle)
        {
            DockPanel foundedPanel = null;
            if (!string.IsNullOrEmpty(panelTitle) && this.baseDockManager.Panels != null && this.baseDockManager.Panels.Count > 0)
            {
                foreach (DockPanel panel in this.baseDockManager.Panels)
                {
                    if (panelTitle == panel.Text)
                    {
                        foundedPanel = panel;
                        break;
                    }
                }
            }
            return foundedPanel;
        }
        #endregion
     
        #region Properties

        /// <summary>
        /// Write-only. True turns off hover-only captions and allows panel resizing; false does the
        /// opposite.
        /// </summary>
        public bool EnablePanelHeader 
        { 
            set
            {
                this.baseDockManager.DockingOptions.ShowCaptionOnMouseHover = !value;
                this.baseDockManager.EnablePanelResizing = value;
            }
        }

        /// <summary>
        /// Applies only to panels that already exist. Panels added later pick the setting up in
        /// ShowAsPanel, where a false value here also turns docking off for the added control.
        /// </summary>
        public override bool EnableDocking
        {
            get
            {
                return base.EnableDocking;
            }
            set
            {
                base.EnableDocking = value;
                if (baseDockManager != null && baseDockManager.Panels != null && baseDockManager.Panels.Count > 0)
                {
                    foreach (DockPanel panel in baseDockManager.Panels)
                    {
                        panel.Options.AllowDockBottom = value;
                        panel.Options.AllowDockFill = value;
                        panel.Options.AllowDockLeft = value;
                        panel.Options.AllowDockRight = value;
                        panel.Options.AllowDockTop = value;
                        panel.Options.AllowFloating = value;
                    }
                }
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// InitializeComponent must run first, because the subscriptions below need the dock
        /// manager it creates.
        /// </summary>
        public DockContainer()
        {
            this.InitializeComponent();
            baseDockManager.Form.SizeChanged += new EventHandler(Form_SizeChanged);
            this.baseDockManager.EndDocking += new EndDockingEventHandler(baseDockManager_EndDocking);
            this.DockPanelCreated += new EventHandler(DockContainer_DockPanelCreated);
        }
        
        #endregion

        #region public methods
        
        /// <summary>
        /// Adds the control as a new panel and, when a panel was already active, docks it as a tab
        /// beside that panel. DockAsTab places the previous panel in a tab container, so the
        /// previous panel's close and auto-hide button settings are saved first and copied to that
        /// container. With no active panel, the result is a plain top-docked panel.
        /// </summary>
        public DockPanel ShowAsTab(BaseControl control, TabsPosition tabPosition)
        {
            // The active panel is read before ShowAsPanel, which makes the first panel active.
            DockPanel prevDockPanel = this.baseDockManager.ActivePanel;
            DockPanel dockPanelChild = this.ShowAsPanel(control);
            if (prevDockPanel != null)
            {
                PanelOptions prevOptions = new PanelOptions();
                prevOptions.ShowAutoHideButton = prevDockPanel.Options.ShowAutoHideButton;
                prevOptions.ShowCloseButton = prevDockPanel.Options.ShowCloseButton;

                this.baseDockManager.ActivePanel.TabsPosition = tabPosition;
                dockPanelChild.DockAsTab(prevDockPanel);

                if (prevDockPanel.Parent is DockPanel)
                {
                    (prevDockPanel.Parent as DockPanel).Options.ShowAutoHideButton = prevOptions.ShowAutoHideButton;
                    (prevDockPanel.Parent as DockPanel).Options.ShowCloseButton = prevOptions.ShowCloseButton;
                }
            }
            return dockPanelChild;
        }

        /// <summary>
        /// With a target panel, the new panel joins it as a tab and the target gets the tab
        /// position. A null target falls back to tabbing beside the active panel.
        /// </summary>
        public DockPanel ShowAsTab(BaseControl control, TabsPosition tabPosition,DockPanel targetPanel)
        {
            DockPanel dockPanelChild = null;
            if(targetPanel!= null)
            {
                dockPanelChild = this.ShowAsPanel(control);

                targetPanel.TabsPosition = tabPosition;
                dockPanelChild.DockAsTab(targetPanel);
            }
            else
            {
                dockPanelChild = this.ShowAsTab(control, tabPosition);
            }
            return dockPanelChild;
        }

        /// <summary>
        /// Places the control in the given window, or in a new BaseForm when none is given, and
        /// records that window for the close prompts. A modeless window returns at once; a modal
        /// one blocks until it is closed. A null control does nothing.
        /// </summary>
        public void ShowAsWindow(BaseControl control, FormType formType, BaseForm baseForm)
        {
            if (control != null)
            {
                if (baseForm == null)
                {
                    baseForm = new BaseForm();
                }

                if (!string.IsNullOrEmpty(this.Title))
                {
                    headerText = this.Title;
                }

                baseForm.AddControl(control);
                baseForm.OnCloseEvent += new EventHandler(baseForm_OnCloseEvent);
                this.currentBaseForm = baseForm;
                if (formType == FormType.Modeless)
                {
                    baseForm.Show();
                    return;
                }
                baseForm.ShowDialog();
            }
        }

        /// <summary>
        /// Returns null without creating a window when the options or the control are null. A modal
        /// window is returned after it closes; a modeless one right after Show.
        /// </summary>
        public BaseForm ShowAsWindow(BaseControl control, FormOptions formOptions)
        {            
            if (formOptions == null)
            {
                return null;
            }

            if (control != null)
            {
                BaseForm frmBase = new BaseForm();
                frmBase.EnableCaptionPrefix = formOptions.EnableCaptionPrefix;

                if (!string.IsNullOrEmpty(formOptions.Title))
                {
                    // A title sets the window caption as well as headerText; an empty title leaves
                    // the caption unchanged.
                    headerText = frmBase.Text = formOptions.Title;
                }

                frmBase.AddControl(control);
                frmBase.OnCloseEvent += new EventHandler(baseForm_OnCloseEvent);
                this.currentBaseForm = frmBase;
                if (formOptions.TypeOfForm == FormType.Modeless)
                {
                    frmBase.Show();
                    
                    return frmBase;
                }
                frmBase.ShowDialog();
                return frmBase;
            }
            return null;
        }

        /// <summary>
        ///  this method is obsoleted, use overload method
        /// </summary>
        /// <param name="control"></param>
        /// <param name="formType"></param>
        /// <returns></returns>
        [Obsolete("this method is obsoleted, use overload method")]
        public BaseForm ShowAsWindow(BaseControl control, FormType formType)
        {
            // Creates a new BaseForm each time and returns it, after Show for modeless use or
            // after ShowDialog returns for modal use. A null control gives null.
            if (control != null)
            {
                BaseForm frmBase = new BaseForm();

                if (!string.IsNullOrEmpty(this.Title))
                {
                    headerText = this.Title;
                }

                frmBase.AddControl(control);
                frmBase.OnCloseEvent += new EventHandler(baseForm_OnCloseEvent);
                this.currentBaseForm = frmBase;
                if (formType == FormType.Modeless)
                {
                    frmBase.Show();
                }
                else
                {
                    frmBase.ShowDialog();
                }
                return frmBase;
            }
            return null;
        }
        
        /// <summary>
        /// Shows the control dockable in main container.
        /// </summary>
        /// <param name="control">BaseControl to show as dockpanel.</param>
        /// <param name="panelOptions">Title, dock style, buttons and target panel</param>
        /// <returns>DockPanel created</returns>
        public DockPanel ShowAsPanel(BaseControl control, PanelOptions panelOptions)
        {
            // Null options or a null control give null, and no panel is created.
            if (panelOptions != null && control != null)
            {
                DockPanel dockPanel = this.ShowAsPanel(control);

                // The target panel is used only when it is docked left or right. The Dock
                // assignment below still applies the requested style afterwards.
                if (panelOptions.TargetPanel != null)
                {
                    if (panelOptions.TargetPanel.Dock == DockingStyle.Right || panelOptions.TargetPanel.Dock == DockingStyle.Left)
                    {
                        dockPanel.DockTo(panelOptions.TargetPanel);
                    }
                }

                dockPanel.Text = panelOptions.Title;
                dockPanel.Dock = panelOptions.DockStyle;

                // For Fill, bounds start at the origin with the container's height and the panel's
                // current width. With a 429x256 container and a 200-wide panel, they become
                // (0,0,200,256).
                if (panelOptions.DockStyle == DockingStyle.Fill)
                {
                    int height = 0, width = 0;

                    height = this.Size.Height;
                    width = dockPanel.Size.Width;

                    if (dockPanel.Size.Width > this.Size.Width)
                    {
                        width = dockPanel.Size.Width;
                    }

                    dockPanel.Bounds = new Rectangle(0, 0, width, height);
                }

                dockPanel.Options.ShowCloseButton = panelOptions.ShowCloseButton;
                dockPanel.Options.ShowAutoHideButton = panelOptions.ShowAutoHideButton;

                return dockPanel;  
            }

            return null;
        }

        /// <summary>
        /// Show a control as docked panel.
        /// </summary>
        /// <param name="control">BaseControl to show as dockpanel.</param>
        /// <returns>DockPanel created</returns>
        public DockPanel ShowAsPanel(BaseControl control)
        {
            // Every panel starts docked at the top; callers such as the PanelOptions overload
            // change the style afterwards.
            DockPanel dockPanel = this.baseDockManager.AddPanel(DockingStyle.Top);
            
            // A container with docking disabled disables it on the control too, which then turns
            // off every dock and floating option for the panel.
            if (this.EnableDocking == false)
            {
                control.EnableDocking = this.EnableDocking;
            }
            
            if (control.EnableDocking == false)
            {
                dockPanel.Options.AllowDockBottom = false;
                dockPanel.Options.AllowDockFill = false;
                dockPanel.Options.AllowDockLeft = false;
                dockPanel.Options.AllowDockRight = false;
                dockPanel.Options.AllowDockTop = false;
                dockPanel.Options.AllowFloating = false;
            }
            
            control.Dock = System.Windows.Forms.DockStyle.Fill;

            dockPanel.Controls.Add(control);

            // The caption comes from Title, or from the control's Name when Title is empty, and is
            // also used as the panel Name. Each panel gets a new GUID ID.
            if (!string.IsNullOrEmpty(control.Title))
            {
                headerText = control.Title;
            }
            else
            {
                headerText = control.Name;
            }

            dockPanel.Text = headerText;
            dockPanel.Name = headerText;
            dockPanel.ID = System.Guid.NewGuid();

            if (this.baseDockManager.ActivePanel == null)
            {
                this.baseDockManager.ActivePanel = dockPanel;
            }

            // These handlers supply the unsaved-changes prompt, the resize after closing and the
            // resize after re-docking.
            dockPanel.ClosingPanel += new DockPanelCancelEventHandler(dockPanel_ClosingPanel);
            dockPanel.ClosedPanel += new DockPanelEventHandler(dockPanel_ClosedPanel);
            dockPanel.ParentChanged += new EventHandler(dockPanel_ParentChanged);

            // Raising the event runs DockContainer_DockPanelCreated, which marks panels active and
            // resizes all panels to include this one.
            if (this.DockPanelCreated != null)
            {
                this.DockPanelCreated(null, new EventArgs());
            }

            return dockPanel;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the BaseControl among the panel's children or grandchildren, or null for a null
        /// or empty panel. A direct child ends the search at once.
        /// </summary>
        public BaseControl GetControlFromDockPanel(DockPanel panel)
        {
            BaseControl controlTemp = null;

            if (panel != null && panel.Controls.Count > 0)
            {
                foreach (Control subControl in panel.Controls)
                {
                    if (subControl is BaseControl)
                    {
                        controlTemp = (BaseControl)subControl;
                        break;
                    }
                    else
                    {
                        foreach (Control c in subControl.Controls)
                        {
                            if (c is BaseControl)
                            {
                                controlTemp = (BaseControl)c;
                                // This break leaves only the inner loop, so later children are
                                // still examined and a later match replaces this one.
                                break;
                            }
                        }
                    }
                }
            }

            return controlTemp;
        }

        /// <summary>
        /// Collects one control per panel in the manager's panel order, skipping panels where
        /// GetControlFromDockPanel finds none.
        /// </summary>
        public List<BaseControl> GetControlsFromDockManager()
        {
            List<BaseControl> controls = new List<BaseControl>();
            BaseControl controlTemp = null;

            for (int i = 0; i < this.baseDockManager.Panels.Count; i++)
            {
                controlTemp = this.GetControlFromDockPanel(this.baseDockManager.Panels[i]);
                if (controlTemp != null)
                {
                    controls.Add(controlTemp);
                }
            }

            return controls;
        }
        #endregion
    }
}
