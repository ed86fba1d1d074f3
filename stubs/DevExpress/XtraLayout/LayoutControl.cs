// Stand-in for DevExpress (DevExpress.XtraLayout), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using LayoutPadding = DevExpress.XtraLayout.Utils.Padding;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType
    {
        Default,
        Custom
    }

    /// <summary>
    /// Lays out the controls of its items in plain rows: items with the same Location.Y form a row
    /// and share its width in proportion to their sizes; rows keep their heights, except that rows
    /// without fixed-size (Custom) items share the remaining height. Each item shows its caption
    /// on the left of its control. A collapsed group takes no room and hides its controls.
    /// </summary>
    public class LayoutControl : Control, ISupportInitialize, IStyleController
    {
        private LayoutControlGroup root;
        private int initCount;
        private bool arranging;
        private bool arrangeAgain;

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Root = new LayoutControlGroup();
        }

        /// <summary>
        /// Root can only be set in this stub, while DevExpress's LayoutControl.Root can also be
        /// read.
        /// </summary>
        public LayoutControlGroup Root
        {
            set
            {
                if (root != null)
                {
                    root.OwnerControl = null;
                }
                root = value;
                if (root != null)
                {
                    root.OwnerControl = this;
                    root.AttachControls();
                }
                RequestLayout();
            }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
            {
                initCount--;
            }
            if (root != null)
            {
                root.AttachControls();
            }
            RequestLayout();
        }

        internal void RequestLayout()
        {
            if (initCount == 0)
            {
                PerformLayout();
            }
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (root == null || initCount > 0)
            {
                return;
            }
            if (arranging)
            {
                arrangeAgain = true;
                return;
            }
            arranging = true;
            try
            {
                // Controls may resize themselves (and their items) while they are arranged.
                int passes = 0;
                do
                {
                    arrangeAgain = false;
                    root.Arrange(ClientRectangle);
                }
                while (arrangeAgain && ++passes < 3);
            }
            finally
            {
                arranging = false;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (root != null)
            {
                root.Paint(e.Graphics);
            }
        }
    }

    /// <summary>Common part of layout items and groups.</summary>
    public abstract class BaseLayoutItem : Component
    {
        private string text = string.Empty;
        private Size size;
        private LayoutPadding padding = new LayoutPadding(2, 2, 2, 2);
        private bool textVisible = true;

        internal LayoutControlGroup ParentGroup;
        internal LayoutControl OwnerControl;

        internal LayoutControl Owner
        {
            get { return ParentGroup != null ? ParentGroup.Owner : OwnerControl; }
        }

        public string Name { get; set; }

        /// <summary>
        /// CustomizationFormText is only stored here, and this stub has no customization form; in
        /// DevExpress this text labels the item in the Customization Form.
        /// </summary>
        public string CustomizationFormText { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                RequestLayout();
            }
        }

        public bool TextVisible
        {
            get { return textVisible; }
            set
            {
                textVisible = value;
                RequestLayout();
            }
        }

        public Point Location { get; set; }

        public Size Size
        {
            get { return size; }
            set
            {
                size = value;
                RequestLayout();
            }
        }

        public int Width
        {
            get { return size.Width; }
        }

        public LayoutPadding Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                RequestLayout();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RequestLayout();
        }

        internal void RequestLayout()
        {
            LayoutControl owner = Owner;
            if (owner != null)
            {
                owner.RequestLayout();
            }
        }

        /// <summary>Sets the arranged size without asking for another layout pass.</summary>
        internal void SetArrangedSize(Size value)
        {
            size = value;
        }

        internal static Rectangle Deflate(Rectangle rect, LayoutPadding padding)
        {
            return new Rectangle(rect.X + padding.Left, rect.Y + padding.Top,
                Math.Max(0, rect.Width - padding.Left - padding.Right), Math.Max(0, rect.Height - padding.Top - padding.Bottom));
        }

        internal abstract int NaturalHeight { get; }

        internal abstract bool IsFixedHeight { get; }

        internal abstract void Arrange(Rectangle bounds);

        internal abstract void HideControls();

        internal abstract void AttachControls();

        internal abstract void Paint(Graphics graphics);
    }

    /// <summary>A caption and a control.</summary>
    public class LayoutControlItem : BaseLayoutItem, ISupportInitialize
    {
        private Control control;
        private bool hiddenByLayout;
        private int textToControlDistance = 5;
        private Rectangle captionBounds;

        public LayoutControlItem()
        {
            AppearanceItemCaption = new AppearanceObject();
            AppearanceItemCaption.Changed += (s, e) => RequestLayout();
        }

        public AppearanceObject AppearanceItemCaption { get; private set; }

        /// <summary>
        /// Control can only be set in this stub, while DevExpress's LayoutControlItem.Control can
        /// also be read.
        /// </summary>
        public Control Control
        {
            set
            {
                control = value;
                AttachControls();
                RequestLayout();
            }
        }

        public Size MinSize { get; set; }

        /// <summary>
        /// Here Custom only marks the item's row as fixed-height, and MinSize.Height is applied
        /// whatever this value is, while MinSize.Width is never used. In DevExpress, Custom is what
        /// makes MinSize and MaxSize constrain the item.
        /// </summary>
        public SizeConstraintsType SizeConstraintsType { get; set; }

        /// <summary>Width of the caption area; 0 measures the text.</summary>
        public Size TextSize { get; set; }

        /// <summary>
        /// TextToControlDistance can only be set in this stub; DevExpress also lets it be read.
        /// </summary>
        public int TextToControlDistance
        {
            set
            {
                textToControlDistance = value;
                RequestLayout();
            }
        }

        private bool HasCaption
        {
            get { return TextVisible && Text.Length > 0; }
        }

        private Font CaptionFont
        {
            get
            {
                if (AppearanceItemCaption.Options.UseFont && AppearanceItemCaption.Font != null)
                {
                    return AppearanceItemCaption.Font;
                }
                return Owner != null ? Owner.Font : Control.DefaultFont;
            }
        }

        internal override int NaturalHeight
        {
            get
            {
                int height = Size.Height;
                if (height <= 0 && control != null)
                {
                    height = control.Height + Padding.Top + Padding.Bottom;
                }
                return Math.Max(height, MinSize.Height);
            }
        }

        internal override bool IsFixedHeight
        {
            get { return SizeConstraintsType == SizeConstraintsType.Custom; }
        }

        internal override void AttachControls()
        {
            LayoutControl owner = Owner;
            if (owner != null && control != null && control.Parent != owner)
            {
                owner.Controls.Add(control);
            }
        }

        internal override void HideControls()
        {
            captionBounds = Rectangle.Empty;
            if (control != null && !hiddenByLayout)
            {
                control.Visible = false;
                hiddenByLayout = true;
            }
        }

        internal override void Arrange(Rectangle bounds)
        {
            SetArrangedSize(bounds.Size);
            Rectangle inner = Deflate(bounds, Padding);
            captionBounds = Rectangle.Empty;
            if (HasCaption)
            {
                int captionWidth = TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text, CaptionFont).Width;
                captionWidth = Math.Min(captionWidth, inner.Width);
                captionBounds = new Rectangle(inner.X, inner.Y, captionWidth, inner.Height);
                int used = Math.Min(inner.Width, captionWidth + textToControlDistance);
                inner = new Rectangle(inner.X + used, inner.Y, inner.Width - used, inner.Height);
            }
            if (control != null && control.Parent == Owner)
            {
                if (hiddenByLayout)
                {
                    control.Visible = true;
                    hiddenByLayout = false;
                }
                if (control.Bounds != inner)
                {
                    control.Bounds = inner;
                }
            }
        }

        internal override void Paint(Graphics graphics)
        {
            if (captionBounds.IsEmpty)
            {
                return;
            }
            Color color = AppearanceItemCaption.Options.UseForeColor && !AppearanceItemCaption.ForeColor.IsEmpty
                ? AppearanceItemCaption.ForeColor
                : (Owner != null ? Owner.ForeColor : SystemColors.ControlText);
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.HidePrefix;
            Font font = CaptionFont;
            flags |= captionBounds.Height <= font.Height * 2 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Top;
            TextRenderer.DrawText(graphics, Text, font, captionBounds, color, flags);
        }
    }

    /// <summary>A group of items laid out in rows; it may show a caption and a border.</summary>
    public class LayoutControlGroup : BaseLayoutItem, ISupportInitialize
    {
        private const int CaptionHeight = 20;

        private bool groupBordersVisible = true;
        private bool expanded = true;
        private Rectangle frameBounds;

        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
        }

        public LayoutGroupItemCollection Items { get; private set; }

        /// <summary>
        /// EnableIndentsWithoutBorders is stored but never read by this stub's layout; in
        /// DevExpress it controls whether a borderless group keeps its indents.
        /// </summary>
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

        public bool GroupBordersVisible
        {
            set
            {
                groupBordersVisible = value;
                RequestLayout();
            }
        }

        /// <summary>
        /// ExpandButtonVisible is only stored. This stub draws no expand button, so collapsing
        /// happens only through Expanded. DevExpress shows a button in the group caption that
        /// toggles Expanded.
        /// </summary>
        public bool ExpandButtonVisible { get; set; }

        /// <summary>A collapsed group hides its items and keeps only its caption (if shown).</summary>
        public bool Expanded
        {
            // Expanded can only be set in this stub, while DevExpress's
            // LayoutControlGroup.Expanded can also be read.
            set
            {
                if (expanded != value)
                {
                    expanded = value;
                    RequestLayout();
                }
            }
        }

        private bool ShowsCaption
        {
            get { return groupBordersVisible && TextVisible; }
        }

        private int ChromeHeight
        {
            get { return (ShowsCaption ? CaptionHeight : 0) + (groupBordersVisible ? 2 : 0); }
        }

        internal override int NaturalHeight
        {
            get
            {
                if (!expanded)
                {
                    return ShowsCaption ? CaptionHeight : 0;
                }
                int height = 0;
                foreach (List<BaseLayoutItem> row in Rows())
                {
                    int rowHeight = 0;
                    foreach (BaseLayoutItem item in row)
                    {
                        rowHeight = Math.Max(rowHeight, item.NaturalHeight);
                    }
                    height += rowHeight;
                }
                return height + ChromeHeight + Padding.Top + Padding.Bottom;
            }
        }

        internal override bool IsFixedHeight
        {
            get
            {
                if (!expanded)
                {
                    return true;
                }
                foreach (BaseLayoutItem item in Items)
                {
                    if (!item.IsFixedHeight)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>The items grouped into rows (by Location.Y), each row ordered by Location.X.</summary>
        private List<List<BaseLayoutItem>> Rows()
        {
            SortedDictionary<int, List<BaseLayoutItem>> rows = new SortedDictionary<int, List<BaseLayoutItem>>();
            foreach (BaseLayoutItem item in Items)
            {
                List<BaseLayoutItem> row;
                if (!rows.TryGetValue(item.Location.Y, out row))
                {
                    row = new List<BaseLayoutItem>();
                    rows.Add(item.Location.Y, row);
                }
                row.Add(item);
            }
            List<List<BaseLayoutItem>> result = new List<List<BaseLayoutItem>>();
            foreach (List<BaseLayoutItem> row in rows.Values)
            {
                row.Sort((a, b) => a.Location.X.CompareTo(b.Location.X));
                result.Add(row);
            }
            return result;
        }

        internal override void AttachControls()
        {
            foreach (BaseLayoutItem item in Items)
            {
                item.AttachControls();
            }
        }

        internal override void HideControls()
        {
            frameBounds = Rectangle.Empty;
            foreach (BaseLayoutItem item in Items)
            {
                item.HideControls();
            }
        }

        internal override void Arrange(Rectangle bounds)
        {
            SetArrangedSize(bounds.Size);
            frameBounds = groupBordersVisible ? bounds : Rectangle.Empty;
            if (!expanded)
            {
                foreach (BaseLayoutItem item in Items)
                {
                    item.HideControls();
                }
                return;
            }
            Rectangle content = bounds;
            if (groupBordersVisible)
            {
                int top = ShowsCaption ? CaptionHeight : 1;
                content = new Rectangle(bounds.X + 1, bounds.Y + top, Math.Max(0, bounds.Width - 2), Math.Max(0, bounds.Height - top - 1));
            }
            content = Deflate(content, Padding);

            List<List<BaseLayoutItem>> rows = Rows();
            int[] heights = new int[rows.Count];
            bool[] flexible = new bool[rows.Count];
            int natural = 0;
            int flexibleNatural = 0;
            int flexibleCount = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                foreach (BaseLayoutItem item in rows[i])
                {
                    heights[i] = Math.Max(heights[i], item.NaturalHeight);
                    flexible[i] |= !item.IsFixedHeight;
                }
                natural += heights[i];
                if (flexible[i])
                {
                    flexibleNatural += heights[i];
                    flexibleCount++;
                }
            }
            int extra = content.Height - natural;
            if (extra != 0 && flexibleCount > 0)
            {
                int left = extra;
                int seen = 0;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (!flexible[i])
                    {
                        continue;
                    }
                    seen++;
                    int share = seen == flexibleCount ? left
                        : (flexibleNatural > 0 ? (int)((long)extra * heights[i] / flexibleNatural) : extra / flexibleCount);
                    heights[i] = Math.Max(0, heights[i] + share);
                    left -= share;
                }
            }

            int y = content.Y;
            for (int i = 0; i < rows.Count; i++)
            {
                List<BaseLayoutItem> row = rows[i];
                int total = 0;
                foreach (BaseLayoutItem item in row)
                {
                    total += Math.Max(1, item.Width);
                }
                int x = content.X;
                for (int j = 0; j < row.Count; j++)
                {
                    int width = j == row.Count - 1 ? content.Right - x : (int)((long)content.Width * Math.Max(1, row[j].Width) / total);
                    row[j].Arrange(new Rectangle(x, y, Math.Max(0, width), heights[i]));
                    x += width;
                }
                y += heights[i];
            }
        }

        internal override void Paint(Graphics graphics)
        {
            if (!frameBounds.IsEmpty && frameBounds.Width > 1 && frameBounds.Height > 1)
            {
                graphics.DrawRectangle(SystemPens.ControlDark, frameBounds.X, frameBounds.Y, frameBounds.Width - 1, frameBounds.Height - 1);
                if (ShowsCaption)
                {
                    Rectangle caption = new Rectangle(frameBounds.X + 1, frameBounds.Y + 1, frameBounds.Width - 2, CaptionHeight - 1);
                    graphics.FillRectangle(SystemBrushes.Control, caption);
                    Font font = Owner != null ? Owner.Font : Control.DefaultFont;
                    TextRenderer.DrawText(graphics, Text, font, new Rectangle(caption.X + 4, caption.Y, caption.Width - 8, caption.Height),
                        SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.HidePrefix);
                }
            }
            if (expanded)
            {
                foreach (BaseLayoutItem item in Items)
                {
                    item.Paint(graphics);
                }
            }
        }
    }

    /// <summary>The items of a layout group.</summary>
    public class LayoutGroupItemCollection : IEnumerable
    {
        private readonly List<BaseLayoutItem> items = new List<BaseLayoutItem>();
        private readonly LayoutControlGroup owner;

        internal LayoutGroupItemCollection(LayoutControlGroup owner)
        {
            this.owner = owner;
        }

        public void AddRange(BaseLayoutItem[] newItems)
        {
            if (newItems == null)
            {
                return;
            }
            foreach (BaseLayoutItem item in newItems)
            {
                if (item != null && !items.Contains(item))
                {
                    items.Add(item);
                    item.ParentGroup = owner;
                    item.AttachControls();
                }
            }
            owner.RequestLayout();
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }
}
