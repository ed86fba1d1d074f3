// Stand-in for DevExpress (DevExpress.XtraEditors.ViewInfo), written from this project's callers; not DevExpress code.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What an editor (or a grid cell using a repository item) shows: value and text.</summary>
    public class BaseEditViewInfo
    {
        private string displayText = string.Empty;

        public BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
        }

        public RepositoryItem Item { get; private set; }

        /// <summary>The editor control this view info belongs to (null for grid cells).</summary>
        public BaseEdit OwnerEdit { get; set; }

        public object EditValue { get; set; }

        /// <summary>The text computed by the last UpdateEditValue().</summary>
        public virtual string DisplayText
        {
            get { return displayText; }
        }

        /// <summary>Takes the value from the owner editor (if any) and recomputes the text.</summary>
        public virtual void UpdateEditValue()
        {
            if (OwnerEdit != null)
            {
                EditValue = OwnerEdit.EditValue;
            }
            displayText = GetDisplayText() ?? string.Empty;
        }

        protected virtual string GetDisplayText()
        {
            return Item != null ? Item.GetDisplayText(EditValue) : (EditValue == null ? string.Empty : EditValue.ToString());
        }

        protected virtual AppearanceDefault CreateDefaultAppearance()
        {
            return new AppearanceDefault();
        }
    }

    /// <summary>View info of a text editor.</summary>
    public class TextEditViewInfo : BaseEditViewInfo
    {
        public TextEditViewInfo(RepositoryItem item)
            : base(item)
        {
        }

        /// <summary>The tool tip for a point: the display text, or null when there is none.</summary>
        public ToolTipControlInfo GetToolTipInfo(Point point)
        {
            return CalcTextToolTipInfo(point);
        }

        protected virtual ToolTipControlInfo CalcTextToolTipInfo(Point point)
        {
            string text = DisplayText;
            return string.IsNullOrEmpty(text) ? null : new ToolTipControlInfo(this, text);
        }
    }

    /// <summary>View info of a button editor.</summary>
    public class ButtonEditViewInfo : TextEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItem item)
            : base(item)
        {
        }
    }

    /// <summary>View info of a date editor.</summary>
    public class DateEditViewInfo : ButtonEditViewInfo
    {
        public DateEditViewInfo(RepositoryItem item)
            : base(item)
        {
        }
    }
}
