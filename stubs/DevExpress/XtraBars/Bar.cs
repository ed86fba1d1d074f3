// Stand-in for DevExpress (DevExpress.XtraBars), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// A menu bar, tool bar or status bar of a BarManager. It is shown as a MenuStrip, ToolStrip or
    /// StatusStrip inside the manager's BarDockControl on the bar's side.
    /// </summary>
    public class Bar : Component, IBarLinkOwner
    {
        private bool visible = true;
        private string text;
        private BarDockStyle dockStyle = BarDockStyle.Top;
        private bool rebuildPending;

        internal ToolStrip Strip;
        internal BarViewKind StripKind;
        internal bool StripShown;

        public Bar()
        {
            ItemLinks = new BarItemLinkCollection(this);
            OptionsBar = new OptionsBar();
        }

        public BarManager Manager { get; internal set; }

        public string BarName { get; set; }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle
        {
            get { return dockStyle; }
            set
            {
                dockStyle = value;
                if (Manager != null)
                {
                    Manager.UpdateBars();
                }
            }
        }

        /// <summary>
        /// CanDockStyle is only stored: nothing here lets a user drag or float a bar, so it limits
        /// nothing, whereas DevExpress uses it to limit the docks a user may drag the bar to.
        /// </summary>
        public BarCanDockStyle CanDockStyle { get; set; }

        public OptionsBar OptionsBar { get; private set; }

        public string Text
        {
            set
            {
                text = value;
                if (Strip != null)
                {
                    Strip.Text = value;
                }
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                UpdateStripVisibility();
            }
        }

        public BarItemLinkCollection ItemLinks { get; private set; }

        public void AddItems(BarItem[] items)
        {
            ItemLinks.AddRange(items);
        }

        BarManager IBarLinkOwner.Manager
        {
            get { return Manager; }
        }

        void IBarLinkOwner.OnLinksChanged()
        {
            if (Strip == null || Strip.IsDisposed)
            {
                return;
            }
            if (!Strip.IsHandleCreated)
            {
                RebuildStrip();
            }
            else if (!rebuildPending)
            {
                // Rebuilt after the current event, so a click handler may change the bar safely
                // and several changes in a row cost one rebuild.
                rebuildPending = true;
                Strip.BeginInvoke(new MethodInvoker(RebuildStrip));
            }
        }

        /// <summary>Creates (or re-creates for another kind) the strip and puts it into dock.</summary>
        internal void Build(BarViewKind kind, BarDockControl dock)
        {
            if (Strip == null || Strip.IsDisposed || StripKind != kind)
            {
                DisposeStrip();
                Strip = CreateStrip(kind);
                StripKind = kind;
            }
            if (Strip.Parent != dock)
            {
                dock.Controls.Add(Strip);
            }
            RebuildStrip();
        }

        private ToolStrip CreateStrip(BarViewKind kind)
        {
            ToolStrip strip;
            if (kind == BarViewKind.Menu)
            {
                strip = new BarMenuStrip();
            }
            else if (kind == BarViewKind.Status)
            {
                strip = new StatusStrip { SizingGrip = false };
            }
            else
            {
                strip = new BarToolStrip();
            }
            strip.Dock = System.Windows.Forms.DockStyle.None;
            strip.AutoSize = false;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.CausesValidation = false;
            strip.TabStop = false;
            strip.Text = text;
            strip.Tag = this;
            return strip;
        }

        internal void RebuildStrip()
        {
            rebuildPending = false;
            if (Strip == null || Strip.IsDisposed)
            {
                return;
            }
            BarViews.Fill(Strip.Items, ItemLinks, StripKind);
            UpdateStripVisibility();
        }

        private void UpdateStripVisibility()
        {
            if (Strip == null || Strip.IsDisposed)
            {
                return;
            }
            StripShown = visible && Strip.Items.Count > 0;
            Strip.Visible = StripShown;
            BarDockControl dock = Strip.Parent as BarDockControl;
            if (dock != null)
            {
                dock.PerformLayout();
            }
        }

        internal void DisposeStrip()
        {
            if (Strip != null)
            {
                BarViews.Clear(Strip.Items);
                Strip.Dispose();
                Strip = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeStrip();
            }
            base.Dispose(disposing);
        }

        /// <summary>A menu bar whose items answer their mnemonics only with Alt, as DevExpress bars do.</summary>
        private sealed class BarMenuStrip : MenuStrip
        {
            protected override bool ProcessMnemonic(char charCode)
            {
                return (ModifierKeys & Keys.Alt) != 0 && base.ProcessMnemonic(charCode);
            }
        }

        /// <summary>A tool bar whose items answer their mnemonics only with Alt, as DevExpress bars do.</summary>
        private sealed class BarToolStrip : ToolStrip
        {
            protected override bool ProcessMnemonic(char charCode)
            {
                return (ModifierKeys & Keys.Alt) != 0 && base.ProcessMnemonic(charCode);
            }
        }
    }

    /// <summary>The area on a side of the host where bars are shown; it takes their height.</summary>
    public class BarDockControl : Control
    {
        private bool layingOut;

        public BarDockControl()
        {
            TabStop = false;
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (layingOut)
            {
                return;
            }
            layingOut = true;
            try
            {
                List<Bar> bars = new List<Bar>();
                foreach (Control child in Controls)
                {
                    Bar bar = child.Tag as Bar;
                    if (child is ToolStrip && bar != null && bar.StripShown)
                    {
                        bars.Add(bar);
                    }
                }
                // Each shown bar gets a full-width row of its own, ordered by DockRow and then
                // DockCol. Bars that share a DockRow are stacked one under the other here, whereas
                // DevExpress places them side by side in that row.
                bars.Sort((a, b) => a.DockRow != b.DockRow ? a.DockRow.CompareTo(b.DockRow) : a.DockCol.CompareTo(b.DockCol));
                int y = 0;
                foreach (Bar bar in bars)
                {
                    int height = StripHeight(bar.Strip);
                    bar.Strip.SetBounds(0, y, ClientSize.Width, height);
                    y += height;
                }
                // Only a Top or Bottom dock is resized to the bars' total height. On a Left or
                // Right dock the bars still lie as horizontal rows and the width is left as it is,
                // whereas DevExpress turns those bars vertical and sizes that dock by width.
                if ((Dock == DockStyle.Top || Dock == DockStyle.Bottom) && Height != y)
                {
                    Height = y;
                }
            }
            finally
            {
                layingOut = false;
            }
        }

        private static int StripHeight(ToolStrip strip)
        {
            int height = 0;
            foreach (ToolStripItem item in strip.Items)
            {
                height = Math.Max(height, item.GetPreferredSize(Size.Empty).Height + item.Margin.Vertical);
            }
            return Math.Max(height + strip.Padding.Vertical, 20);
        }
    }

    /// <summary>The bars of a BarManager.</summary>
    public class Bars : IEnumerable
    {
        private readonly List<Bar> bars = new List<Bar>();
        private readonly BarManager manager;

        internal Bars(BarManager manager)
        {
            this.manager = manager;
        }

        public bool Contains(Bar bar)
        {
            return bars.Contains(bar);
        }

        public void Add(Bar bar)
        {
            AddRange(new Bar[] { bar });
        }

        public void AddRange(Bar[] items)
        {
            if (items == null)
            {
                return;
            }
            foreach (Bar bar in items)
            {
                if (bar != null && !bars.Contains(bar))
                {
                    bars.Add(bar);
                    bar.Manager = manager;
                }
            }
            manager.UpdateBars();
        }

        public IEnumerator GetEnumerator()
        {
            return bars.ToArray().GetEnumerator();
        }
    }

    /// <summary>The items of a BarManager.</summary>
    public class BarItems : IEnumerable
    {
        private readonly List<BarItem> items = new List<BarItem>();
        private readonly BarManager manager;

        internal BarItems(BarManager manager)
        {
            this.manager = manager;
        }

        public void Add(BarItem item)
        {
            if (item == null || items.Contains(item))
            {
                return;
            }
            items.Add(item);
            if (item.Manager == null)
            {
                item.Manager = manager;
                item.UpdateViews();
            }
        }

        public void AddRange(BarItem[] barItems)
        {
            if (barItems == null)
            {
                return;
            }
            foreach (BarItem item in barItems)
            {
                Add(item);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }

    /// <summary>The dock controls (one per side) of a BarManager.</summary>
    public class BarDockControls : IEnumerable
    {
        private readonly List<BarDockControl> controls = new List<BarDockControl>();

        internal BarDockControls()
        {
        }

        public void Add(BarDockControl control)
        {
            if (control != null && !controls.Contains(control))
            {
                controls.Add(control);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return controls.ToArray().GetEnumerator();
        }
    }
}
