// Stand-in for DevExpress (DevExpress.XtraBars.Docking), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>
    /// A panel docked on a side of the DockManager's form (or filling it), with a caption that
    /// shows its Text and a close button. The inner edge can be dragged to resize it, and a right
    /// click on the caption offers the allowed dock positions. Panels docked as tabs live in the
    /// TabControl of a container panel.
    /// </summary>
    public class DockPanel : Control
    {
        private const int CaptionHeight = 20;
        private const int GripSize = 4;

        private DockManager dockManager;
        private DockingStyle dock = DockingStyle.Left;
        private DockVisibility visibility = DockVisibility.Visible;
        private TabsPosition tabsPosition = TabsPosition.Bottom;
        private bool resizing;
        private Point resizeStart;
        private Size resizeStartSize;
        private Padding frame;
        // The width callers give while the panel is docked to a side; the width a Top or Bottom
        // dock stretches it to is not kept, so a panel moved to a side takes its own width back.
        private int sideWidth = 200;

        internal DockPanel TabContainer;
        internal TabControl Tabs;
        internal readonly List<DockPanel> TabPanels = new List<DockPanel>();

        public DockPanel()
        {
            Options = new DockPanelOptions(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Size = new Size(200, 200);
        }

        internal DockPanel(DockManager manager)
            : this()
        {
            dockManager = manager;
        }

        public event DockPanelCancelEventHandler ClosingPanel;

        public event DockPanelEventHandler ClosedPanel;

        public DockManager DockManager
        {
            get { return dockManager; }
        }

        public DockPanelOptions Options { get; private set; }

        public DockPanelState State
        {
            get { return DockPanelState.Docked; }
        }

        public Guid ID { get; set; }

        /// <summary>Size to go back to when the panel is docked again.</summary>
        public Size OriginalSize { get; set; }

        public TabsPosition TabsPosition
        {
            set
            {
                tabsPosition = value;
                if (Tabs != null)
                {
                    Tabs.Alignment = ToAlignment(value);
                }
                else if (TabContainer != null)
                {
                    TabContainer.TabsPosition = value;
                }
            }
        }

        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value)
                {
                    return;
                }
                visibility = value;
                if (TabContainer != null)
                {
                    TabContainer.RefreshTabs();
                }
                else
                {
                    base.Visible = value == DockVisibility.Visible;
                }
                if (value == DockVisibility.Hidden && dockManager != null && dockManager.ActivePanel == this)
                {
                    dockManager.ActivePanel = null;
                }
            }
        }

        /// <summary>The side the panel is docked to.</summary>
        public new DockingStyle Dock
        {
            get { return TabContainer != null ? DockingStyle.Fill : dock; }
            set
            {
                dock = value;
                if (TabContainer == null)
                {
                    ApplyDock();
                }
            }
        }

        /// <summary>Puts this panel and panel into one tab container (at panel's place).</summary>
        public void DockAsTab(DockPanel panel)
        {
            if (panel == null || panel == this || panel == TabContainer)
            {
                return;
            }
            DockPanel container = panel.TabContainer ?? (panel.Tabs != null ? panel : null);
            if (container == null)
            {
                container = CreateTabContainer(panel);
            }
            if (TabContainer != null)
            {
                TabContainer.RemoveTab(this);
            }
            container.AddTab(this);
        }

        /// <summary>Docks this panel next to panel, on the same side.</summary>
        public void DockTo(DockPanel panel)
        {
            if (panel == null || panel == this)
            {
                return;
            }
            DockPanel target = panel.TabContainer ?? panel;
            if (TabContainer != null)
            {
                TabContainer.RemoveTab(this);
            }
            Control parent = target.Parent;
            if (parent != null)
            {
                if (Parent != parent)
                {
                    parent.Controls.Add(this);
                }
                parent.Controls.SetChildIndex(this, parent.Controls.GetChildIndex(target));
            }
            dock = target.dock;
            SetWinFormsVisible(visibility == DockVisibility.Visible);
            ApplyDock();
        }

        /// <summary>Closes (hides) the panel unless a ClosingPanel handler cancels.</summary>
        public void Close()
        {
            DockPanelCancelEventArgs closing = new DockPanelCancelEventArgs(this);
            DockPanelCancelEventHandler handler = ClosingPanel;
            if (handler != null)
            {
                handler(this, closing);
            }
            if (closing.Cancel)
            {
                return;
            }
            Visibility = DockVisibility.Hidden;
            DockPanelEventHandler closed = ClosedPanel;
            if (closed != null)
            {
                closed(this, new DockPanelEventArgs(this));
            }
        }

        private DockPanel CreateTabContainer(DockPanel target)
        {
            DockPanel container = new DockPanel(dockManager);
            container.dock = target.dock;
            container.Size = target.Size;
            container.Text = target.Text;
            container.tabsPosition = target.tabsPosition;
            container.Options.ShowCloseButton = target.Options.ShowCloseButton;
            container.Options.ShowAutoHideButton = target.Options.ShowAutoHideButton;
            container.Tabs = new TabControl();
            container.Tabs.Dock = DockStyle.Fill;
            container.Tabs.Alignment = ToAlignment(target.tabsPosition);
            container.Tabs.SelectedIndexChanged += (s, e) => container.OnSelectedTabChanged();
            container.Controls.Add(container.Tabs);
            Control parent = target.Parent;
            if (parent != null)
            {
                int index = parent.Controls.GetChildIndex(target);
                parent.Controls.Add(container);
                parent.Controls.SetChildIndex(container, index);
            }
            if (dockManager != null)
            {
                dockManager.RegisterPanel(container);
            }
            container.ApplyDock();
            container.AddTab(target);
            return container;
        }

        private void AddTab(DockPanel panel)
        {
            panel.TabContainer = this;
            if (!TabPanels.Contains(panel))
            {
                TabPanels.Add(panel);
            }
            panel.SetWinFormsDock(DockStyle.Fill);
            panel.SetWinFormsVisible(true);
            TabPage page = new TabPage(panel.Text);
            page.Tag = panel;
            page.Controls.Add(panel);
            panel.UpdatePadding();
            RefreshTabs();
            if (panel.visibility == DockVisibility.Visible)
            {
                Tabs.SelectedTab = page;
            }
        }

        private void RemoveTab(DockPanel panel)
        {
            TabPanels.Remove(panel);
            TabPage page = panel.Parent as TabPage;
            panel.TabContainer = null;
            if (page != null)
            {
                page.Controls.Remove(panel);
                Tabs.TabPages.Remove(page);
                page.Dispose();
            }
            RefreshTabs();
        }

        /// <summary>Shows one tab per visible tabbed panel; hides the container when none is left.</summary>
        internal void RefreshTabs()
        {
            if (Tabs == null)
            {
                return;
            }
            TabPage selected = Tabs.SelectedTab;
            Tabs.TabPages.Clear();
            foreach (DockPanel panel in TabPanels)
            {
                TabPage page = panel.Parent as TabPage;
                if (page != null && panel.visibility == DockVisibility.Visible)
                {
                    page.Text = panel.Text;
                    Tabs.TabPages.Add(page);
                }
            }
            if (selected != null && Tabs.TabPages.Contains(selected))
            {
                Tabs.SelectedTab = selected;
            }
            Visibility = Tabs.TabPages.Count > 0 ? DockVisibility.Visible : DockVisibility.Hidden;
            OnSelectedTabChanged();
        }

        private DockPanel SelectedTabPanel
        {
            get { return Tabs != null && Tabs.SelectedTab != null ? Tabs.SelectedTab.Tag as DockPanel : null; }
        }

        private void OnSelectedTabChanged()
        {
            DockPanel selected = SelectedTabPanel;
            if (selected != null)
            {
                Text = selected.Text;
            }
            Invalidate();
        }

        private void SetWinFormsDock(DockStyle style)
        {
            base.Dock = style;
        }

        private void SetWinFormsVisible(bool value)
        {
            base.Visible = value;
        }

        private static TabAlignment ToAlignment(TabsPosition position)
        {
            switch (position)
            {
                case TabsPosition.Top:
                    return TabAlignment.Top;
                case TabsPosition.Left:
                    return TabAlignment.Left;
                case TabsPosition.Right:
                    return TabAlignment.Right;
                default:
                    return TabAlignment.Bottom;
            }
        }

        /// <summary>Applies the docking side to the WinForms layout of the form.</summary>
        internal void ApplyDock()
        {
            switch (dock)
            {
                case DockingStyle.Top:
                    base.Dock = DockStyle.Top;
                    break;
                case DockingStyle.Bottom:
                    base.Dock = DockStyle.Bottom;
                    break;
                case DockingStyle.Right:
                    base.Dock = DockStyle.Right;
                    Width = sideWidth;
                    break;
                case DockingStyle.Fill:
                    base.Dock = DockStyle.Fill;
                    break;
                default:
                    base.Dock = DockStyle.Left;
                    Width = sideWidth;
                    break;
            }
            UpdatePadding();
            if (dockManager != null)
            {
                dockManager.ArrangeZOrder();
            }
        }

        private bool CaptionVisible
        {
            get
            {
                // With ShowCaptionOnMouseHover set, this stub never shows the caption, not even
                // when the pointer is over the panel, whereas in DevExpress the caption appears
                // while the mouse hovers over the panel.
                return TabContainer == null && (dockManager == null || !dockManager.DockingOptions.ShowCaptionOnMouseHover);
            }
        }

        /// <summary>Side of the resize grip (the edge towards the form's centre), if any.</summary>
        private DockStyle GripSide
        {
            get
            {
                if (TabContainer != null || !Options.AllowResize)
                {
                    return DockStyle.None;
                }
                switch (dock)
                {
                    case DockingStyle.Left:
                        return DockStyle.Right;
                    case DockingStyle.Right:
                        return DockStyle.Left;
                    case DockingStyle.Top:
                        return DockStyle.Bottom;
                    case DockingStyle.Bottom:
                        return DockStyle.Top;
                    default:
                        return DockStyle.None;
                }
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if ((specified & BoundsSpecified.Width) != 0 && TabContainer == null && (dock == DockingStyle.Left || dock == DockingStyle.Right))
            {
                sideWidth = width;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>Recomputes the room taken by the caption and the resize grip.</summary>
        internal void UpdatePadding()
        {
            DockStyle grip = GripSide;
            frame = new Padding(
                grip == DockStyle.Left ? GripSize : 0,
                (CaptionVisible ? CaptionHeight : 0) + (grip == DockStyle.Top ? GripSize : 0),
                grip == DockStyle.Right ? GripSize : 0,
                grip == DockStyle.Bottom ? GripSize : 0);
            PerformLayout();
            Invalidate();
        }

        /// <summary>The area for the panel's controls (below the caption, inside the grip).</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle client = ClientRectangle;
                return new Rectangle(client.X + frame.Left, client.Y + frame.Top,
                    Math.Max(0, client.Width - frame.Horizontal), Math.Max(0, client.Height - frame.Vertical));
            }
        }

        private Rectangle CaptionBounds
        {
            get
            {
                int top = GripSide == DockStyle.Top ? GripSize : 0;
                int left = GripSide == DockStyle.Left ? GripSize : 0;
                int right = GripSide == DockStyle.Right ? GripSize : 0;
                return new Rectangle(left, top, Math.Max(0, Width - left - right), CaptionHeight);
            }
        }

        private Rectangle CloseButtonBounds
        {
            get
            {
                Rectangle caption = CaptionBounds;
                return new Rectangle(caption.Right - CaptionHeight, caption.Top, CaptionHeight, CaptionHeight);
            }
        }

        private bool InGrip(Point point)
        {
            switch (GripSide)
            {
                case DockStyle.Right:
                    return point.X >= Width - GripSize;
                case DockStyle.Left:
                    return point.X < GripSize;
                case DockStyle.Bottom:
                    return point.Y >= Height - GripSize;
                case DockStyle.Top:
                    return point.Y < GripSize;
                default:
                    return false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!CaptionVisible)
            {
                return;
            }
            Rectangle caption = CaptionBounds;
            using (Brush back = new SolidBrush(SystemColors.ControlDark))
            {
                e.Graphics.FillRectangle(back, caption);
            }
            Rectangle textBounds = new Rectangle(caption.Left + 4, caption.Top, caption.Width - 8 - (Options.ShowCloseButton ? CaptionHeight : 0), caption.Height);
            TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, SystemColors.ControlLightLight,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            // The caption here draws only the close button; no auto-hide button is drawn or
            // handled even when Options.ShowAutoHideButton is true, unlike DevExpress, which shows
            // an auto-hide (pin) button on the caption.
            if (Options.ShowCloseButton)
            {
                Rectangle close = CloseButtonBounds;
                close.Inflate(-6, -6);
                using (Pen pen = new Pen(SystemColors.ControlLightLight, 2))
                {
                    e.Graphics.DrawLine(pen, close.Left, close.Top, close.Right, close.Bottom);
                    e.Graphics.DrawLine(pen, close.Left, close.Bottom, close.Right, close.Top);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A left drag starts only on the resize grip. Dragging the caption neither moves nor
            // floats the panel as it does in DevExpress, so the dock side can change only through
            // the right-click menu below or through code.
            if (e.Button == MouseButtons.Left && InGrip(e.Location))
            {
                resizing = true;
                resizeStart = PointToScreen(e.Location);
                resizeStartSize = Size;
                Capture = true;
            }
            else if (CaptionVisible && CaptionBounds.Contains(e.Location))
            {
                if (e.Button == MouseButtons.Left && Options.ShowCloseButton && CloseButtonBounds.Contains(e.Location))
                {
                    DockPanel selected = SelectedTabPanel;
                    if (selected != null)
                    {
                        selected.Close();
                    }
                    else
                    {
                        Close();
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    ShowDockMenu(e.Location);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (resizing)
            {
                Point now = PointToScreen(e.Location);
                int dx = now.X - resizeStart.X;
                int dy = now.Y - resizeStart.Y;
                switch (GripSide)
                {
                    case DockStyle.Right:
                        Width = Math.Max(GripSize + 20, resizeStartSize.Width + dx);
                        break;
                    case DockStyle.Left:
                        Width = Math.Max(GripSize + 20, resizeStartSize.Width - dx);
                        break;
                    case DockStyle.Bottom:
                        Height = Math.Max(GripSize + 20, resizeStartSize.Height + dy);
                        break;
                    case DockStyle.Top:
                        Height = Math.Max(GripSize + 20, resizeStartSize.Height - dy);
                        break;
                }
                return;
            }
            DockStyle grip = InGrip(e.Location) ? GripSide : DockStyle.None;
            Cursor = grip == DockStyle.Left || grip == DockStyle.Right ? Cursors.VSplit
                : grip == DockStyle.Top || grip == DockStyle.Bottom ? Cursors.HSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (resizing)
            {
                resizing = false;
                Capture = false;
                OriginalSize = Size;
            }
        }

        private void ShowDockMenu(Point location)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            AddDockMenuItem(menu, "Dock Left", DockingStyle.Left, Options.AllowDockLeft);
            AddDockMenuItem(menu, "Dock Right", DockingStyle.Right, Options.AllowDockRight);
            AddDockMenuItem(menu, "Dock Top", DockingStyle.Top, Options.AllowDockTop);
            AddDockMenuItem(menu, "Dock Bottom", DockingStyle.Bottom, Options.AllowDockBottom);
            AddDockMenuItem(menu, "Fill", DockingStyle.Fill, Options.AllowDockFill);
            if (menu.Items.Count == 0)
            {
                menu.Dispose();
                return;
            }
            menu.Closed += (s, e) => BeginInvoke(new MethodInvoker(menu.Dispose));
            menu.Show(this, location);
        }

        private void AddDockMenuItem(ContextMenuStrip menu, string text, DockingStyle style, bool allowed)
        {
            if (!allowed || style == dock)
            {
                return;
            }
            menu.Items.Add(text, null, (s, e) =>
            {
                Dock = style;
                if (dockManager != null)
                {
                    dockManager.RaiseEndDocking(this);
                }
            });
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TabPage page = Parent as TabPage;
            if (page != null)
            {
                page.Text = Text;
                if (TabContainer != null && TabContainer.SelectedTabPanel == this)
                {
                    TabContainer.Text = Text;
                    TabContainer.Invalidate();
                }
            }
            Invalidate();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (dockManager != null && Tabs == null)
            {
                dockManager.ActivePanel = this;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && dockManager != null)
            {
                dockManager.UnregisterPanel(this);
            }
            base.Dispose(disposing);
        }
    }
}
