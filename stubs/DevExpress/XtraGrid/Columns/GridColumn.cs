// Stand-in for DevExpress (DevExpress.XtraGrid.Columns), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a ColumnView: the bound field, caption, visibility, position, width and format.</summary>
    public class GridColumn : Component
    {
        private string name = string.Empty;
        private string fieldName = string.Empty;
        private string caption = string.Empty;
        private bool visible;
        private int visibleIndex = -1;
        private int width = 75;
        private int minWidth = 20;
        private int maxWidth;
        private ColumnSortOrder sortOrder = ColumnSortOrder.None;
        private RepositoryItem columnEdit;

        public GridColumn()
        {
            DisplayFormat = new FormatInfo();
            SummaryItem = new GridColumnSummaryItem();
            OptionsColumn = new OptionsColumn();
        }

        /// <summary>The view holding this column (null until added to its Columns).</summary>
        public ColumnView View { get; internal set; }

        public string Name
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        public string FieldName
        {
            get { return fieldName; }
            set
            {
                string newValue = value ?? string.Empty;
                if (newValue != fieldName)
                {
                    fieldName = newValue;
                    NotifyLayout();
                }
            }
        }

        /// <summary>Header text; when empty, a caption is made from FieldName ("ProfileName" gives "Profile Name").</summary>
        public string Caption
        {
            // Caption has only a setter in this stub, unlike DevExpress, where it can also be
            // read; here the stored text can be read back only through GetTextCaption.
            set
            {
                string newValue = value ?? string.Empty;
                if (newValue != caption)
                {
                    caption = newValue;
                    NotifyLayout();
                }
            }
        }

        /// <summary>
        /// Visible has only a setter in this stub, unlike DevExpress, where it can also be read.
        /// </summary>
        public bool Visible
        {
            set
            {
                if (View == null)
                {
                    visible = value;
                    if (!value)
                    {
                        visibleIndex = -1;
                    }
                    return;
                }
                List<GridColumn> order = View.VisibleOrder;
                bool shown = order.Contains(this);
                if (value == shown)
                {
                    return;
                }
                if (value)
                {
                    order.Add(this);
                }
                else
                {
                    order.Remove(this);
                }
                View.OnColumnLayoutChanged();
            }
        }

        /// <summary>Position among the visible columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get { return View != null ? View.VisibleOrder.IndexOf(this) : visibleIndex; }
            set
            {
                if (View == null)
                {
                    visibleIndex = value;
                    visible = value >= 0;
                    return;
                }
                List<GridColumn> order = View.VisibleOrder;
                int current = order.IndexOf(this);
                if (current == value || (value < 0 && current < 0))
                {
                    return;
                }
                order.Remove(this);
                if (value >= 0)
                {
                    order.Insert(Math.Min(value, order.Count), this);
                }
                View.OnColumnLayoutChanged();
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                int newValue = Math.Max(value, minWidth);
                if (maxWidth > 0)
                {
                    newValue = Math.Min(newValue, maxWidth);
                }
                if (newValue != width)
                {
                    width = newValue;
                    if (View != null)
                    {
                        View.OnColumnWidthChanged(this);
                    }
                }
            }
        }

        public int MinWidth
        {
            get { return minWidth; }
            set
            {
                minWidth = Math.Max(0, value);
                if (width < minWidth)
                {
                    Width = minWidth;
                }
                NotifyLayout();
            }
        }

        /// <summary>Largest width; 0 means no limit.</summary>
        public int MaxWidth
        {
            // MaxWidth has only a setter in this stub, unlike DevExpress, where it can also be
            // read.
            set
            {
                maxWidth = Math.Max(0, value);
                if (maxWidth > 0 && width > maxWidth)
                {
                    Width = maxWidth;
                }
                NotifyLayout();
            }
        }

        public FormatInfo DisplayFormat { get; private set; }

        public GridColumnSummaryItem SummaryItem { get; private set; }

        public OptionsColumn OptionsColumn { get; private set; }

        /// <summary>Editor of the cells; the stand-in grid shows plain text (check boxes for RepositoryItemCheckEdit).</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set
            {
                if (columnEdit != value)
                {
                    columnEdit = value;
                    NotifyLayout();
                }
            }
        }

        /// <summary>Type of an unbound column (a column whose FieldName is not a field of the rows); its values are kept per row.</summary>
        public UnboundColumnType UnboundType { get; set; }

        public ColumnSortOrder SortOrder
        {
            get
            {
                if (View == null)
                {
                    return sortOrder;
                }
                GridColumnSortInfo info = View.SortInfo[this];
                return info != null ? info.SortOrder : ColumnSortOrder.None;
            }
            set
            {
                if (View == null)
                {
                    sortOrder = value;
                    return;
                }
                View.SortInfo.SetColumnSort(this, value);
            }
        }

        /// <summary>The caption shown in the header.</summary>
        public string GetTextCaption()
        {
            if (!string.IsNullOrEmpty(caption))
            {
                return caption;
            }
            return SplitName(fieldName);
        }

        public override string ToString()
        {
            return GetTextCaption();
        }

        /// <summary>Applies the state set before the column was added to a view.</summary>
        internal void Attach(ColumnView view)
        {
            View = view;
            if (visible)
            {
                List<GridColumn> order = view.VisibleOrder;
                if (visibleIndex >= 0)
                {
                    order.Insert(Math.Min(visibleIndex, order.Count), this);
                }
                else
                {
                    order.Add(this);
                }
            }
            if (sortOrder != ColumnSortOrder.None)
            {
                view.SortInfo.SetColumnSort(this, sortOrder);
            }
        }

        /// <summary>Keeps the current state when the column leaves its view.</summary>
        internal void Detach()
        {
            if (View != null)
            {
                visibleIndex = View.VisibleOrder.IndexOf(this);
                visible = visibleIndex >= 0;
                GridColumnSortInfo info = View.SortInfo[this];
                sortOrder = info != null ? info.SortOrder : ColumnSortOrder.None;
            }
            View = null;
        }

        private void NotifyLayout()
        {
            if (View != null)
            {
                View.OnColumnLayoutChanged();
            }
        }

        /// <summary>Makes a caption from a field name: "SQLServerUserName" gives "SQL Server User Name".</summary>
        internal static string SplitName(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '_')
                {
                    if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                    {
                        sb.Append(' ');
                    }
                    continue;
                }
                if (i > 0 && char.IsUpper(c) && sb.Length > 0 && sb[sb.Length - 1] != ' ')
                {
                    char prev = text[i - 1];
                    bool nextLower = i + 1 < text.Length && char.IsLower(text[i + 1]);
                    if (char.IsLower(prev) || char.IsDigit(prev) || (char.IsUpper(prev) && nextLower))
                    {
                        sb.Append(' ');
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>Per-column options.</summary>
    public class OptionsColumn
    {
        /// <summary>
        /// These options have only getters in this stub, so AllowEdit always stays true, ReadOnly
        /// false and AllowSort true, unlike DevExpress, where all three can be set.
        /// </summary>
        private bool allowEdit = true;
        private bool readOnly;
        private bool allowSort = true;

        public bool AllowEdit
        {
            get { return allowEdit; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
        }

        public bool AllowSort
        {
            get { return allowSort; }
        }
    }

    /// <summary>The columns of a ColumnView.</summary>
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> items = new List<GridColumn>();
        private readonly ColumnView view;

        public GridColumnCollection(ColumnView view)
        {
            this.view = view;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public GridColumn this[int index]
        {
            get { return items[index]; }
        }

        public void Add(GridColumn column)
        {
            if (column == null || items.Contains(column))
            {
                return;
            }
            if (column.View != null && column.View != view)
            {
                column.View.Columns.Remove(column);
            }
            items.Add(column);
            column.Attach(view);
            view.OnColumnLayoutChanged();
        }

        /// <summary>Adds a visible column bound to the field.</summary>
        public GridColumn AddVisible(string fieldName)
        {
            GridColumn column = new GridColumn();
            column.FieldName = fieldName;
            column.Name = "col" + fieldName;
            column.Visible = true;
            Add(column);
            return column;
        }

        public void Remove(GridColumn column)
        {
            if (column == null || !items.Remove(column))
            {
                return;
            }
            view.VisibleOrder.Remove(column);
            view.SortInfo.RemoveColumn(column);
            column.Detach();
            view.OnColumnLayoutChanged();
        }

        public void Clear()
        {
            if (items.Count == 0)
            {
                return;
            }
            foreach (GridColumn column in items)
            {
                column.Detach();
            }
            items.Clear();
            view.VisibleOrder.Clear();
            view.SortInfo.RemoveAll();
            view.OnColumnLayoutChanged();
        }

        public bool Contains(GridColumn column)
        {
            return items.Contains(column);
        }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            if (fieldName == null)
            {
                return null;
            }
            GridColumn match = items.Find(c => c.FieldName == fieldName);
            return match ?? items.Find(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        public GridColumn ColumnByName(string columnName)
        {
            return items.Find(c => c.Name == columnName);
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            // A copy, so callers may change the collection while they enumerate.
            return new List<GridColumn>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A read-only list of columns (the visible columns in display order).</summary>
    public class GridColumnReadOnlyCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> items;

        public GridColumnReadOnlyCollection(IEnumerable<GridColumn> columns)
        {
            items = new List<GridColumn>(columns);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public GridColumn this[int index]
        {
            get { return items[index]; }
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>A sort level: a column and its direction.</summary>
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; private set; }

        public ColumnSortOrder SortOrder { get; internal set; }
    }

    /// <summary>The sort levels of a view, first level first (the first GroupCount levels are the grouping columns).</summary>
    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        private readonly List<GridColumnSortInfo> items = new List<GridColumnSortInfo>();
        private readonly ColumnView view;

        public GridColumnSortInfoCollection(ColumnView view)
        {
            this.view = view;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public GridColumnSortInfo this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>The sort level of the column, or null.</summary>
        public GridColumnSortInfo this[GridColumn column]
        {
            get { return items.Find(i => i.Column == column); }
        }

        public void Add(GridColumnSortInfo info)
        {
            if (info == null || info.Column == null)
            {
                return;
            }
            items.RemoveAll(i => i.Column == info.Column);
            if (info.SortOrder != ColumnSortOrder.None)
            {
                items.Add(info);
            }
            view.OnSortChanged();
        }

        public void ClearAndAddRange(GridColumnSortInfo[] infos)
        {
            items.Clear();
            foreach (GridColumnSortInfo info in infos)
            {
                if (info != null && info.Column != null && info.SortOrder != ColumnSortOrder.None)
                {
                    items.RemoveAll(i => i.Column == info.Column);
                    items.Add(info);
                }
            }
            view.OnSortChanged();
        }

        internal void SetColumnSort(GridColumn column, ColumnSortOrder sortOrder)
        {
            GridColumnSortInfo info = this[column];
            if (info != null && sortOrder != ColumnSortOrder.None)
            {
                if (info.SortOrder == sortOrder)
                {
                    return;
                }
                info.SortOrder = sortOrder;
            }
            else if (info != null)
            {
                items.Remove(info);
            }
            else if (sortOrder != ColumnSortOrder.None)
            {
                items.Add(new GridColumnSortInfo(column, sortOrder));
            }
            else
            {
                return;
            }
            view.OnSortChanged();
        }

        internal void RemoveColumn(GridColumn column)
        {
            items.RemoveAll(i => i.Column == column);
        }

        internal void RemoveAll()
        {
            items.Clear();
        }

        public IEnumerator<GridColumnSortInfo> GetEnumerator()
        {
            return new List<GridColumnSortInfo>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
