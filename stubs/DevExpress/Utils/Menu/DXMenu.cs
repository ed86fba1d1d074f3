// Stand-in for DevExpress (DevExpress.Utils.Menu), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu command with a caption and a click handler.</summary>
    public class DXMenuItem
    {
        public DXMenuItem()
            : this(string.Empty, null)
        {
        }

        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Enabled = true;
            Visible = true;
            if (click != null)
            {
                Click += click;
            }
        }

        public event EventHandler Click;

        public string Caption { get; set; }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        public bool BeginGroup { get; set; }

        protected virtual void OnClick(EventArgs e)
        {
            EventHandler handler = Click;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Builds the WinForms menu item that shows this item.</summary>
        internal virtual ToolStripItem CreateToolStripItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem(Caption);
            item.Enabled = Enabled;
            item.Visible = Visible;
            item.Click += (s, e) => OnClick(EventArgs.Empty);
            return item;
        }
    }

    /// <summary>A menu item holding child items.</summary>
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem()
            : this(string.Empty)
        {
        }

        public DXSubMenuItem(string caption)
            : base(caption, null)
        {
            Items = new DXMenuItemCollection();
        }

        public DXMenuItemCollection Items { get; private set; }

        internal override ToolStripItem CreateToolStripItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem(Caption);
            item.Enabled = Enabled;
            item.Visible = Visible;
            AddItems(item.DropDownItems, Items);
            return item;
        }

        internal static void AddItems(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (DXMenuItem child in items)
            {
                if (child.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                target.Add(child.CreateToolStripItem());
            }
        }
    }

    /// <summary>A popup (context) menu.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu()
        {
        }

        /// <summary>Shows the menu at a point of the given control.</summary>
        public void ShowPopup(Control control, Point point)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            AddItems(strip.Items, Items);
            strip.Show(control, point);
        }
    }

    /// <summary>The child items of a menu.</summary>
    public class DXMenuItemCollection : IEnumerable<DXMenuItem>
    {
        private readonly List<DXMenuItem> items = new List<DXMenuItem>();

        public int Count
        {
            get { return items.Count; }
        }

        public int Add(DXMenuItem item)
        {
            items.Add(item);
            return items.Count - 1;
        }

        public IEnumerator<DXMenuItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>Shows DXPopupMenus for a control (implemented by BarManager).</summary>
    public interface IDXMenuManager
    {
    }
}
