// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    public enum HorzAlignment
    {
        Default,
        Center,
        Far
    }

    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }
}
