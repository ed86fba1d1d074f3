// Stand-in for DevExpress (DevExpress.XtraBars), written from this project's callers; not DevExpress code.
using System;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    public enum BarMenuMerge
    {
        Add
    }

    public enum BarItemPaintStyle
    {
        Default,
        CaptionGlyph
    }

    public enum BarDockStyle
    {
        Top,
        Bottom
    }

    public enum BarCanDockStyle
    {
        All,
        Bottom
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>Data of a click on a bar item (or of pressing its shortcut).</summary>
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }

        public BarItemLink Link { get; private set; }
    }

    /// <summary>A key combination that runs a bar item.</summary>
    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }

        /// <summary>Display text such as "Ctrl+S".</summary>
        public override string ToString()
        {
            Keys code = Key & Keys.KeyCode;
            if (code == Keys.None)
            {
                return string.Empty;
            }
            StringBuilder text = new StringBuilder();
            if ((Key & Keys.Control) != 0)
            {
                text.Append("Ctrl+");
            }
            if ((Key & Keys.Shift) != 0)
            {
                text.Append("Shift+");
            }
            if ((Key & Keys.Alt) != 0)
            {
                text.Append("Alt+");
            }
            text.Append(code >= Keys.D0 && code <= Keys.D9 ? (code - Keys.D0).ToString() : code.ToString());
            return text.ToString();
        }
    }

    /// <summary>Behaviour flags of a bar (kept for the designer code).</summary>
    public class OptionsBar
    {
        public bool UseWholeRow { get; set; }

        public bool MultiLine { get; set; }

        public bool AllowQuickCustomization { get; set; }

        public bool DrawDragBorder { get; set; }
    }
}
