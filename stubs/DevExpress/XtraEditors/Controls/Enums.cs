// Stand-in for DevExpress (DevExpress.XtraEditors.Controls), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Glyph,
        Combo,
        DropDown,
        Clear,
        OK,
        Close,
        Delete,
        Plus,
        Minus,
        Up,
        Down,
        Left,
        Right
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
        Simple,
        Flat,
        HotFlat,
        UltraFlat,
        Style3D,
        Office2003
    }

    public enum CheckStyles
    {
        Standard,
        Radio,
        UserDefined,
        Default = Standard,
        Circle7 = 100
    }

    public enum StyleIndeterminate
    {
        Grayed,
        Checked,
        Unchecked,
        Inactive
    }
}
