// Stand-in for DevExpress (DevExpress.XtraBars.Docking), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    public enum DockVisibility
    {
        Visible,
        Hidden
    }

    public enum DockPanelState
    {
        Docked
    }

    /// <summary>Where the tab headers of a tab container are shown.</summary>
    public enum TabsPosition
    {
        Bottom,
        Top,
        Left,
        Right
    }

    public delegate void EndDockingEventHandler(object sender, EndDockingEventArgs e);

    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public class DockPanelCancelEventArgs : DockPanelEventArgs
    {
        public DockPanelCancelEventArgs(DockPanel panel)
            : base(panel)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>Raised after the user docked a panel somewhere else.</summary>
    public class EndDockingEventArgs : DockPanelEventArgs
    {
        public EndDockingEventArgs(DockPanel panel)
            : base(panel)
        {
        }
    }

    /// <summary>What the user may do with a panel.</summary>
    public class DockPanelOptions
    {
        private readonly DockPanel owner;
        private bool showCloseButton = true;
        private bool allowResize = true;

        internal DockPanelOptions(DockPanel owner)
        {
            this.owner = owner;
            AllowDockBottom = AllowDockFill = AllowDockLeft = AllowDockRight = AllowDockTop = AllowFloating = true;
            ShowAutoHideButton = true;
        }

        public bool AllowDockBottom { get; set; }

        public bool AllowDockFill { get; set; }

        public bool AllowDockLeft { get; set; }

        public bool AllowDockRight { get; set; }

        public bool AllowDockTop { get; set; }

        public bool AllowFloating { get; set; }

        public bool ShowAutoHideButton { get; set; }

        /// <summary>Whether the inner edge of the panel can be dragged to resize it.</summary>
        public bool AllowResize
        {
            get { return allowResize; }
            set
            {
                allowResize = value;
                owner.UpdatePadding();
            }
        }

        public bool ShowCloseButton
        {
            get { return showCloseButton; }
            set
            {
                showCloseButton = value;
                owner.Invalidate();
            }
        }
    }

    /// <summary>Options shared by all panels of a DockManager.</summary>
    public class DockingOptions
    {
        private readonly DockManager owner;
        private bool showCaptionOnMouseHover;

        internal DockingOptions(DockManager owner)
        {
            this.owner = owner;
        }

        /// <summary>When true, panel captions are not shown (they take no room).</summary>
        public bool ShowCaptionOnMouseHover
        {
            get { return showCaptionOnMouseHover; }
            set
            {
                showCaptionOnMouseHover = value;
                owner.UpdatePanels();
            }
        }
    }

    /// <summary>All panels of a DockManager (including hidden ones and tab containers).</summary>
    public class ReadOnlyPanelCollection : IEnumerable
    {
        private readonly List<DockPanel> panels = new List<DockPanel>();

        internal ReadOnlyPanelCollection()
        {
        }

        public int Count
        {
            get { return panels.Count; }
        }

        public DockPanel this[int index]
        {
            get { return panels[index]; }
        }

        internal void Add(DockPanel panel)
        {
            if (!panels.Contains(panel))
            {
                panels.Add(panel);
            }
        }

        internal void Remove(DockPanel panel)
        {
            panels.Remove(panel);
        }

        public IEnumerator GetEnumerator()
        {
            return panels.ToArray().GetEnumerator();
        }
    }
}
