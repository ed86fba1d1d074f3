namespace Zenvedex.nTier.Framework.Client.UI.Common
{
    /// <summary>
    /// Kind of a message shown on an information bar; it selects the bar's colour.
    /// </summary>
    public enum MessageType
    {
        Warning,
        Information,
        Success,
        Alert,
        Error
    }

    /// <summary>
    /// Which information bar shows a message: Top selects the top bar, every other value the bottom one.
    /// </summary>
    public enum BarIndexType
    {
        Top,
        ToolBar,
        DialogSpecific,
        FirstIndex
    }

    /// <summary>
    /// How bar items are shown; read by name from the user's "menu display type" setting.
    /// </summary>
    public enum DisplayMenuType
    {
        ContextMenu
    }

    /// <summary>
    /// How a lookup ellipse wraps its text in wildcards; read by name from the user's setting. None
    /// leaves the text as typed; Both (also named Contains) makes it "%text%", as the ellipse's
    /// AutoWildCard does.
    /// </summary>
    public enum AutoWildCardType
    {
        None,
        Both,
        Contains = Both
    }

    /// <summary>
    /// Row selection of a grid: one row, several rows, or none (only the filter items are offered).
    /// </summary>
    public enum RowSelectionType
    {
        Single,
        MultipleRow,
        RowNotSelected
    }

    /// <summary>
    /// Print and export targets of a grid; the names are the menu captions.
    /// </summary>
    public enum FileType
    {
        PreviewOrPrint,
        HTML,
        MHT,
        PDF
    }
}
