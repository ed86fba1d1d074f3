// Stand-in for DevExpress (DevExpress.XtraVerticalGrid.Rows), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>A row of a VGridControl: a caption (row header) and a value; it may hold child rows.</summary>
    public abstract class BaseRow
    {
        private bool visible = true;

        protected BaseRow()
        {
            Properties = new RowProperties(this);
            ChildRows = new VGridRows(null, this);
            Name = string.Empty;
        }

        public string Name { get; set; }

        public RowProperties Properties { get; private set; }

        public VGridRows ChildRows { get; private set; }

        public bool HasChildren
        {
            get { return ChildRows.Count > 0; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    NotifyLayout();
                }
            }
        }

        /// <summary>The grid showing the row (null until the row is added to it).</summary>
        public VGridControl Grid
        {
            get { return Owner != null ? Owner.Grid : null; }
        }

        internal VGridRows Owner { get; set; }

        internal void NotifyLayout()
        {
            VGridControl grid = Grid;
            if (grid != null)
            {
                grid.OnRowsChanged();
            }
        }
    }

    /// <summary>A row with an editor for its value.</summary>
    public class EditorRow : BaseRow
    {
        public EditorRow()
        {
        }

        public EditorRow(string fieldName)
        {
            Properties.FieldName = fieldName;
        }
    }

    /// <summary>The settings of a row: its field, caption, value and editor.</summary>
    public class RowProperties
    {
        private readonly BaseRow row;
        private string fieldName = string.Empty;
        private string caption = string.Empty;
        private RepositoryItem rowEdit;

        public RowProperties(BaseRow row)
        {
            this.row = row;
        }

        /// <summary>The field of the data source shown in the row; empty for an unbound row.</summary>
        public string FieldName
        {
            get { return fieldName; }
            set
            {
                string newValue = value ?? string.Empty;
                if (newValue != fieldName)
                {
                    fieldName = newValue;
                    row.NotifyLayout();
                }
            }
        }

        /// <summary>The row header text; when empty, one is made from FieldName ("ProfileName" gives "Profile Name").</summary>
        public string Caption
        {
            get { return string.IsNullOrEmpty(caption) ? GridColumn.SplitName(fieldName) : caption; }
            set
            {
                string newValue = value ?? string.Empty;
                if (newValue != caption)
                {
                    caption = newValue;
                    row.NotifyLayout();
                }
            }
        }

        /// <summary>The value: the field of the grid's record for a bound row, else the row's own value.</summary>
        public object Value
        {
            set
            {
                VGridControl grid = row.Grid;
                if (grid != null)
                {
                    grid.SetRowValue(row, value);
                }
                else
                {
                    UnboundValue = value;
                }
            }
        }

        /// <summary>Type of the value of an unbound row.</summary>
        public UnboundColumnType UnboundType { get; set; }

        /// <summary>Editor of the value; RepositoryItemCheckEdit shows a check box, others a text box.</summary>
        public RepositoryItem RowEdit
        {
            get { return rowEdit; }
        }

        internal object UnboundValue { get; set; }
    }

    /// <summary>The rows of a VGridControl, or the child rows of a row.</summary>
    public class VGridRows : IEnumerable<BaseRow>
    {
        private readonly List<BaseRow> items = new List<BaseRow>();
        private readonly VGridControl grid;

        public VGridRows(VGridControl grid, BaseRow parentRow)
        {
            this.grid = grid;
            ParentRow = parentRow;
        }

        public BaseRow ParentRow { get; private set; }

        public VGridControl Grid
        {
            get { return ParentRow != null ? ParentRow.Grid : grid; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public BaseRow this[int index]
        {
            get { return items[index]; }
        }

        public int Add(BaseRow row)
        {
            if (row == null)
            {
                return -1;
            }
            AddCore(row);
            Notify();
            return items.Count - 1;
        }

        public void AddRange(BaseRow[] rows)
        {
            if (rows == null)
            {
                return;
            }
            foreach (BaseRow row in rows)
            {
                if (row != null)
                {
                    AddCore(row);
                }
            }
            Notify();
        }

        public void Remove(BaseRow row)
        {
            if (row != null && items.Remove(row))
            {
                row.Owner = null;
                Notify();
            }
        }

        public void Clear()
        {
            if (items.Count == 0)
            {
                return;
            }
            foreach (BaseRow row in items)
            {
                row.Owner = null;
            }
            items.Clear();
            Notify();
        }

        /// <summary>The first row (searching child rows too) bound to the field, or null.</summary>
        public BaseRow GetRowByFieldName(string fieldName)
        {
            return GetRowByFieldName(fieldName, true);
        }

        public BaseRow GetRowByFieldName(string fieldName, bool recursive)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }
            foreach (BaseRow row in items)
            {
                if (row.Properties.FieldName == fieldName)
                {
                    return row;
                }
            }
            if (recursive)
            {
                foreach (BaseRow row in items)
                {
                    BaseRow child = row.ChildRows.GetRowByFieldName(fieldName, true);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        public IEnumerator<BaseRow> GetEnumerator()
        {
            return new List<BaseRow>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void AddCore(BaseRow row)
        {
            if (row.Owner != null && row.Owner != this)
            {
                row.Owner.Remove(row);
            }
            if (!items.Contains(row))
            {
                items.Add(row);
            }
            row.Owner = this;
        }

        private void Notify()
        {
            VGridControl owner = Grid;
            if (owner != null)
            {
                owner.OnRowsChanged();
            }
        }
    }
}
