// Stand-in for DevExpress (DevExpress.XtraVerticalGrid), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>
    /// A vertical grid: one line per row, the row caption on the left and the value of the record on the
    /// right (an inner DataGridView with two columns). The record is DataSource itself, or the first item
    /// when DataSource is a list. Rows are created from the record's properties when none are defined.
    /// </summary>
    public class VGridControl : Control, ISupportInitialize
    {
        private const int CaptionColumn = 0;
        private const int ValueColumn = 1;
        private const int IndentWidth = 3;

        private readonly InnerGrid grid;
        private object dataSource;
        private object record;
        private PropertyDescriptorCollection properties;
        private int syncing;
        private int lockCount;
        private bool rebuildPending;
        private bool raisingHeaderWidth;

        public VGridControl()
        {
            grid = new InnerGrid(this);
            grid.Dock = DockStyle.Fill;
            grid.RowHeadersVisible = false;
            grid.ColumnHeadersVisible = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = true;
            grid.AllowUserToOrderColumns = false;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.MultiSelect = false;
            grid.EditMode = DataGridViewEditMode.EditOnEnter;
            grid.BackgroundColor = SystemColors.Window;
            grid.BorderStyle = BorderStyle.None;
            grid.StandardTab = true;

            DataGridViewTextBoxColumn captionColumn = new DataGridViewTextBoxColumn();
            captionColumn.ReadOnly = true;
            captionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            captionColumn.Width = 100;
            captionColumn.DefaultCellStyle.BackColor = SystemColors.Control;
            captionColumn.DefaultCellStyle.ForeColor = SystemColors.ControlText;
            captionColumn.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
            captionColumn.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            DataGridViewTextBoxColumn valueColumn = new DataGridViewTextBoxColumn();
            valueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            valueColumn.Width = 150;
            grid.Columns.Add(captionColumn);
            grid.Columns.Add(valueColumn);
            Controls.Add(grid);

            Rows = new VGridRows(this, null);
            OptionsBehavior = new VGridOptionsBehavior();
            OptionsBehavior.Changed += (s, e) => OnRowsChanged();
            ViewInfo = new VGridViewInfo(this);

            grid.CellFormatting += OnCellFormatting;
            grid.CellParsing += OnCellParsing;
            grid.CellValueChanged += OnCellValueChanged;
            grid.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
            grid.EditingControlShowing += OnEditingControlShowing;
            grid.CellClick += OnCellClick;
            grid.DataError += OnDataError;
            grid.ColumnWidthChanged += OnGridColumnWidthChanged;
            grid.KeyDown += (s, e) => OnKeyDown(e);
            grid.KeyUp += (s, e) => OnKeyUp(e);
            grid.KeyPress += (s, e) => OnKeyPress(e);
            grid.MouseDown += (s, e) => OnMouseDown(e);
            grid.MouseUp += (s, e) => OnMouseUp(e);
            grid.Click += (s, e) => OnClick(e);
            grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Size = new Size(250, 300);
        }

        /// <summary>A row value was edited.</summary>
        public event CellValueChangedEventHandler CellValueChanged;

        public event EventHandler RowHeaderWidthChanged;

        public event CustomDrawRowHeaderCellEventHandler CustomDrawRowHeaderCell;

        public event CustomDrawRowValueCellEventHandler CustomDrawRowValueCell;

        /// <summary>The record shown: an object, or a list whose first item is shown.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                record = null;
                properties = null;
                if (value != null)
                {
                    IList list = DevExpress.XtraGrid.DataSourceHelper.GetList(value, string.Empty);
                    // This stub shows only the first item of a list, so every value read or
                    // written here goes to that one record; DevExpress VGridControl shows the
                    // records of a list side by side, one record column each.
                    record = list != null && list.Count > 0 ? list[0] : null;
                    properties = DevExpress.XtraGrid.DataSourceHelper.GetItemProperties(list, value);
                }
                if (value != null && Rows.Count == 0 && properties != null)
                {
                    PopulateRows();
                }
                else
                {
                    OnRowsChanged();
                }
            }
        }

        public VGridRows Rows { get; private set; }

        public VGridOptionsBehavior OptionsBehavior { get; private set; }

        public VGridViewInfo ViewInfo { get; private set; }

        /// <summary>Width of the value column.</summary>
        public int RecordWidth
        {
            get { return grid.Columns[ValueColumn].Width; }
            set { grid.Columns[ValueColumn].Width = Math.Max(10, value); }
        }

        /// <summary>Width of the caption column.</summary>
        public int RowHeaderWidth
        {
            get { return grid.Columns[CaptionColumn].Width; }
            set { grid.Columns[CaptionColumn].Width = Math.Max(10, value); }
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }

        private void BeginUpdate()
        {
            lockCount++;
        }

        private void EndUpdate()
        {
            if (lockCount > 0 && --lockCount == 0 && rebuildPending)
            {
                Rebuild();
            }
        }

        /// <summary>Sizes the caption column to fit the captions.</summary>
        public void BestFit()
        {
            int width = 50;
            foreach (DataGridViewRow gridRow in grid.Rows)
            {
                string caption = Convert.ToString(gridRow.Cells[CaptionColumn].Value, CultureInfo.CurrentCulture);
                width = Math.Max(width, TextRenderer.MeasureText(caption, grid.Font).Width + 12);
            }
            RowHeaderWidth = width;
        }

        internal void OnRowsChanged()
        {
            if (lockCount > 0 || syncing > 0)
            {
                rebuildPending = true;
                return;
            }
            Rebuild();
        }

        internal object GetRowValue(BaseRow row)
        {
            PropertyDescriptor property = FindProperty(row);
            if (property != null)
            {
                try
                {
                    return property.GetValue(record);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return row.Properties.UnboundValue;
        }

        internal void SetRowValue(BaseRow row, object value)
        {
            PropertyDescriptor property = FindProperty(row);
            if (property != null)
            {
                if (!property.IsReadOnly)
                {
                    property.SetValue(record, DevExpress.XtraGrid.Views.Base.ColumnView.ConvertValue(value, property.PropertyType));
                }
            }
            else
            {
                row.Properties.UnboundValue = value;
            }
            RefreshRowValue(row);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (grid.CanFocus)
            {
                grid.Focus();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            grid.Enabled = Enabled;
        }

        protected virtual void OnRowHeaderWidthChanged(EventArgs e)
        {
            EventHandler handler = RowHeaderWidthChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void PopulateRows()
        {
            BeginUpdate();
            try
            {
                Rows.Clear();
                if (properties != null)
                {
                    foreach (PropertyDescriptor property in properties)
                    {
                        if (!property.IsBrowsable || (typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(byte[])))
                        {
                            continue;
                        }
                        EditorRow row = new EditorRow(property.Name);
                        row.Name = "row" + property.Name;
                        if (!string.IsNullOrEmpty(property.DisplayName) && property.DisplayName != property.Name)
                        {
                            row.Properties.Caption = property.DisplayName;
                        }
                        Rows.Add(row);
                    }
                }
                rebuildPending = true;
            }
            finally
            {
                EndUpdate();
            }
        }

        private void Rebuild()
        {
            rebuildPending = false;
            syncing++;
            try
            {
                if (grid.IsCurrentCellInEditMode)
                {
                    grid.CancelEdit();
                    grid.EndEdit();
                }
                grid.AllowUserToResizeRows = OptionsBehavior.ResizeRowHeaders;
                grid.Rows.Clear();
                List<DataGridViewRow> gridRows = new List<DataGridViewRow>();
                AddRows(Rows, 0, gridRows);
                grid.Rows.AddRange(gridRows.ToArray());
                foreach (DataGridViewRow gridRow in grid.Rows)
                {
                    BaseRow row = (BaseRow)gridRow.Tag;
                    if (IsCheckRow(row))
                    {
                        // Check boxes are put in once the row is in the grid (Mono rejects other cell types in new rows).
                        gridRow.Cells[ValueColumn] = new DataGridViewCheckBoxCell();
                        gridRow.Cells[ValueColumn].Value = CellValueOf(row);
                    }
                }
            }
            finally
            {
                syncing--;
            }
        }

        private void AddRows(VGridRows rows, int level, List<DataGridViewRow> gridRows)
        {
            foreach (BaseRow row in rows)
            {
                if (!row.Visible)
                {
                    continue;
                }
                DataGridViewRow gridRow = new DataGridViewRow();
                gridRow.CreateCells(grid);
                gridRow.Tag = row;
                gridRow.Cells[CaptionColumn].Value = new string(' ', level * IndentWidth) + row.Properties.Caption;
                if (!IsCheckRow(row))
                {
                    gridRow.Cells[ValueColumn].Value = CellValueOf(row);
                }
                gridRows.Add(gridRow);
                if (row.HasChildren)
                {
                    AddRows(row.ChildRows, level + 1, gridRows);
                }
            }
        }

        private object CellValueOf(BaseRow row)
        {
            object value = GetRowValue(row);
            if (IsCheckRow(row))
            {
                return value is bool ? value : false;
            }
            return value;
        }

        private void RefreshRowValue(BaseRow row)
        {
            foreach (DataGridViewRow gridRow in grid.Rows)
            {
                if (gridRow.Tag == row)
                {
                    syncing++;
                    try
                    {
                        gridRow.Cells[ValueColumn].Value = CellValueOf(row);
                    }
                    finally
                    {
                        syncing--;
                    }
                    grid.InvalidateRow(gridRow.Index);
                    return;
                }
            }
        }

        private PropertyDescriptor FindProperty(BaseRow row)
        {
            string fieldName = row.Properties.FieldName;
            if (record == null || string.IsNullOrEmpty(fieldName))
            {
                return null;
            }
            PropertyDescriptor property = properties != null ? properties.Find(fieldName, true) : null;
            return property ?? TypeDescriptor.GetProperties(record).Find(fieldName, true);
        }

        private Type GetRowType(BaseRow row)
        {
            PropertyDescriptor property = FindProperty(row);
            if (property != null)
            {
                return property.PropertyType;
            }
            switch (row.Properties.UnboundType)
            {
                case UnboundColumnType.Boolean:
                    return typeof(bool);
                case UnboundColumnType.Integer:
                    return typeof(int);
                case UnboundColumnType.Decimal:
                    return typeof(decimal);
                case UnboundColumnType.DateTime:
                    return typeof(DateTime);
                case UnboundColumnType.String:
                    return typeof(string);
                default:
                    return typeof(object);
            }
        }

        private bool IsCheckRow(BaseRow row)
        {
            Type type = GetRowType(row);
            return type == typeof(bool) || type == typeof(bool?) || row.Properties.RowEdit is RepositoryItemCheckEdit;
        }

        private BaseRow RowAt(int index)
        {
            return index >= 0 && index < grid.Rows.Count ? grid.Rows[index].Tag as BaseRow : null;
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            BaseRow row = RowAt(e.RowIndex);
            if (row == null)
            {
                return;
            }
            AppearanceObject appearance = new AppearanceObject();
            if (e.ColumnIndex == CaptionColumn)
            {
                CustomDrawRowHeaderCellEventHandler handler = CustomDrawRowHeaderCell;
                if (handler != null)
                {
                    string caption = Convert.ToString(e.Value, CultureInfo.CurrentCulture);
                    CustomDrawRowHeaderCellEventArgs args = new CustomDrawRowHeaderCellEventArgs(row, caption, appearance);
                    handler(this, args);
                    if (args.Caption != caption)
                    {
                        e.Value = args.Caption;
                        e.FormattingApplied = true;
                    }
                }
            }
            else
            {
                bool check = grid.Rows[e.RowIndex].Cells[ValueColumn] is DataGridViewCheckBoxCell;
                object value = GetRowValue(row);
                string text = check ? string.Empty : DevExpress.XtraGrid.Views.Base.ColumnView.FormatValue(null, value);
                // This stub raises the custom-draw events while the inner DataGridView formats a
                // cell, so a handler can change only the caption or text and the colours or font;
                // DevExpress raises them while painting, with a Graphics and bounds to draw with.
                CustomDrawRowValueCellEventHandler handler = CustomDrawRowValueCell;
                if (handler != null)
                {
                    // The record index passed here is always 0, because this stub shows only the
                    // first record; in DevExpress it names the record column being drawn.
                    CustomDrawRowValueCellEventArgs args = new CustomDrawRowValueCellEventArgs(row, 0, value, text, appearance);
                    handler(this, args);
                    text = args.CellText ?? string.Empty;
                }
                if (!check)
                {
                    e.Value = text;
                    e.FormattingApplied = true;
                }
            }
            if (!appearance.ForeColor.IsEmpty)
            {
                e.CellStyle.ForeColor = appearance.ForeColor;
                e.CellStyle.SelectionForeColor = appearance.ForeColor;
            }
            if (!appearance.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = appearance.BackColor;
            }
            if (appearance.Font != null)
            {
                e.CellStyle.Font = appearance.Font;
            }
        }

        private void OnCellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            BaseRow row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex != ValueColumn)
            {
                return;
            }
            try
            {
                e.Value = DevExpress.XtraGrid.Views.Base.ColumnView.ConvertValue(e.Value, GetRowType(row));
                e.ParsingApplied = true;
            }
            catch (Exception)
            {
                // Left to the DataGridView, which reports it through DataError.
            }
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            BaseRow row = RowAt(e.RowIndex);
            if (syncing > 0 || row == null || e.ColumnIndex != ValueColumn)
            {
                return;
            }
            DataGridViewCell cell = grid.Rows[e.RowIndex].Cells[ValueColumn];
            syncing++;
            try
            {
                SetRowValue(row, cell.Value);
                cell.ErrorText = string.Empty;
            }
            catch (Exception ex)
            {
                cell.Value = CellValueOf(row);
                cell.ErrorText = ex.Message;
                return;
            }
            finally
            {
                syncing--;
            }
            CellValueChangedEventHandler handler = CellValueChanged;
            if (handler != null)
            {
                // The record index is always 0 in this stub, because only the first record is
                // shown; DevExpress reports the index of the record that was edited.
                handler(this, new CellValueChangedEventArgs(row, 0, GetRowValue(row)));
            }
            if (rebuildPending && syncing == 0 && grid.IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() => OnRowsChanged()));
            }
        }

        private void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editor shows the raw value, not the display text.
            TextBox textBox = e.Control as TextBox;
            DataGridViewCell cell = grid.CurrentCell;
            if (textBox != null && cell != null)
            {
                textBox.Text = Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
            }
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a caption moves to its value.
            if (e.ColumnIndex == CaptionColumn && e.RowIndex >= 0)
            {
                try
                {
                    grid.CurrentCell = grid.Rows[e.RowIndex].Cells[ValueColumn];
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Exception != null)
            {
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = e.Exception.Message;
            }
        }

        private void OnGridColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Index != CaptionColumn || raisingHeaderWidth)
            {
                return;
            }
            raisingHeaderWidth = true;
            try
            {
                OnRowHeaderWidthChanged(EventArgs.Empty);
            }
            finally
            {
                raisingHeaderWidth = false;
            }
        }

        /// <summary>The DataGridView inside: Enter is passed to the VGridControl's KeyDown first.</summary>
        private sealed class InnerGrid : DataGridView
        {
            private readonly VGridControl owner;

            public InnerGrid(VGridControl owner)
            {
                this.owner = owner;
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                if ((keyData & Keys.KeyCode) == Keys.Enter)
                {
                    if (IsCurrentCellInEditMode)
                    {
                        EndEdit();
                    }
                    KeyEventArgs e = new KeyEventArgs(keyData);
                    owner.OnKeyDown(e);
                    if (e.Handled)
                    {
                        return true;
                    }
                }
                return base.ProcessDialogKey(keyData);
            }
        }
    }

    /// <summary>Behaviour options of a VGridControl.</summary>
    public class VGridOptionsBehavior
    {
        private bool resizeRowHeaders = true;

        internal event EventHandler Changed;

        /// <summary>Lets the user resize the row heights.</summary>
        public bool ResizeRowHeaders
        {
            get { return resizeRowHeaders; }
            set
            {
                if (resizeRowHeaders != value)
                {
                    resizeRowHeaders = value;
                    RaiseChanged();
                }
            }
        }

        private void RaiseChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Geometry of a VGridControl (VGridControl.ViewInfo).</summary>
    public class VGridViewInfo
    {
        private readonly VGridControl owner;

        internal VGridViewInfo(VGridControl owner)
        {
            this.owner = owner;
        }

        /// <summary>The rectangles of the grid, computed from its current size.</summary>
        public VGridViewRects ViewRects
        {
            get { return new VGridViewRects(owner); }
        }
    }

    /// <summary>The client area and the empty areas (right of the record) of a VGridControl.</summary>
    public class VGridViewRects
    {
        internal VGridViewRects(VGridControl owner)
        {
            Client = owner.ClientRectangle;
            List<Rectangle> empty = new List<Rectangle>();
            int used = owner.RowHeaderWidth + owner.RecordWidth;
            if (used < Client.Width)
            {
                empty.Add(new Rectangle(Client.Left + used, Client.Top, Client.Width - used, Client.Height));
            }
            EmptyRects = empty;
        }

        public Rectangle Client { get; private set; }

        public IList<Rectangle> EmptyRects { get; private set; }
    }
}
