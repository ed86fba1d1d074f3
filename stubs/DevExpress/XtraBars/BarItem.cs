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
    /// A command shown in bars, sub menus and popup menus. Each place that shows it gets its own
    /// ToolStripItem ("view"); changes of caption, image, enabled state and so on are copied to
    /// all views at once.
    /// </summary>
    public abstract class BarItem : Component
    {
        private string caption = string.Empty;
        private string hint;
        private bool enabled = true;
        private int imageIndex = -1;
        private BarShortcut itemShortcut;
        private BarItemVisibility visibility = BarItemVisibility.Always;

        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        protected BarItem()
        {
        }

        protected BarItem(BarManager manager, string caption)
        {
            this.caption = caption ?? string.Empty;
            if (manager != null)
            {
                manager.Items.Add(this);
            }
        }

        public event ItemClickEventHandler ItemClick;

        public BarManager Manager { get; internal set; }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value ?? string.Empty;
                UpdateViews();
            }
        }

        public int MergeOrder { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Hint can only be set in this stub, while in DevExpress the property can be read as well.
        /// Setting it refreshes the tooltip of every view at once.
        /// </summary>
        public string Hint
        {
            set
            {
                hint = value;
                UpdateViews();
            }
        }

        /// <summary>
        /// ImageIndex can only be set in this stub, unlike the DevExpress property, which can also
        /// be read. Each view looks the index up in the manager's Images when it is refreshed.
        /// </summary>
        public int ImageIndex
        {
            set
            {
                imageIndex = value;
                UpdateViews();
            }
        }

        public BarShortcut ItemShortcut
        {
            get { return itemShortcut; }
            set
            {
                itemShortcut = value;
                UpdateViews();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                UpdateViews();
            }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value)
                {
                    return;
                }
                visibility = value;
                foreach (BarItemLink link in Links.ToArray())
                {
                    link.Links.OnChanged();
                }
            }
        }

        /// <summary>Raises ItemClick as a click on the item would.</summary>
        public void PerformClick()
        {
            OnClick(Links.Count > 0 ? Links[0] : null);
        }

        internal virtual void OnClick(BarItemLink link)
        {
            ItemClickEventArgs e = new ItemClickEventArgs(this, link);
            ItemClickEventHandler handler = ItemClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal BarManager ManagerOf(BarItemLink link)
        {
            if (Manager != null)
            {
                return Manager;
            }
            return link != null ? link.Links.Manager : null;
        }

        /// <summary>Builds a view of this item for a menu, a tool bar or a status bar.</summary>
        internal virtual ToolStripItem CreateView(BarItemLink link, BarViewKind kind)
        {
            ToolStripItem view;
            if (kind == BarViewKind.Menu)
            {
                view = new ToolStripMenuItem();
            }
            else if (kind == BarViewKind.Status)
            {
                view = new ToolStripStatusLabel();
            }
            else
            {
                view = new ToolStripButton();
            }
            view.Click += (s, e) => OnClick(link);
            return RegisterView(view, link);
        }

        internal ToolStripItem RegisterView(ToolStripItem view, BarItemLink link)
        {
            view.Tag = link;
            Views.Add(view);
            ApplyView(view);
            return view;
        }

        internal void UpdateViews()
        {
            foreach (ToolStripItem view in Views.ToArray())
            {
                if (!view.IsDisposed)
                {
                    ApplyView(view);
                }
            }
        }

        internal virtual bool ShowCaptionWithImage
        {
            get { return true; }
        }

        internal virtual void ApplyView(ToolStripItem view)
        {
            BarManager manager = ManagerOf(view.Tag as BarItemLink);
            Image image = manager != null ? manager.GetImage(imageIndex) : null;
            string shortcut = itemShortcut != null ? itemShortcut.ToString() : string.Empty;
            view.Text = caption;
            view.Enabled = enabled;
            view.Image = image;
            string tip = string.IsNullOrEmpty(hint) || hint.Trim().Length == 0 ? caption.Replace("&", string.Empty) : hint;
            view.ToolTipText = shortcut.Length > 0 ? tip + " (" + shortcut + ")" : tip;
            ToolStripMenuItem menuItem = view as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.ShortcutKeyDisplayString = shortcut.Length > 0 ? shortcut : null;
                menuItem.ShowShortcutKeys = shortcut.Length > 0;
            }
            else
            {
                view.DisplayStyle = image != null && !ShowCaptionWithImage ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        internal bool IsAvailable
        {
            get { return enabled && visibility != BarItemVisibility.Never; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ToolStripItem view in Views.ToArray())
                {
                    view.Dispose();
                }
                Views.Clear();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A plain command item.</summary>
    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
            : base(manager, caption)
        {
        }

        public BarMenuMerge MergeType { get; set; }

        private BarItemPaintStyle paintStyle;

        public BarItemPaintStyle PaintStyle
        {
            set
            {
                paintStyle = value;
                UpdateViews();
            }
        }

        internal override bool ShowCaptionWithImage
        {
            get { return paintStyle == BarItemPaintStyle.CaptionGlyph; }
        }
    }

    /// <summary>An item with a checked state that a click toggles.</summary>
    public class BarCheckItem : BarItem
    {
        private bool isChecked;

        public BarCheckItem()
        {
        }

        public BarCheckItem(BarManager manager)
            : base(manager, string.Empty)
        {
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                UpdateViews();
            }
        }

        internal override void OnClick(BarItemLink link)
        {
            Checked = !Checked;
            base.OnClick(link);
        }

        internal override void ApplyView(ToolStripItem view)
        {
            base.ApplyView(view);
            ToolStripMenuItem menuItem = view as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = isChecked;
            }
            ToolStripButton button = view as ToolStripButton;
            if (button != null)
            {
                button.Checked = isChecked;
            }
        }
    }

    /// <summary>An item that opens a sub menu of links.</summary>
    public class BarSubItem : BarItem, IBarLinkOwner
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection(this);
            LinksPersistInfo = new LinksInfo(this);
        }

        public BarSubItem(BarManager manager, string caption)
            : base(manager, caption)
        {
            ItemLinks = new BarItemLinkCollection(this);
            LinksPersistInfo = new LinksInfo(this);
        }

        public BarItemLinkCollection ItemLinks { get; private set; }

        public LinksInfo LinksPersistInfo { get; private set; }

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
            foreach (ToolStripItem view in Views.ToArray())
            {
                ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
                if (dropDown != null && !dropDown.IsDisposed)
                {
                    BarViews.Fill(dropDown.DropDownItems, ItemLinks, BarViewKind.Menu);
                }
            }
        }

        internal override ToolStripItem CreateView(BarItemLink link, BarViewKind kind)
        {
            ToolStripDropDownItem view;
            if (kind == BarViewKind.Menu)
            {
                view = new ToolStripMenuItem();
            }
            else
            {
                view = new ToolStripDropDownButton();
            }
            BarViews.Fill(view.DropDownItems, ItemLinks, BarViewKind.Menu);
            // Opening the sub menu counts as a click on the item; an empty sub menu raises it on
            // click and opens if the handler filled it (the Edit menu fills itself that way).
            bool clicked = false;
            view.DropDownOpening += (s, e) =>
            {
                if (!clicked)
                {
                    OnClick(link);
                }
            };
            view.Click += (s, e) =>
            {
                if (!view.HasDropDownItems)
                {
                    OnClick(link);
                    if (view.HasDropDownItems)
                    {
                        clicked = true;
                        view.ShowDropDown();
                        clicked = false;
                    }
                }
            };
            return RegisterView(view, link);
        }
    }

    /// <summary>A link to put into a sub item through LinksPersistInfo.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }

        public bool BeginGroup { get; set; }
    }

    /// <summary>The persisted links of a sub item; adding one adds the link to the sub menu.</summary>
    public class LinksInfo : IEnumerable
    {
        private readonly List<LinkPersistInfo> infos = new List<LinkPersistInfo>();
        private readonly BarSubItem owner;

        internal LinksInfo(BarSubItem owner)
        {
            this.owner = owner;
        }

        public void AddRange(LinkPersistInfo[] items)
        {
            if (items == null)
            {
                return;
            }
            foreach (LinkPersistInfo info in items)
            {
                if (info == null || info.Item == null)
                {
                    continue;
                }
                infos.Add(info);
                owner.ItemLinks.AddLink(info.Item, info.BeginGroup);
            }
            owner.ItemLinks.OnChanged();
        }

        public IEnumerator GetEnumerator()
        {
            return infos.GetEnumerator();
        }
    }

    internal enum BarViewKind
    {
        Menu,
        Tool,
        Status
    }

    /// <summary>Something that holds item links: a bar, a sub item or a popup menu.</summary>
    internal interface IBarLinkOwner
    {
        BarManager Manager { get; }

        void OnLinksChanged();
    }

    /// <summary>Builds and releases the ToolStripItems that show a link collection.</summary>
    internal static class BarViews
    {
        internal static void Fill(ToolStripItemCollection target, BarItemLinkCollection links, BarViewKind kind)
        {
            Clear(target);
            foreach (BarItemLink link in links)
            {
                if (!link.IsShown)
                {
                    continue;
                }
                if (link.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                target.Add(link.Item.CreateView(link, kind));
            }
        }

        internal static void Clear(ToolStripItemCollection target)
        {
            ToolStripItem[] old = new ToolStripItem[target.Count];
            target.CopyTo(old, 0);
            target.Clear();
            foreach (ToolStripItem view in old)
            {
                Release(view);
            }
        }

        private static void Release(ToolStripItem view)
        {
            BarItemLink link = view.Tag as BarItemLink;
            if (link != null)
            {
                link.Item.Views.Remove(view);
            }
            ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
            if (dropDown != null && dropDown.HasDropDownItems)
            {
                Clear(dropDown.DropDownItems);
            }
            view.Dispose();
        }
    }
}
