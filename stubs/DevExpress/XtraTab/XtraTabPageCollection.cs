// Stand-in for DevExpress (DevExpress.XtraTab), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// The pages of an XtraTabControl in tab order (hidden pages included). Adding a page makes it
    /// a child of the control; removing it takes it out again.
    /// </summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl owner;
        private readonly List<XtraTabPage> pages = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return pages.Count; }
        }

        public XtraTabPage this[int index]
        {
            get { return pages[index]; }
        }

        public void Add(XtraTabPage page)
        {
            if (page == null || pages.Contains(page))
            {
                return;
            }
            if (page.Owner != null && page.Owner != owner)
            {
                page.Owner.TabPages.Remove(page);
            }
            pages.Add(page);
            owner.OnPageAdded(page);
        }

        public XtraTabPage Add(string text)
        {
            XtraTabPage page = new XtraTabPage();
            page.Text = text;
            Add(page);
            return page;
        }

        public void AddRange(XtraTabPage[] pages)
        {
            if (pages == null)
            {
                return;
            }
            foreach (XtraTabPage page in pages)
            {
                Add(page);
            }
        }

        public void Remove(XtraTabPage page)
        {
            int index = page == null ? -1 : pages.IndexOf(page);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            XtraTabPage page = pages[index];
            pages.RemoveAt(index);
            owner.OnPageRemoved(page, index);
        }

        /// <summary>Removes all pages; the control is left with no selected page (no events).</summary>
        public void Clear()
        {
            XtraTabPage[] removed = pages.ToArray();
            pages.Clear();
            owner.OnPagesCleared(removed);
        }

        /// <summary>Puts the page at newPosition (clamped to the end), keeping the selection.</summary>
        public void Move(int newPosition, XtraTabPage page)
        {
            int index = page == null ? -1 : pages.IndexOf(page);
            if (index < 0)
            {
                return;
            }
            pages.RemoveAt(index);
            pages.Insert(Math.Max(0, Math.Min(newPosition, pages.Count)), page);
            owner.OnPagesReordered();
        }

        internal int IndexOf(XtraTabPage page)
        {
            return page == null ? -1 : pages.IndexOf(page);
        }

        internal bool Contains(XtraTabPage page)
        {
            return page != null && pages.Contains(page);
        }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
