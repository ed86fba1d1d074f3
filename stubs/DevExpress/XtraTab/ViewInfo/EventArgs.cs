// Stand-in for DevExpress (DevExpress.XtraTab.ViewInfo), written from this project's callers; not DevExpress code.
using System;

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>The page that became selected and the one selected before it.</summary>
    public class ViewInfoTabPageChangedEventArgs : EventArgs
    {
        public ViewInfoTabPageChangedEventArgs(IXtraTabPage prevPage, IXtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public IXtraTabPage Page { get; private set; }

        public IXtraTabPage PrevPage { get; private set; }
    }

    /// <summary>A selection change about to happen; setting Cancel keeps the current page.</summary>
    public class ViewInfoTabPageChangingEventArgs : ViewInfoTabPageChangedEventArgs
    {
        public ViewInfoTabPageChangingEventArgs(IXtraTabPage prevPage, IXtraTabPage page)
            : base(prevPage, page)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>The page whose close glyph was clicked.</summary>
    public class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(IXtraTabPage page)
        {
            Page = page;
        }

        public IXtraTabPage Page { get; private set; }
    }
}
