// Stand-in for DevExpress (DevExpress.XtraEditors.Controls), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo,
        Clear
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public enum BorderStyles
    {
        Default,
        NoBorder,
        UltraFlat,
        Style3D
    }

    public enum CheckStyles
    {
        Standard,
        Default = Standard,
        Circle7 = 100
    }

    public enum StyleIndeterminate
    {
        Grayed,
        Checked,
        Unchecked
    }
}
