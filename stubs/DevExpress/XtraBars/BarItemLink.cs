// Stand-in for DevExpress (DevExpress.XtraBars), written from this project's callers; not DevExpress code.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraBars
{
    /// <summary>One place where an item is shown (in a bar, a sub menu or a popup menu).</summary>
    public class BarItemLink
    {
        private bool beginGroup;
        private bool visible = true;

        internal BarItemLink(BarItem item, BarItemLinkCollection links, bool beginGroup)
        {
            Item = item;
            Links = links;
            this.beginGroup = beginGroup;
        }

        internal BarItemLinkCollection Links { get; private set; }

        public BarItem Item { get; private set; }

        public string Caption
        {
            get { return Item.Caption; }
        }

        public bool BeginGroup
        {
            get { return beginGroup; }
            set
            {
                if (beginGroup != value)
                {
                    beginGroup = value;
                    Links.OnChanged();
                }
            }
        }

        public bool Visible
        {
            // Visible has only a setter in this stub, whereas the DevExpress BarItemLink.Visible
            // property can also be read.
            set
            {
                if (visible != value)
                {
                    visible = value;
                    Links.OnChanged();
                }
            }
        }

        internal bool IsShown
        {
            get { return visible && Item.Visibility != BarItemVisibility.Never; }
        }
    }

    /// <summary>The links of a bar, a sub item or a popup menu.</summary>
    public class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> links = new List<BarItemLink>();
        private readonly IBarLinkOwner owner;

        internal BarItemLinkCollection(IBarLinkOwner owner)
        {
            this.owner = owner;
        }

        internal BarManager Manager
        {
            get { return owner.Manager; }
        }

        public int Count
        {
            get { return links.Count; }
        }

        public BarItemLink this[int index]
        {
            get { return links[index]; }
        }

        public BarItemLink Add(BarItem item)
        {
            BarItemLink link = AddLink(item, false);
            OnChanged();
            return link;
        }

        public void AddRange(BarItem[] items)
        {
            if (items == null)
            {
                return;
            }
            foreach (BarItem item in items)
            {
                if (item != null)
                {
                    AddLink(item, false);
                }
            }
            OnChanged();
        }

        internal BarItemLink AddLink(BarItem item, bool beginGroup)
        {
            BarItemLink link = new BarItemLink(item, this, beginGroup);
            links.Add(link);
            item.Links.Add(link);
            BarManager manager = owner.Manager;
            if (manager != null && item.Manager == null)
            {
                manager.Items.Add(item);
            }
            return link;
        }

        internal void OnChanged()
        {
            owner.OnLinksChanged();
        }

        public IEnumerator GetEnumerator()
        {
            return links.ToArray().GetEnumerator();
        }
    }
}
