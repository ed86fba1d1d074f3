// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Grid), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// A table view: one row per record, one column per GridColumn. When it is the MainView of a GridControl
    /// it fills the control's inner DataGridView (unbound rows, values read from and written to the data
    /// objects) and turns the DataGridView's events into the view's events.
    /// </summary>
    public class GridView : ColumnView, ISupportInitialize
    {
        private DataGridView attached;
        private int syncing;
        private int cellEventDepth;
        private bool deferredData;
        private bool deferredLayout;
        private bool deferScheduled;
        private bool rowModified;
        private int modifiedRowIndex = -1;
        private int addingRowIndex = -1;
        private object addingObject;
        private int groupCount;

        public GridView()
        {
            OptionsBehavior = new GridOptionsBehavior();
            OptionsView = new GridOptionsView();
            OptionsMenu = new GridOptionsMenu();
            OptionsSelection = new GridOptionsSelection();
            OptionsNavigation = new GridOptionsNavigation();
            GroupSummary = new GridGroupSummaryItemCollection();
            EventHandler changed = (s, e) => OnColumnLayoutChanged();
            OptionsBehavior.Changed += changed;
            // The rows too: the auto-filter row filters them while it is shown.
            OptionsView.Changed += (s, e) =>
            {
                OnColumnLayoutChanged();
                RefreshData();
            };
            OptionsSelection.Changed += changed;
        }

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public event GridMenuEventHandler ShowGridMenu;

        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event RowStyleEventHandler RowStyle;

        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;

        public GridOptionsBehavior OptionsBehavior { get; private set; }

        public GridOptionsView OptionsView { get; private set; }

        public GridOptionsMenu OptionsMenu { get; private set; }

        public GridOptionsSelection OptionsSelection { get; private set; }

        public GridOptionsNavigation OptionsNavigation { get; private set; }


        public GridGroupSummaryItemCollection GroupSummary { get; private set; }

        /// <summary>Number of leading SortInfo levels that group the rows (the stand-in sorts by them).</summary>
        public int GroupCount
        {
            get { return groupCount; }
            set { groupCount = Math.Max(0, value); }
        }

        public GroupFooterShowMode GroupFooterShowMode { get; set; }

        /// <summary>Height of the footer; 0 keeps the default.</summary>
        public int FooterPanelHeight { get; set; }

        /// <summary>True while a cell editor is open.</summary>
        public bool IsEditing
        {
            get { return attached != null && attached.IsCurrentCellInEditMode; }
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }

        /// <summary>What is at the point (GridControl client coordinates).</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            DataGridView grid = attached;
            if (grid == null)
            {
                return new GridHitInfo();
            }
            DataGridView.HitTestInfo info = grid.HitTest(pt.X - grid.Left, pt.Y - grid.Top);
            switch (info.Type)
            {
                case DataGridViewHitTestType.Cell:
                    return new GridHitInfo(pt, GridHitTest.RowCell, HandleOfGridRow(info.RowIndex), ColumnOf(info.ColumnIndex));
                case DataGridViewHitTestType.RowHeader:
                    return new GridHitInfo(pt, GridHitTest.RowIndicator, HandleOfGridRow(info.RowIndex), null);
                case DataGridViewHitTestType.ColumnHeader:
                    return new GridHitInfo(pt, GridHitTest.Column, GridControl.InvalidRowHandle, ColumnOf(info.ColumnIndex));
                default:
                    Rectangle client = new Rectangle(grid.Left, grid.Top, grid.Width, grid.Height);
                    if (client.Contains(pt))
                    {
                        return new GridHitInfo(pt, GridHitTest.EmptyRow, GridControl.InvalidRowHandle, null);
                    }
                    return new GridHitInfo(pt, GridHitTest.None, GridControl.InvalidRowHandle, null);
            }
        }

        public override int[] GetSelectedRows()
        {
            if (attached == null || !OptionsSelection.MultiSelect)
            {
                return base.GetSelectedRows();
            }
            List<int> handles = new List<int>();
            foreach (DataGridViewRow row in attached.SelectedRows)
            {
                int handle = HandleOfGridRow(row.Index);
                if (IsValidRowHandle(handle))
                {
                    handles.Add(handle);
                }
            }
            handles.Sort();
            return handles.ToArray();
        }

        public override void UnselectRow(int rowHandle)
        {
            int index = GridRowOfHandle(rowHandle);
            if (index >= 0 && OptionsSelection.MultiSelect)
            {
                attached.Rows[index].Selected = false;
            }
        }

        public override void SelectAll()
        {
            if (attached == null || !OptionsSelection.MultiSelect)
            {
                return;
            }
            foreach (DataGridViewRow row in attached.Rows)
            {
                if (!row.IsNewRow)
                {
                    row.Selected = true;
                }
            }
        }

        public override void ClearSelection()
        {
            if (attached != null && OptionsSelection.MultiSelect)
            {
                attached.ClearSelection();
            }
        }

        /// <summary>Raises ValidatingEditor for the value being edited; false (with an error on the cell) when it is rejected.</summary>
        public bool ValidateEditor()
        {
            if (!IsEditing)
            {
                return true;
            }
            DataGridViewCell cell = attached.CurrentCell;
            ValidationResult result = Validate(cell.EditedFormattedValue);
            if (!result.Valid)
            {
                cell.ErrorText = result.ErrorText;
            }
            return result.Valid;
        }

        /// <summary>Shows an error on the column's cell of the focused row (on the row when column is null).</summary>
        public void SetColumnError(GridColumn column, string errorText, ErrorType errorType)
        {
            // The errorType argument is ignored in this stub, so every error shows the
            // DataGridView's single error icon, unlike DevExpress, which picks the icon by
            // ErrorType.
            int index = GridRowOfHandle(FocusedRowHandle);
            if (index < 0)
            {
                return;
            }
            DataGridViewRow row = attached.Rows[index];
            int columnIndex = GridColumnIndexOf(column);
            if (column == null || columnIndex < 0)
            {
                row.ErrorText = errorText ?? string.Empty;
            }
            else
            {
                row.Cells[columnIndex].ErrorText = errorText ?? string.Empty;
            }
        }

        /// <summary>Removes the errors of the focused row.</summary>
        public void ClearColumnErrors()
        {
            int index = GridRowOfHandle(FocusedRowHandle);
            if (index < 0)
            {
                return;
            }
            DataGridViewRow row = attached.Rows[index];
            row.ErrorText = string.Empty;
            foreach (DataGridViewCell cell in row.Cells)
            {
                cell.ErrorText = string.Empty;
            }
        }

        internal override bool AutoPopulateColumns
        {
            get { return OptionsBehavior.AutoPopulateColumns; }
        }

        internal override object NewRowObject
        {
            get { return addingObject; }
        }

        internal override void OnMainViewChanged(bool isMain)
        {
            if (attached != null)
            {
                Unhook(attached);
                attached = null;
            }
            if (isMain && GridControl != null)
            {
                attached = GridControl.Grid;
                Hook(attached);
                UpdateView(true, true);
            }
        }

        internal override bool IsRowShown(object row)
        {
            return !OptionsView.ShowAutoFilterRow || GridControl == null || GridControl.MainView != this || GridControl.AutoFilterRow.Matches(row);
        }

        internal void RaiseRowStyle(RowStyleEventArgs e)
        {
            RowStyleEventHandler handler = RowStyle;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal override void OnColumnWidthChanged(GridColumn column)
        {
            int index = GridColumnIndexOf(column);
            if (index < 0)
            {
                return;
            }
            syncing++;
            try
            {
                attached.Columns[index].FillWeight = Math.Max(1, column.Width);
            }
            finally
            {
                syncing--;
            }
        }

        internal override void UpdateView(bool dataChanged, bool layoutChanged)
        {
            DataGridView grid = attached;
            if (grid == null)
            {
                return;
            }
            dataChanged |= deferredData;
            layoutChanged |= deferredLayout;
            if (cellEventDepth > 0)
            {
                // The DataGridView cannot rebuild its rows inside its own cell events; redraw right after.
                deferredData = dataChanged;
                deferredLayout = layoutChanged;
                if (!deferScheduled && grid.IsHandleCreated)
                {
                    deferScheduled = true;
                    grid.BeginInvoke(new MethodInvoker(RunDeferred));
                }
                return;
            }
            deferredData = false;
            deferredLayout = false;
            if (!dataChanged && !layoutChanged)
            {
                return;
            }
            syncing++;
            try
            {
                if (grid.IsCurrentCellInEditMode)
                {
                    grid.CancelEdit();
                    grid.EndEdit();
                }
                if (layoutChanged)
                {
                    ApplyGridOptions(grid);
                    BuildGridColumns(grid);
                }
                BuildGridRows(grid);
                ApplyFocus(grid);
                UpdateFooter();
            }
            finally
            {
                syncing--;
            }
        }

        internal override void UpdateRow(int rowHandle)
        {
            int index = GridRowOfHandle(rowHandle);
            if (index < 0 || cellEventDepth > 0 && attached.IsCurrentCellInEditMode)
            {
                return;
            }
            syncing++;
            try
            {
                FillRow(attached.Rows[index], rowHandle == GridControl.NewItemRowHandle ? addingObject : GetRow(rowHandle));
                attached.InvalidateRow(index);
            }
            finally
            {
                syncing--;
            }
            UpdateFooter();
        }

        private void RunDeferred()
        {
            deferScheduled = false;
            UpdateView(false, false);
        }

        private void Hook(DataGridView grid)
        {
            grid.CellFormatting += OnCellFormatting;
            grid.CellPainting += OnCellPainting;
            grid.CellParsing += OnCellParsing;
            grid.CellValueChanged += OnCellValueChanged;
            grid.CellBeginEdit += OnCellBeginEdit;
            grid.CellValidating += OnCellValidating;
            grid.CurrentCellChanged += OnCurrentCellChanged;
            grid.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
            grid.EditingControlShowing += OnEditingControlShowing;
            grid.RowValidated += OnRowValidated;
            grid.UserAddedRow += OnUserAddedRow;
            grid.RowsRemoved += OnRowsRemoved;
            grid.DataError += OnDataError;
            grid.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            grid.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            grid.KeyDown += OnGridKeyDown;
            grid.KeyUp += OnGridKeyUp;
            grid.MouseDown += OnGridMouseDown;
            grid.MouseUp += OnGridMouseUp;
            grid.MouseEnter += OnGridMouseEnter;
            grid.DoubleClick += OnGridDoubleClick;
            grid.Leave += OnGridLeave;
        }

        private void Unhook(DataGridView grid)
        {
            grid.CellFormatting -= OnCellFormatting;
            grid.CellPainting -= OnCellPainting;
            grid.CellParsing -= OnCellParsing;
            grid.CellValueChanged -= OnCellValueChanged;
            grid.CellBeginEdit -= OnCellBeginEdit;
            grid.CellValidating -= OnCellValidating;
            grid.CurrentCellChanged -= OnCurrentCellChanged;
            grid.CurrentCellDirtyStateChanged -= OnCurrentCellDirtyStateChanged;
            grid.EditingControlShowing -= OnEditingControlShowing;
            grid.RowValidated -= OnRowValidated;
            grid.UserAddedRow -= OnUserAddedRow;
            grid.RowsRemoved -= OnRowsRemoved;
            grid.DataError -= OnDataError;
            grid.ColumnHeaderMouseClick -= OnColumnHeaderMouseClick;
            grid.ColumnDisplayIndexChanged -= OnColumnDisplayIndexChanged;
            grid.KeyDown -= OnGridKeyDown;
            grid.KeyUp -= OnGridKeyUp;
            grid.MouseDown -= OnGridMouseDown;
            grid.MouseUp -= OnGridMouseUp;
            grid.MouseEnter -= OnGridMouseEnter;
            grid.DoubleClick -= OnGridDoubleClick;
            grid.Leave -= OnGridLeave;
        }

        private void ApplyGridOptions(DataGridView grid)
        {
            bool editable = OptionsBehavior.Editable;
            grid.ReadOnly = !editable;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.AllowUserToOrderColumns = true;
            grid.ClipboardCopyMode = OptionsBehavior.CopyToClipboardWithColumnHeaders
                ? DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText
                : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            grid.AllowUserToAddRows = editable && OptionsView.NewItemRowPosition != NewItemRowPosition.None && CanAddRows();
            GridControl.AutoFilterRow.Visible = OptionsView.ShowAutoFilterRow;
        }

        private void BuildGridColumns(DataGridView grid)
        {
            grid.Columns.Clear();
            foreach (GridColumn column in VisibleOrder)
            {
                // Only bool columns and columns whose ColumnEdit is a RepositoryItemCheckEdit get
                // their own cell type in this stub, and every other ColumnEdit is shown as plain
                // text, unlike DevExpress, which shows the cell through the column's repository
                // item.
                DataGridViewColumn gridColumn = IsCheckColumn(column) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                gridColumn.Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name;
                gridColumn.HeaderText = column.GetTextCaption();
                gridColumn.Tag = column;
                gridColumn.MinimumWidth = Math.Max(2, column.MinWidth);
                gridColumn.Width = Math.Max(gridColumn.MinimumWidth, column.Width);
                gridColumn.ReadOnly = IsColumnReadOnly(column);
                gridColumn.SortMode = column.OptionsColumn.AllowSort
                    ? DataGridViewColumnSortMode.Programmatic
                    : DataGridViewColumnSortMode.NotSortable;
                gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                gridColumn.FillWeight = Math.Max(1, column.Width);
                grid.Columns.Add(gridColumn);
                if (gridColumn.SortMode != DataGridViewColumnSortMode.NotSortable)
                {
                    ColumnSortOrder order = column.SortOrder;
                    gridColumn.HeaderCell.SortGlyphDirection = order == ColumnSortOrder.Ascending ? System.Windows.Forms.SortOrder.Ascending
                        : order == ColumnSortOrder.Descending ? System.Windows.Forms.SortOrder.Descending : System.Windows.Forms.SortOrder.None;
                }
            }
            GridControl.AutoFilterRow.Build(this);
        }

        private void BuildGridRows(DataGridView grid)
        {
            addingRowIndex = -1;
            addingObject = null;
            rowModified = false;
            modifiedRowIndex = -1;
            grid.Rows.Clear();
            int count = RowCount;
            if (count == 0 || grid.Columns.Count == 0)
            {
                // A DataGridView without columns cannot hold rows.
                return;
            }
            // This stub builds one DataGridView row per data row and no group rows, so a
            // GroupCount above zero only sorts the rows, unlike DevExpress, which shows
            // collapsible group rows.
            DataGridViewRow[] gridRows = new DataGridViewRow[count];
            for (int handle = 0; handle < count; handle++)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(grid);
                FillRow(row, GetRow(handle));
                gridRows[handle] = row;
            }
            grid.Rows.AddRange(gridRows);
        }

        private void FillRow(DataGridViewRow row, object data)
        {
            for (int i = 0; i < row.Cells.Count && i < VisibleOrder.Count; i++)
            {
                GridColumn column = ColumnOf(i);
                if (column == null)
                {
                    continue;
                }
                object value = data != null ? GetValue(data, column.FieldName, column) : null;
                if (row.Cells[i] is DataGridViewCheckBoxCell)
                {
                    value = value is bool ? value : false;
                }
                row.Cells[i].Value = value;
            }
        }

        private void ApplyFocus(DataGridView grid)
        {
            int index = GridRowOfHandle(FocusedRowHandle);
            try
            {
                if (index < 0 || grid.Columns.Count == 0)
                {
                    if (grid.CurrentCell != null && !(FocusedRowHandle == GridControl.NewItemRowHandle))
                    {
                        grid.CurrentCell = null;
                    }
                    return;
                }
                int columnIndex = Math.Max(0, GridColumnIndexOf(FocusedColumn));
                DataGridViewCell cell = grid.Rows[index].Cells[columnIndex];
                if (grid.CurrentCell != cell)
                {
                    grid.CurrentCell = cell;
                }
                else if (!grid.Rows[index].Selected && !OptionsSelection.MultiSelect)
                {
                    grid.Rows[index].Selected = true;
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void UpdateFooter()
        {
            if (GridControl == null)
            {
                return;
            }
            System.Windows.Forms.Label footer = GridControl.Footer;
            footer.Visible = OptionsView.ShowFooter;
            if (!OptionsView.ShowFooter)
            {
                return;
            }
            if (FooterPanelHeight > 0)
            {
                footer.Height = FooterPanelHeight;
            }
            List<string> parts = new List<string>();
            foreach (GridColumn column in VisibleOrder)
            {
                GridColumnSummaryItem summary = column.SummaryItem;
                // This stub skips Custom summaries, unlike DevExpress, which raises
                // CustomSummaryCalculate for them.
                if (summary.SummaryType == SummaryItemType.None || summary.SummaryType == SummaryItemType.Custom)
                {
                    continue;
                }
                List<object> values = new List<object>();
                for (int handle = 0; handle < RowCount; handle++)
                {
                    values.Add(GetRowCellValue(handle, column));
                }
                string text = summary.Format(summary.Calculate(values));
                if (text.Length > 0)
                {
                    parts.Add(text);
                }
            }
            // This stub shows the footer as one label with all the summary texts joined by spaces,
            // unlike DevExpress, which shows each column's summary in a footer cell under that
            // column.
            footer.Text = string.Join("     ", parts);
        }

        private bool CanAddRows()
        {
            IList list = List;
            if (list == null)
            {
                return false;
            }
            IBindingList bindingList = list as IBindingList;
            if (bindingList != null)
            {
                return bindingList.AllowNew;
            }
            if (list.IsFixedSize || list.IsReadOnly)
            {
                return false;
            }
            Type itemType = DataSourceHelper.GetItemType(list);
            return itemType != null && itemType != typeof(object) && !itemType.IsAbstract && !itemType.IsInterface
                && (itemType.IsValueType || itemType.GetConstructor(Type.EmptyTypes) != null);
        }

        private bool IsCheckColumn(GridColumn column)
        {
            Type type = GetColumnType(column);
            return type == typeof(bool) || type == typeof(bool?) || column.ColumnEdit is RepositoryItemCheckEdit;
        }

        private GridColumn ColumnOf(int gridColumnIndex)
        {
            if (attached == null || gridColumnIndex < 0 || gridColumnIndex >= attached.Columns.Count)
            {
                return null;
            }
            return attached.Columns[gridColumnIndex].Tag as GridColumn;
        }

        private int GridColumnIndexOf(GridColumn column)
        {
            if (attached == null || column == null)
            {
                return -1;
            }
            foreach (DataGridViewColumn gridColumn in attached.Columns)
            {
                if (gridColumn.Tag == column)
                {
                    return gridColumn.Index;
                }
            }
            return -1;
        }

        private int HandleOfGridRow(int index)
        {
            if (attached == null || index < 0 || index >= attached.Rows.Count)
            {
                return GridControl.InvalidRowHandle;
            }
            if (index == addingRowIndex || attached.Rows[index].IsNewRow)
            {
                return GridControl.NewItemRowHandle;
            }
            return IsValidRowHandle(index) ? index : GridControl.InvalidRowHandle;
        }

        private int GridRowOfHandle(int handle)
        {
            if (attached == null)
            {
                return -1;
            }
            if (handle == GridControl.NewItemRowHandle)
            {
                if (addingRowIndex >= 0)
                {
                    return addingRowIndex;
                }
                return attached.AllowUserToAddRows ? attached.NewRowIndex : -1;
            }
            return IsValidRowHandle(handle) && handle < attached.Rows.Count ? handle : -1;
        }

        private object RowObjectOfGridRow(int index)
        {
            int handle = HandleOfGridRow(index);
            return handle == GridControl.NewItemRowHandle ? addingObject : GetRow(handle);
        }

        private ValidationResult Validate(object value)
        {
            DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e = RaiseValidatingEditor(value);
            return new ValidationResult(e.Valid, string.IsNullOrEmpty(e.ErrorText) ? "Invalid value" : e.ErrorText);
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column == null || e.RowIndex < 0)
            {
                return;
            }
            int handle = HandleOfGridRow(e.RowIndex);
            if (handle == GridControl.InvalidRowHandle || (handle == GridControl.NewItemRowHandle && addingObject == null))
            {
                return;
            }
            cellEventDepth++;
            try
            {
                Font font = e.CellStyle.Font ?? attached.Font;
                AppearanceObject appearance = new AppearanceObject();
                appearance.Font = font;
                RowStyleEventHandler rowStyle = RowStyle;
                if (rowStyle != null)
                {
                    rowStyle(this, new RowStyleEventArgs(handle, appearance));
                }
                bool check = attached.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn;
                object value = e.Value;
                string text = check ? string.Empty : GetDisplayText(handle, column, value);
                RowCellCustomDrawEventHandler customDraw = CustomDrawCell;
                if (customDraw != null)
                {
                    // Only DisplayText and the appearance's colors and font are read back after
                    // the handler runs, so in this stub a handler cannot paint the cell itself, as
                    // it can in DevExpress.
                    RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(handle, column, value, text, appearance);
                    customDraw(this, args);
                    text = args.DisplayText ?? string.Empty;
                }
                if (!check)
                {
                    e.Value = text;
                    e.FormattingApplied = true;
                }
                if (!appearance.BackColor.IsEmpty)
                {
                    e.CellStyle.BackColor = appearance.BackColor;
                }
                if (!appearance.ForeColor.IsEmpty)
                {
                    e.CellStyle.ForeColor = appearance.ForeColor;
                }
                if (appearance.Font != null && !appearance.Font.Equals(font))
                {
                    e.CellStyle.Font = appearance.Font;
                }
            }
            finally
            {
                cellEventDepth--;
            }
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0)
            {
                return;
            }
            ColumnHeaderCustomDrawEventHandler handler = CustomDrawColumnHeader;
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (handler == null || column == null)
            {
                return;
            }
            cellEventDepth++;
            try
            {
                AppearanceObject appearance = new AppearanceObject();
                // Only the fore and back colors of the appearance are read back in this stub,
                // unlike DevExpress, where the handler can also set the header font or paint the
                // header itself.
                handler(this, new ColumnHeaderCustomDrawEventArgs(column, appearance));
                DataGridViewCellStyle style = attached.Columns[e.ColumnIndex].HeaderCell.Style;
                if (!appearance.ForeColor.IsEmpty)
                {
                    e.CellStyle.ForeColor = appearance.ForeColor;
                    if (style.ForeColor != appearance.ForeColor)
                    {
                        style.ForeColor = appearance.ForeColor;
                    }
                }
                if (!appearance.BackColor.IsEmpty)
                {
                    e.CellStyle.BackColor = appearance.BackColor;
                    if (style.BackColor != appearance.BackColor)
                    {
                        style.BackColor = appearance.BackColor;
                    }
                }
            }
            finally
            {
                cellEventDepth--;
            }
        }

        private void OnCellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column == null)
            {
                return;
            }
            try
            {
                e.Value = ConvertValue(e.Value, GetColumnType(column));
                e.ParsingApplied = true;
            }
            catch (Exception)
            {
                // Left to the DataGridView, which reports it through DataError.
            }
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (syncing > 0 || e.RowIndex < 0)
            {
                return;
            }
            GridColumn column = ColumnOf(e.ColumnIndex);
            object row = RowObjectOfGridRow(e.RowIndex);
            if (column == null || row == null)
            {
                return;
            }
            int handle = HandleOfGridRow(e.RowIndex);
            DataGridViewCell cell = attached.Rows[e.RowIndex].Cells[e.ColumnIndex];
            cellEventDepth++;
            try
            {
                try
                {
                    SetValue(row, column.FieldName, column, cell.Value);
                }
                catch (Exception ex)
                {
                    syncing++;
                    try
                    {
                        cell.Value = GetValue(row, column.FieldName, column);
                    }
                    finally
                    {
                        syncing--;
                    }
                    cell.ErrorText = ex.Message;
                    return;
                }
                rowModified = true;
                modifiedRowIndex = e.RowIndex;
                RaiseCellValueChanged(new CellValueChangedEventArgs(handle, column, GetValue(row, column.FieldName, column)));
            }
            finally
            {
                cellEventDepth--;
            }
            UpdateFooter();
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (syncing > 0)
            {
                return;
            }
            GridColumn column = ColumnOf(e.ColumnIndex);
            int handle = HandleOfGridRow(e.RowIndex);
            cellEventDepth++;
            try
            {
                if (!RaiseShowingEditor())
                {
                    e.Cancel = true;
                    return;
                }
                CustomRowCellEditEventArgs args = new CustomRowCellEditEventArgs(handle, column, column != null ? column.ColumnEdit : null);
                CustomRowCellEditEventHandler handler = CustomRowCellEditForEditing;
                if (handler != null)
                {
                    // The chosen repository item is not used: the stand-in edits cells with plain text boxes.
                    handler(this, args);
                }
            }
            finally
            {
                cellEventDepth--;
            }
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (syncing > 0 || !attached.IsCurrentCellInEditMode)
            {
                return;
            }
            cellEventDepth++;
            try
            {
                ValidationResult result = Validate(e.FormattedValue);
                if (!result.Valid)
                {
                    e.Cancel = true;
                    attached.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = result.ErrorText;
                }
            }
            finally
            {
                cellEventDepth--;
            }
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing > 0)
            {
                return;
            }
            DataGridViewCell cell = attached.CurrentCell;
            cellEventDepth++;
            try
            {
                if (cell != null)
                {
                    GridColumn column = ColumnOf(cell.ColumnIndex);
                    if (column != null)
                    {
                        SetFocusedColumnCore(column);
                    }
                }
                if (rowModified && (cell == null || cell.RowIndex != modifiedRowIndex))
                {
                    PostModifiedRow();
                }
                if (cell == null && RowCount > 0)
                {
                    // The DataGridView clears its current cell for a moment while it lays out; the focus stays.
                    return;
                }
                int handle = cell != null ? HandleOfGridRow(cell.RowIndex) : -1;
                SetFocusedRowCore(handle == GridControl.InvalidRowHandle ? -1 : handle);
            }
            finally
            {
                cellEventDepth--;
            }
        }

        private void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check boxes post their value at once rather than when the cell is left.
            if (attached.IsCurrentCellDirty && attached.CurrentCell is DataGridViewCheckBoxCell)
            {
                attached.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editor shows the raw value, not the display text (for example 1234.5 rather than "1,234.50").
            TextBox textBox = e.Control as TextBox;
            DataGridViewCell cell = attached.CurrentCell;
            if (textBox != null && cell != null && !attached.Rows[cell.RowIndex].IsNewRow)
            {
                textBox.Text = Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
            }
        }

        private void OnRowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (syncing > 0 || e.RowIndex < 0 || !rowModified && e.RowIndex != addingRowIndex)
            {
                return;
            }
            cellEventDepth++;
            try
            {
                PostModifiedRow();
            }
            finally
            {
                cellEventDepth--;
            }
        }

        private void OnGridLeave(object sender, EventArgs e)
        {
            if (syncing == 0 && rowModified)
            {
                cellEventDepth++;
                try
                {
                    PostModifiedRow();
                }
                finally
                {
                    cellEventDepth--;
                }
            }
        }

        /// <summary>Ends the edit of the row whose cells were changed and raises RowUpdated (a new row joins the rows).</summary>
        private void PostModifiedRow()
        {
            int index = modifiedRowIndex;
            rowModified = false;
            modifiedRowIndex = -1;
            if (index >= 0 && index == addingRowIndex && addingObject != null)
            {
                object row = addingObject;
                IList list = List;
                ICancelAddNew cancelAddNew = list as ICancelAddNew;
                if (cancelAddNew != null)
                {
                    cancelAddNew.EndNew(IndexOfReference(list, row));
                }
                else
                {
                    IEditableObject editable = row as IEditableObject;
                    if (editable != null)
                    {
                        editable.EndEdit();
                    }
                }
                addingRowIndex = -1;
                addingObject = null;
                int handle = AppendRow(row);
                if (attached.CurrentCell != null && attached.CurrentCell.RowIndex == index)
                {
                    SetFocusedRowCore(handle);
                }
                RaiseRowUpdated(new RowObjectEventArgs(handle, row));
            }
            else if (index >= 0)
            {
                int handle = HandleOfGridRow(index);
                object row = GetRow(handle);
                if (row == null)
                {
                    return;
                }
                IEditableObject editable = row as IEditableObject;
                if (editable != null)
                {
                    editable.EndEdit();
                }
                RaiseRowUpdated(new RowObjectEventArgs(handle, row));
            }
        }

        private void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (syncing > 0)
            {
                return;
            }
            IList list = List;
            object row = null;
            SuppressListChanged++;
            try
            {
                IBindingList bindingList = list as IBindingList;
                if (bindingList != null && bindingList.AllowNew)
                {
                    row = bindingList.AddNew();
                }
                else if (list != null && !list.IsFixedSize && !list.IsReadOnly)
                {
                    row = Activator.CreateInstance(DataSourceHelper.GetItemType(list));
                    list.Add(row);
                }
            }
            catch (Exception)
            {
                row = null;
            }
            finally
            {
                SuppressListChanged--;
            }
            addingRowIndex = e.Row.Index - 1;
            addingObject = row;
            SetFocusedRowCore(GridControl.NewItemRowHandle);
        }

        private void OnRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (syncing > 0 || addingRowIndex < e.RowIndex || addingRowIndex >= e.RowIndex + e.RowCount)
            {
                return;
            }
            // The row being added was cancelled (Esc): its object leaves the data source again.
            IList list = List;
            int index = list != null ? IndexOfReference(list, addingObject) : -1;
            addingRowIndex = -1;
            addingObject = null;
            if (index < 0)
            {
                return;
            }
            SuppressListChanged++;
            try
            {
                ICancelAddNew cancelAddNew = list as ICancelAddNew;
                if (cancelAddNew != null)
                {
                    cancelAddNew.CancelNew(index);
                }
                else
                {
                    list.RemoveAt(index);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                SuppressListChanged--;
            }
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Exception != null)
            {
                attached.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = e.Exception.Message;
            }
        }

        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (e.Button != MouseButtons.Left || column == null || attached.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.NotSortable)
            {
                return;
            }
            ColumnSortOrder order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            List<GridColumnSortInfo> levels = SortInfo.Take(groupCount).Where(s => s.Column != column).ToList();
            levels.Add(new GridColumnSortInfo(column, order));
            SortInfo.ClearAndAddRange(levels.ToArray());
        }

        private void OnColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (syncing > 0)
            {
                return;
            }
            // The user moved a column: the visible order follows the DataGridView's display order.
            List<GridColumn> order = attached.Columns.Cast<DataGridViewColumn>()
                .OrderBy(c => c.DisplayIndex)
                .Select(c => c.Tag as GridColumn)
                .Where(c => c != null)
                .ToList();
            if (order.Count == VisibleOrder.Count)
            {
                VisibleOrder.Clear();
                VisibleOrder.AddRange(order);
            }
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            RaiseKeyDown(e);
        }

        private void OnGridKeyUp(object sender, KeyEventArgs e)
        {
            RaiseKeyUp(e);
        }

        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            MouseEventArgs args = ToControl(e);
            if (e.Button == MouseButtons.Right)
            {
                // A right click focuses the row under the mouse, so its context menu acts on that row.
                DataGridView.HitTestInfo info = attached.HitTest(e.X, e.Y);
                if ((info.Type == DataGridViewHitTestType.Cell || info.Type == DataGridViewHitTestType.RowHeader)
                    && info.RowIndex >= 0 && !attached.Rows[info.RowIndex].Selected)
                {
                    try
                    {
                        attached.CurrentCell = attached.Rows[info.RowIndex].Cells[Math.Max(0, info.ColumnIndex)];
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
            RaiseMouseDown(args);
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            MouseEventArgs args = ToControl(e);
            RaiseMouseUp(args);
            if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu(args.Location);
            }
        }

        private void OnGridMouseEnter(object sender, EventArgs e)
        {
            RaiseMouseEnter(e);
        }

        private void OnGridDoubleClick(object sender, EventArgs e)
        {
            RaiseDoubleClick(e);
        }

        private void ShowContextMenu(Point point)
        {
            GridHitInfo hit = CalcHitInfo(point);
            GridMenuType menuType = hit.InColumn ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : GridMenuType.User;
            // The menu always starts empty in this stub and is shown only if a handler adds items,
            // unlike DevExpress, which fills a built-in menu for column headers.
            PopupMenuShowingEventArgs showing = new PopupMenuShowingEventArgs(menuType, new DXPopupMenu(), point, hit);
            PopupMenuShowingEventHandler popupHandler = PopupMenuShowing;
            if (popupHandler != null)
            {
                popupHandler(this, showing);
            }
            GridMenuEventArgs gridMenu = new GridMenuEventArgs(menuType, showing.Menu, point, hit);
            gridMenu.Allow = showing.Allow;
            GridMenuEventHandler menuHandler = ShowGridMenu;
            if (menuHandler != null)
            {
                menuHandler(this, gridMenu);
            }
            if (gridMenu.Allow && gridMenu.Menu != null && gridMenu.Menu.Items.Count > 0 && GridControl != null)
            {
                gridMenu.Menu.ShowPopup(GridControl, point);
            }
        }

        private MouseEventArgs ToControl(MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X + attached.Left, e.Y + attached.Top, e.Delta);
        }

        private static int IndexOfReference(IList list, object item)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Outcome of ValidatingEditor.</summary>
        private struct ValidationResult
        {
            public ValidationResult(bool valid, string errorText)
            {
                Valid = valid;
                ErrorText = errorText;
            }

            public bool Valid { get; }

            public string ErrorText { get; }
        }
    }
}
