// Stand-in for DevExpress (DevExpress.XtraTab), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraTab
{
    /// <summary>A tab control, as seen by view infos and registrators (implemented by XtraTabControl).</summary>
    public interface IXtraTab
    {
    }

    /// <summary>A tab page, as carried by page-change and close-button event args (implemented by XtraTabPage).</summary>
    public interface IXtraTabPage
    {
    }

    /// <summary>
    /// Which tab headers show a close glyph. Default shows none (the control's initial state).
    /// </summary>
    public enum ClosePageButtonShowMode
    {
        Default,
        InAllTabPageHeaders,
        InActiveTabPageHeader
    }
}
