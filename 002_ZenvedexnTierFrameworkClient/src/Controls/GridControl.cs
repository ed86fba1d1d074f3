/*
 * Wraps a DevExpress grid and its view in a user control that shows DTOBase rows, records which
 * rows were edited or deleted so a caller can save them later, and offers a right-click menu for
 * selection, copying, filtering and export. Setting DataSource first drops all pending update and
 * delete tracking, then binds, refreshes, and adds the checkbox column when multi-select is on.
 * Edits reach baseGridView_RowUpdated, which stores the DTO and its data-source index and raises
 * OnSave. Deletes go through DeleteRow, which either removes the row at once or leaves it drawn
 * struck-through until ClearDeletedDTOList removes it. Menu items are built on Load and all
 * dispatch by caption text through SetMenuItemClickAction, and the footer text goes out through
 * OnStatusBarSetEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.Framework.Client.UI.Controls;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    /// <summary>
    /// Pending changes are kept in two parallel pairs of lists, one of DTOs and one of data-source
    /// row indexes, for updates and for deletes. Each list is created on first use and set back to
    /// null when cleared, so null and empty both mean nothing is pending.
    /// </summary>
    public class GridControl : BaseControl
    {
        /// <summary>
        /// The DTO handed to these delegates is the focused row's object, which can be null when no
        /// data row is focused; the delete delegate carries the confirmation dialog's answer
        /// instead.
        /// </summary>
        public delegate void DoubleClickEventHandler(DTOBase dto);
        public delegate void EnterKeyPressed(DTOBase dto);
        public delegate void ExecuteCommandEventHandler(DTOBase dto);
        public delegate void GridCheckboxValueChange(bool value, DTOBase dtoBase);
        public delegate void NewRowEventHandler(DTOBase dto);
        public delegate void RowDeleteEventHandler(DialogResult result);

        /// <summary>
        /// Created in ConfigureGridControl if not already set; it holds caller items added by
        /// AddPopupMenuItems and the built-in items added on Load.
        /// </summary>
        private PopupMenu popupContextMenu;
        /// <summary>
        /// Stays null until AddCheckBoxColumn runs during a data bind with AllowSelectMultiple on;
        /// once it exists, selection counts and handles are read from it instead of from the view.
        /// </summary>
        private CheckEditColumn checkEditGridColumn;
        private bool enableCheckBoxColumn;
        /// <summary>
        /// Holds the first item of the bound list when the data source is a DTOBase; other data
        /// sources leave the previous value in place.
        /// </summary>
        private DTOBase objDTOBase;
        /// <summary>
        /// DTOs in the order they were first edited; a DTO that is later deleted is taken out
        /// again, so it is reported only as deleted.
        /// </summary>
        private List<DTOBase> updatedDTOList;
        /// <summary>
        /// Set by CellValueChanged and read by RowUpdated; it stays true until a change in the
        /// checkbox column sets it false, so a checkbox toggle alone does not mark a row as
        /// updated.
        /// </summary>
        private bool isRowCellUpdated;
        /// <summary>
        /// DTOs marked for deletion, each listed once; its count feeds the "Deleted" part of the
        /// footer text.
        /// </summary>
        private List<DTOBase> deletedDTOList;
        public Delegate RefreshData;
        private IContainer components;
        /// <summary>
        /// Public fields exposing the same objects as the BaseGridControl and BaseGridView
        /// properties.
        /// </summary>
        public DevExpress.XtraGrid.GridControl baseGridControl;
        public GridView baseGridView;

        /// <summary>
        /// Receives footer text built by DisplayGridFooterMessage, for example "25 Rows, 3
        /// Selected, 2 Deleted".
        /// </summary>
        public event StatusBarInfo OnStatusBarSetEvent;

        public event DoubleClickEventHandler OnGridDoubleClick;

        public event ExecuteCommandEventHandler OnExecuteCommand;

        public event NewRowEventHandler OnNewRow;

        /// <summary>
        /// Raised with a null EventArgs each time a DTO is first added to the updated list, and
        /// after a confirmed keyboard delete when EnableBatchUpdate is false.
        /// </summary>
        public event EventHandler OnSave;

        public event EnterKeyPressed OnEnterKeyPressed;

        public event GridCheckboxValueChange OnGridCheckboxValueChange;

        public event RowDeleteEventHandler OnRowDelete;

        #region Public Properties

        public string LayoutName { get; set; }


        private List<BarItem> CommonBarItems { get; set; }

        /// <summary>
        /// SetRepositoryItems registers only the values with the grid on Load; the string keys are
        /// not read there.
        /// </summary>
        public List<KeyValuePair<string, RepositoryItem>> RepositoryItems { get; set; }

        private Zenvedex.nTier.Framework.Client.UI.Controls.BarManager _barManager;

        public Zenvedex.nTier.Framework.Client.UI.Controls.BarManager BarManager
        {
            get
            {
                return _barManager;
            }
            set
            {
                _barManager = value;
            }
        }

        /// <summary>
        /// Write-only; ConfigureGridControl sets it to true. Unlike IsReadOnly, turning it off
        /// blocks editing of every cell, including the checkbox column and the new-item row.
        /// </summary>
        public bool IsEditable
        {
            set { baseGridView.OptionsBehavior.Editable = value; }
        }

        /// <summary>
        /// Cancels editors in ShowingEditor except on the new-item row and the checkbox column, and
        /// makes Ctrl+C copy the focused cell's display text in KeyDown.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The DefaultValue attribute only affects designer serialization; the embedded navigator's
        /// actual starting state is whatever the grid sets.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableNavigationBar
        {
            set { baseGridControl.UseEmbeddedNavigator = value; }
        }

        public bool EnableAutoFilter
        {
            get { return baseGridView.OptionsView.ShowAutoFilterRow; }
            set { baseGridView.OptionsView.ShowAutoFilterRow = value; }
        }

        public NewItemRowPosition EnableNewRow
        {
            get { return baseGridView.OptionsView.NewItemRowPosition; }
            set { baseGridView.OptionsView.NewItemRowPosition = value; }
        }

        /// <summary>
        /// The setter's order matters: PreSetData drops pending tracking before the new source is
        /// bound, because the stored data-source indexes belong to the old rows, and PostSetData
        /// runs after binding so the refresh, footer and checkbox column see the new rows.
        /// </summary>
        public object DataSource
        {
            set
            {
                if (value != null && value is DTOBase)
                {
                    if (((CurrencyManager)BindingContext[value]).List.Count > 0)
                    {
                        objDTOBase = (DTOBase)((CurrencyManager)BindingContext[value]).List[0];
                    }
                }
                PreSetData();
                baseGridControl.DataSource = value;
                PostSetData();
            }
            get { return baseGridControl.DataSource; }
        }

        public string DataMember
        {
            set { baseGridControl.DataMember = value; }
        }

        /// <summary>
        /// The setter only refreshes the footer; the checkbox column itself is created at the next
        /// DataSource assignment.
        /// </summary>
        public bool AllowSelectMultiple
        {
            get { return enableCheckBoxColumn; }
            set { enableCheckBoxColumn = value; DisplayGridFooterMessage(); }
        }

        /// <summary>
        /// Private and write-only; the only route into SetFilterOnGrid.
        /// </summary>
        private string FilterCriteria
        {
            set { SetFilterOnGrid(value); }
        }

        public override List<string> MandatoryFields
        {
            get
            {
                return base.MandatoryFields;
            }
            set
            {
                base.MandatoryFields = value;
            }
        }


        /// <summary>
        /// Null until the checkbox column is created, and set back to null by ClearColumns.
        /// </summary>
        internal CheckEditColumn CheckEditGridColumn
        {
            get { return checkEditGridColumn; }
        }

        public DevExpress.XtraGrid.GridControl BaseGridControl
        {
            get
            {
                return baseGridControl;
            }
        }

        public GridView BaseGridView
        {
            get
            {
                return baseGridView;
            }
        }

        public List<DTOBase> UpdatedDTOList
        {
            get
            {
                return updatedDTOList;
            }
        }

        public List<DTOBase> DeletedDTOList
        {
            get { return deletedDTOList; }
        }

        public bool CopyToClipboardWithColumnHeaders
        {
            set { baseGridView.OptionsBehavior.CopyToClipboardWithColumnHeaders = value; }
        }

        public bool EnableGroupPanel
        {
            get { return baseGridView.OptionsView.ShowGroupPanel; }
            set { baseGridView.OptionsView.ShowGroupPanel = value; }
        }

        public List<string> DisplayColumns { get; set; }

        public bool ShowIndicatorColumn
        {
            set
            {
                baseGridView.OptionsView.ShowIndicator = value;

            }
        }

        /// <summary>
        /// DataRowCount counts data rows left after filtering, not group rows.
        /// </summary>
        public int VisibleRowsCount { get { return baseGridView.DataRowCount; } }

        /// <summary>
        /// Uses the checkbox column whenever it exists, even if AllowSelectMultiple has since been
        /// turned off.
        /// </summary>
        public int SelectedRowsCount
        {
            get
            {
                if (checkEditGridColumn != null)
                {
                    return checkEditGridColumn.SelectedCount;
                }
                else
                {
                    return baseGridView.SelectedRowsCount;
                }
            }
        }

        /// <summary>
        /// When false, a confirmed Ctrl+Delete calls DoOnSave right away; when true, the caller
        /// saves later from DeletedDTOList.
        /// </summary>
        public bool EnableBatchUpdate { get; set; }
        /// <summary>
        /// ConfigureGridControl turns this on. In that mode deleted rows stay in the grid, drawn
        /// red and struck through, until ClearDeletedDTOList removes them; when off, DeleteRow
        /// removes the row at once.
        /// </summary>
        public bool EnableRowStyleOnDelete { get; set; }

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because ConfigureGridControl reads baseGridControl
        /// and baseGridView.
        /// </summary>
        public GridControl()
        {
            InitializeComponent();
            ConfigureGridControl();
        }

        public GridControl(MessageController messageController)
            : base(messageController)
        {
            InitializeComponent();
            ConfigureGridControl();
        }

        public PopupMenu PopupContextMenu
        {
            get { return popupContextMenu; }
            set { popupContextMenu = value; }
        }

        /// <summary>
        /// Used as a format string whose {0} receives "record." or "selected records."; when empty,
        /// DeleteRecords fills in a default text.
        /// </summary>
        public string RowOnDeleteMessage { get; set; }

        public bool AllowRepositoryItemOnAllRows { get; set; }

        /// <summary>
        /// Bound to baseGridControl in ConfigureGridControl; the export menu items pass their
        /// caption to it as the export type.
        /// </summary>
        private PrintingSystem dxPrintingSystem = new PrintingSystem();

        #region Public Methods


        /// <summary>
        /// Kept for callers of the old API; it returns null.
        /// </summary>
        [Obsolete("This method is obsolete,use GetPopupContextMenuItems method")]
        public List<BarItem> GetContextMenuItems(RowSelectionType rowSelectionType)
        {
            return null;
        }

        /// <summary>
        /// Picks built-in items by matching substrings of their captions. With RowNotSelected only
        /// the filter toggle is returned; otherwise the selection items and the filter toggle are.
        /// Copy, Copy Row and Export are never returned. An empty menu gives null rather than an
        /// empty list, and a menu with no matching captions gives an empty list.
        /// </summary>
        internal List<BarItem> GetPopupContextMenuItems(RowSelectionType type)
        {
            List<BarItem> menuItems = new List<BarItem>();
            if (popupContextMenu.ItemLinks.Count == 0)
            {
                return null;
            }
            foreach (BarItemLink baritemLink in popupContextMenu.ItemLinks)
            {
                if (type == RowSelectionType.RowNotSelected)
                {
                    if (baritemLink.Caption.Contains("&Disable Filter") || baritemLink.Caption.Contains("&Enable Filter"))
                    {
                        menuItems.Add(baritemLink.Item);
                    }
                }
                else if (baritemLink.Caption.Contains("C&lear Selection") || baritemLink.Caption.Contains("&Invert Selection") || baritemLink.Caption.Contains("&Enable Filter") || baritemLink.Caption.Contains("&Disable Filter") || baritemLink.Caption.Contains("Select &All"))
                {
                    menuItems.Add(baritemLink.Item);
                }

            }
            return menuItems;
        }

        /// <summary>
        /// Clears and nulls both the DTO list and the index list; after this the next repaint no
        /// longer draws edited rows in the highlight colour. PreSetData also calls it on every
        /// rebind.
        /// </summary>
        public void ClearUpdatedDTOList()
        {
            if (updatedDTOList != null)
            {
                updatedDTOList.Clear();
                updatedDTOList = null;
            }
            if (UpdatedRowHandles != null)
            {
                UpdatedRowHandles.Clear();
                UpdatedRowHandles = null;
            }
        }

        /// <summary>
        /// When row-style deletion is on, this is where the marked rows finally leave the grid;
        /// otherwise they were already removed by DeleteRow and only the tracking is dropped.
        /// </summary>
        public void ClearDeletedDTOList()
        {
            if (deletedDTOList != null)
            {
                deletedDTOList.Clear();
                deletedDTOList = null;
            }
            if (DeletedRowHandles != null)
            {
                if (EnableRowStyleOnDelete)
                {
                    // DeletedRowHandles holds data-source indexes. They are deleted from the highest
                    // to the lowest, each through the row handle that shows it, so a lower index
                    // deleted first cannot shift the records of the later ones.
                    foreach (int rowhandle in DeletedRowHandles.OrderByDescending(x => x))
                    {
                        baseGridView.DeleteRow(baseGridView.GetRowHandle(rowhandle));

                    }
                }
                DeletedRowHandles.Clear();
                DeletedRowHandles = null;
            }
        }

        /// <summary>
        /// Kept for callers of the old API; it does nothing.
        /// </summary>
        [Obsolete("This method is obsolete,use AddPopupMenuItems method")]
        public void AddContextMenuItems(MenuItem[] menuItems)
        {

        }

        /// <summary>
        /// Adds a Sum group footer and a column footer to each column whose name, without "col", is
        /// a requested ColumnName. A null list adds nothing.
        /// </summary>
        public void TotalColumnFormat(IList<TotalColumnFormat> listColumnFormat)
        {
            // A null list returns before any footer option is changed.
            if (listColumnFormat == null)
            {
                return;
            }
            // The footer is needed for the column summaries, and group footers are shown only
            // under expanded groups.
            baseGridView.OptionsView.ShowFooter = true;
            baseGridView.GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
            foreach (Common.TotalColumnFormat g in listColumnFormat)
            {
                foreach (GridColumn coloumn in baseGridView.Columns)
                {
                    // A column matches when its Name with every "col" removed equals ColumnName,
                    // so "colAmount" matches "Amount"; the removal is case-sensitive, and column
                    // FieldName is not consulted.
                    if (g.ColumnName == coloumn.Name.Replace("col", string.Empty))
                    {
                        GridGroupSummaryItem item = new GridGroupSummaryItem();
                        // The group summary's field is taken from the column Name, so the summary
                        // only finds data when the Name follows the "col" + field name convention.
                        item.FieldName = coloumn.Name.Replace("col", string.Empty);
                        item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                        string columnTitle = string.Format("Total {0} = ", coloumn.ToString());
                        // The doubled braces survive string.Format as a literal {0:n2}. If
                        // coloumn.ToString() gives "Amount", the format is "Total Amount =
                        // {0:n2}", so a group sum of 1234.5 shows as "Total Amount = 1,234.50"
                        // under an English culture.
                        item.DisplayFormat = string.Format("{0}{{0:n2}}", columnTitle);
                        item.ShowInGroupColumnFooter = coloumn;
                        baseGridView.GroupSummary.Add(item);

                        // Cells of a totalled column are forced to two-decimal numeric format,
                        // replacing any earlier display format.
                        coloumn.DisplayFormat.FormatString = "n2";
                        coloumn.DisplayFormat.FormatType = FormatType.Numeric;

                        // The column footer uses the caller's format string, not the n2 used in
                        // group footers.
                        coloumn.SummaryItem.DisplayFormat = g.ColumnFormat;
                        coloumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                    }
                }
            }
        }

        /// <summary>
        /// Works like TotalColumnFormat but with Average. Each call adds new group summary items,
        /// so running both on one column gives two group footers, while the single column footer
        /// keeps whichever summary type was set last.
        /// </summary>
        public void AverageColumnFormat(IList<TotalColumnFormat> listColumnFormat)
        {
            if (listColumnFormat == null)
            {
                return;
            }
            baseGridView.OptionsView.ShowFooter = true;
            baseGridView.GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
            foreach (Common.TotalColumnFormat g in listColumnFormat)
            {
                foreach (GridColumn coloumn in baseGridView.Columns)
                {
                    if (g.ColumnName == coloumn.Name.Replace("col", string.Empty))
                    {
                        GridGroupSummaryItem item = new GridGroupSummaryItem();
                        item.FieldName = coloumn.Name.Replace("col", string.Empty);
                        item.SummaryType = DevExpress.Data.SummaryItemType.Average;
                        string columnTitle = string.Format("Average {0} = ", coloumn.ToString());
                        item.DisplayFormat = string.Format("{0}{{0:n2}}", columnTitle);
                        item.ShowInGroupColumnFooter = coloumn;
                        baseGridView.GroupSummary.Add(item);

                        coloumn.DisplayFormat.FormatString = "n2";
                        coloumn.DisplayFormat.FormatType = FormatType.Numeric;

                        coloumn.SummaryItem.DisplayFormat = g.ColumnFormat;
                        coloumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Average;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first column whose Name, without "col", equals columnsName is changed. 'N' is
        /// checked before 'D' on the upper-cased format: "n2" sets Numeric, "dd/MM/yyyy" sets
        /// DateTime, and a format containing neither letter keeps the existing FormatType.
        /// </summary>
        public void SetDisplayColumnFormat(string columnsName, string columnFormat)
        {
            foreach (GridColumn column in this.BaseGridView.Columns)
            {
                if (columnsName == column.Name.Replace("col", string.Empty))
                {
                    if (columnFormat.ToUpper().Contains('N'))
                    {
                        column.DisplayFormat.FormatType = FormatType.Numeric;
                    }
                    else if (columnFormat.ToUpper().Contains('D'))
                    {
                        column.DisplayFormat.FormatType = FormatType.DateTime;
                    }
                    column.DisplayFormat.FormatString = columnFormat;
                    return;
                }

            }
        }

        /// <summary>
        /// The list is stored even when null or empty, but visibility changes only for a non-empty
        /// list. Matching uses FieldName, unlike the format methods, which match on Name. The
        /// checkbox column is kept visible, and every other column not listed is hidden.
        /// </summary>
        public void SetDisplayColumns(List<string> DisplayColumns)
        {
            this.DisplayColumns = DisplayColumns;
            if (DisplayColumns != null && DisplayColumns.Count > 0)
            {
                foreach (GridColumn column in baseGridView.Columns)
                {
                    if (column.Name == "checkEditGridColumn")
                    {
                        column.Visible = true;
                    }
                    else if (!DisplayColumns.Contains(column.FieldName))
                    {
                        column.Visible = false;
                    }
                    else
                    {
                        column.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Appends to any summaries already present; nothing is cleared first.
        /// </summary>
        public void SetGroupFunctionColumns(List<GridGroupSummaryItem> gridGroupSummaryItem)
        {
            baseGridView.GroupSummary.AddRange(gridGroupSummaryItem.ToArray());
        }

        //selected rows by select multiple check boxes
        public List<DTOBase> GetSelectedRows()
        {
            List<DTOBase> SelectedDtos = null;
            if (!enableCheckBoxColumn)
            {
                if (BaseGridView != null && baseGridView.GetSelectedRows() != null)
                {
                    SelectedDtos = new List<DTOBase>();
                    for (int i = 0; i < baseGridView.GetSelectedRows().Length; i++)
                    {
                        object selectedRow = BaseGridView.GetRow(baseGridView.GetSelectedRows()[i]);
                        if (selectedRow is DTOBase)
                        {
                            SelectedDtos.Add((DTOBase)selectedRow);
                        }
                    }
                }
            }
            else if (checkEditGridColumn != null && checkEditGridColumn.SelectedCount > 0)
            {
                SelectedDtos = new List<DTOBase>();
                for (int i = 0; i < checkEditGridColumn.SelectedCount; i++)
                {
                    object selectedRow = checkEditGridColumn.GetSelectedRow(i);
                    if (selectedRow is DTOBase)
                    {
                        SelectedDtos.Add((DTOBase)selectedRow);
                    }
                }
            }
            else if (BaseGridView.FocusedRowHandle > -1)
            {
                SelectedDtos = new List<DTOBase>();
                object focusedRow = BaseGridView.GetRow(BaseGridView.FocusedRowHandle);
                if (focusedRow is DTOBase)
                {
                    SelectedDtos.Add((DTOBase)focusedRow);
                }
            }
            return SelectedDtos;
        }

        /// <summary>
        /// Routes the grid's menus through the given bar manager and clears the WinForms
        /// ContextMenu so only the popup is shown. The first existing link gets a group separator,
        /// and the new items are appended with MergeOrder 0, 1, 2 in list order. The built-in items
        /// added on Load use 90 to 96 and start their own group when links already exist.
        /// </summary>
        public void AddPopupMenuItems(List<BarItem> baritems, DevExpress.XtraBars.BarManager barManager)
        {

            popupContextMenu.Manager = barManager;
            baseGridControl.MenuManager = barManager;
            baseGridControl.ContextMenu = null;
            int index = 0;
            if (baritems != null && popupContextMenu != null)
            {
                if (popupContextMenu.ItemLinks.Count > 0)
                {
                    popupContextMenu.ItemLinks[0].BeginGroup = true;
                }
                foreach (BarItem itm in baritems)
                {
                    itm.MergeOrder = index;
                    popupContextMenu.ItemLinks.Add(itm);
                    index++;
                }
            }
        }

        /// <summary>
        /// Each field name that resolves to a column adds one grouping level and one ascending sort
        /// entry, in list order; unknown names are skipped. Existing groups are kept, so a second
        /// call adds further levels.
        /// </summary>
        public void SetGroupByColumn(List<string> fieldNames)
        {
            if (fieldNames != null && fieldNames.Count > 0 && baseGridView.Columns != null && baseGridView.Columns.Count > 0)
            {
                GridColumn gridColumn;
                foreach (string fieldName in fieldNames)
                {
                    gridColumn = baseGridView.Columns.ColumnByFieldName(fieldName);
                    if (gridColumn != null)
                    {
                        baseGridView.GroupCount++;
                        baseGridView.SortInfo.Add(new GridColumnSortInfo(gridColumn, ColumnSortOrder.Ascending));
                    }
                }
            }
        }

        /// <summary>
        /// Field names that match no column are ignored; the sort settings of other columns are
        /// left as they are.
        /// </summary>
        public void SortColumn(string fieldName, ColumnSortOrder sortOrder)
        {
            if (!string.IsNullOrEmpty(fieldName))
            {
                GridColumn gridColumn = baseGridView.Columns.ColumnByFieldName(fieldName);
                if (gridColumn != null)
                {
                    gridColumn.SortOrder = sortOrder;
                }
            }
        }

        /// <summary>
        /// Resetting the checkbox column reference lets the next bind with AllowSelectMultiple
        /// create a new one. Pending update and delete tracking is not touched here.
        /// </summary>
        public void ClearColumns()
        {
            checkEditGridColumn = null;
            baseGridControl.DataSource = null;
            if (baseGridView.Columns != null)
            {
                baseGridView.Columns.Clear();
            }

        }

        /// <summary>
        /// Protected and virtual so a derived grid can change what a save request does.
        /// </summary>
        protected virtual void DoOnSave()
        {
            if (OnSave != null)
            {
                OnSave(this, null);
            }
        }

        #endregion

        /// <summary>
        /// Despite the name, this holds data-source row indexes from GetDataSourceRowIndex, which
        /// keep pointing at the same record when the view is sorted, grouped or filtered.
        /// UpdatedRowHandles below follows the same rule.
        /// </summary>
        private List<int> DeletedRowHandles { get; set; }

        private List<int> UpdatedRowHandles { get; set; }


        /// <summary>
        /// Ignores negative handles (group, filter and new-item rows) and empty grids. The DTO goes
        /// into deletedDTOList once, and the data-source index into DeletedRowHandles once. Both
        /// are taken out of the update lists, so an edited-then-deleted row counts only as deleted.
        /// For example, handle 2 showing data-source row 7 stores 7.
        /// </summary>
        public void DeleteRow(int rowHandle)
        {
            if (baseGridView != null && baseGridView.RowCount > 0 && rowHandle >= 0)
            {
                if (DeletedRowHandles == null)
                {
                    DeletedRowHandles = new List<int>();
                }
                if (BaseGridView.GetRow(rowHandle) is DTOBase)
                {
                    DTOBase deletedDTOBase = (DTOBase)BaseGridView.GetRow(rowHandle);
                    if (deletedDTOList == null)
                    {
                        deletedDTOList = new List<DTOBase>();
                    }
                    if (!deletedDTOList.Contains(deletedDTOBase))
                    {
                        deletedDTOList.Add(deletedDTOBase);
                    }
                    //When we delete the row after updates
                    if (UpdatedDTOList != null && UpdatedDTOList.Count > 0 && UpdatedDTOList.Contains(deletedDTOBase))
                    {
                        UpdatedDTOList.Remove(deletedDTOBase);
                    }

                }
                if (!DeletedRowHandles.Contains(baseGridView.GetDataSourceRowIndex(rowHandle)))
                {
                    DeletedRowHandles.Add(baseGridView.GetDataSourceRowIndex(rowHandle));
                }
                //When we delete the row after updates
                if (UpdatedRowHandles != null && UpdatedRowHandles.Count > 0 && UpdatedRowHandles.Contains(baseGridView.GetDataSourceRowIndex(rowHandle)))
                {
                    UpdatedRowHandles.Remove(baseGridView.GetDataSourceRowIndex(rowHandle));
                }
                // In row-style mode the row stays visible for RowStyle to mark; otherwise it
                // leaves the grid now.
                if (!EnableRowStyleOnDelete)
                {
                    baseGridView.DeleteRow(rowHandle);
                }
            }
        }

        /// <summary>
        /// Returns null when focus is on a negative handle, such as a group or filter row, or when
        /// the row object is not a DTOBase.
        /// </summary>
        public DTOBase GetFocusedRow()
        {
            DTOBase focusedRow = null;
            if (BaseGridView.FocusedRowHandle >= 0)
            {
                object selectedRow = baseGridView.GetRow(BaseGridView.FocusedRowHandle);
                if (selectedRow is DTOBase)
                {
                    focusedRow = (DTOBase)selectedRow;
                }
            }
            return focusedRow;
        }

        /// <summary>
        /// May return null when the view reports no array.
        /// </summary>
        public int[] GetSelectedRowHandles()
        {
            int[] selectedRows = null;
            if (checkEditGridColumn != null)
            {
                selectedRows = checkEditGridColumn.GetSelectedRows();
            }
            else
            {
                selectedRows = BaseGridView.GetSelectedRows();
            }
            return selectedRows;
        }

        /// <summary>
        /// Handles are deleted from the highest down, so when rows are removed at once a higher
        /// handle goes first and the lower handles still point at their rows; for handles 1 and 4,
        /// row 4 is deleted before row 1. No confirmation is asked and OnSave is not raised.
        /// </summary>
        public void DeleteSelectedRows()
        {
            int[] selectedRowHandle = GetSelectedRowHandles();
            if (selectedRowHandle != null)
            {
                foreach (var rowHandle in selectedRowHandle.OrderByDescending(x => x))
                {
                    DeleteRow(rowHandle);
                }
            }

        }

        #region Private methods

        /// <summary>
        /// Checkmarks are cleared because they refer to the previous rows. The checkbox column is
        /// only created when missing, so an existing one is reused across binds.
        /// </summary>
        private void PostSetData()
        {
            baseGridView.RefreshData();
            if (checkEditGridColumn != null && checkEditGridColumn.SelectedCount > 0)
            {
                checkEditGridColumn.ClearAll();
            }
            DisplayGridFooterMessage();
            if (AllowSelectMultiple)
            {
                AddCheckBoxColumn();
            }
        }

        /// <summary>
        /// Runs before the new source is bound; see the DataSource setter for why the order
        /// matters.
        /// </summary>
        private void PreSetData()
        {
            if (UpdatedDTOList != null)
            {
                ClearUpdatedDTOList();
            }
            if (DeletedDTOList != null)
            {
                ClearDeletedDTOList();
            }
        }

        /// <summary>
        /// Menu items are not built here but on Load, so a BarManager assigned after construction
        /// is still used. Row-style deletion is switched on by default, and the printing system is
        /// tied to this grid.
        /// </summary>
        private void ConfigureGridControl()
        {
            if (popupContextMenu == null)
            {
                popupContextMenu = new PopupMenu();
            }
            popupContextMenu.Name = "popupContextMenu";
            EnableRowStyleOnDelete = true;

            dxPrintingSystem.Control = baseGridControl;

            //Grid settings
            CopyToClipboardWithColumnHeaders = false;
            ShowIndicatorColumn = false;
            IsEditable = true;
            baseGridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(baseGridView_PopupMenuShowing);
            Load += GridControl_Load;
        }

        /// <summary>
        /// Does nothing when BarManager is null, so the built-in items appear only with a bar
        /// manager. Captions double as command keys: SetMenuItemClickAction and
        /// GetPopupContextMenuItems match on them, so renaming one disconnects its action.
        /// </summary>
        private void LoadPopupContextMenu()
        {
            if (BarManager == null)
                return;
            _barManager.ForceInitialize();
            popupContextMenu.Manager = _barManager;
            baseGridControl.MenuManager = _barManager;

            // The Ctrl+A shortcut is also handled directly in KeyDown, so it works even without
            // this menu.
            BarButtonItem itemSelectAll = new BarButtonItem(_barManager, "Select &All");
            itemSelectAll.MergeOrder = 90;

            itemSelectAll.Name = "barButtonItemSelectAll";
            itemSelectAll.Hint = "Select All ";
            itemSelectAll.ImageIndex = 12;
            itemSelectAll.ItemShortcut = new
               BarShortcut((Keys.Control | Keys.A));
            itemSelectAll.ItemClick += new ItemClickEventHandler(barItemSelectAll_ItemClick);

            BarButtonItem itemClearSelection = new BarButtonItem(_barManager, "C&lear Selection");
            itemClearSelection.MergeOrder = 91;
            itemClearSelection.ImageIndex = 13;
            itemClearSelection.Name = "barButtonItemClearSelection";
            itemClearSelection.Hint = "Clear Selection ";
            itemClearSelection.ItemClick += new ItemClickEventHandler(barItemClearSelection_ItemClick);

            BarButtonItem itemInvertSelection = new BarButtonItem(_barManager, "&Invert Selection");
            itemInvertSelection.MergeOrder = 92;
            itemInvertSelection.ImageIndex = 14;
            itemInvertSelection.Name = "barButtonItemInvertSelection";
            itemInvertSelection.Hint = "Invert Selection";
            itemInvertSelection.ItemClick += new ItemClickEventHandler(barItemInvertSelection_ItemClick);

            BarButtonItem itemCopyColumn = new BarButtonItem(_barManager, "Copy");
            itemCopyColumn.MergeOrder = 93;
            itemCopyColumn.Name = "barButtonItemCopy";
            itemCopyColumn.Hint = "Copy Cell";
            itemCopyColumn.ImageIndex = 4;
            itemCopyColumn.ItemShortcut = new
               BarShortcut((Keys.Control | Keys.C));
            itemCopyColumn.ItemClick += new ItemClickEventHandler(barItemCopy_ItemClick);

            // Shares the copy handler with "Copy"; the caption decides which branch runs.
            BarButtonItem itemCopyRow = new BarButtonItem(_barManager, "Copy Row");
            itemCopyRow.MergeOrder = 94;
            itemCopyRow.Name = "barButtonItemCopyRow";
            itemCopyRow.Hint = "Copy Row ";
            itemCopyRow.ImageIndex = 4;
            itemCopyRow.ItemClick += new ItemClickEventHandler(barItemCopy_ItemClick);

            // The caption reflects the auto-filter row state at load time, and each click flips it
            // in SetMenuItemClickAction.
            string caption = baseGridView.OptionsView.ShowAutoFilterRow == true ? "&Disable Filter" : "&Enable Filter";
            BarCheckItem itemEnableDisableFilter = new BarCheckItem(_barManager);
            itemEnableDisableFilter.MergeOrder = 95;
            itemEnableDisableFilter.Name = "barButtonItemFilter";
            itemEnableDisableFilter.Caption = caption;
            itemEnableDisableFilter.Hint = "Filter";
            itemEnableDisableFilter.ImageIndex = 3;
            itemEnableDisableFilter.ItemClick += new ItemClickEventHandler(barItemFilter_ItemClick);

            BarSubItem exportSubMenu = new BarSubItem(_barManager, "Export");
            exportSubMenu.MergeOrder = 96;
            exportSubMenu.ImageIndex = 10;

            // These captions are FileType names, and itemExport_ItemClick passes the caption to
            // the printing system, so each caption must stay the enum name.
            BarButtonItem itemPrintPreview = new BarButtonItem(_barManager, FileType.PreviewOrPrint.ToString());
            itemPrintPreview.ImageIndex = 6;
            itemPrintPreview.ItemClick += new ItemClickEventHandler(itemExport_ItemClick);

            BarButtonItem itemExportToHTML = new BarButtonItem(_barManager, FileType.HTML.ToString());
            itemExportToHTML.ImageIndex = 7;
            itemExportToHTML.ItemClick += new ItemClickEventHandler(itemExport_ItemClick);

            BarButtonItem itemExportToMHT = new BarButtonItem(_barManager, FileType.MHT.ToString());
            itemExportToMHT.ImageIndex = 8;
            itemExportToMHT.ItemClick += new ItemClickEventHandler(itemExport_ItemClick);

            BarButtonItem itemExportToPDF = new BarButtonItem(_barManager, FileType.PDF.ToString());
            itemExportToPDF.ImageIndex = 9;
            itemExportToPDF.ItemClick += new ItemClickEventHandler(itemExport_ItemClick);

            exportSubMenu.AddItems(new BarItem[] { itemPrintPreview, itemExportToHTML, itemExportToMHT, itemExportToPDF });

            // Starts a new group only when caller items are already in the menu, so no separator
            // appears at the top of an otherwise empty menu.
            if (popupContextMenu.ItemLinks.Count > 0)
            {
                popupContextMenu.ItemLinks.Add(itemSelectAll).BeginGroup = true;
            }
            else
            {
                popupContextMenu.ItemLinks.Add(itemSelectAll);
            }
            popupContextMenu.ItemLinks.AddRange(new BarItem[] { itemClearSelection, itemInvertSelection });
            popupContextMenu.ItemLinks.Add(itemCopyColumn).BeginGroup = true;
            popupContextMenu.ItemLinks.Add(itemCopyRow);
            popupContextMenu.ItemLinks.Add(itemEnableDisableFilter);
            popupContextMenu.ItemLinks.Add(exportSubMenu).BeginGroup = true;

        }

        /// <summary>
        /// Builds the checkbox column once, 30 pixels wide at the far left. Its name
        /// "checkEditGridColumn" is what SetDisplayColumns, ShowingEditor and CellValueChanged test
        /// for.
        /// </summary>
        private void AddCheckBoxColumn()
        {
            if (checkEditGridColumn == null)
            {
                checkEditGridColumn = new CheckEditColumn(baseGridView);
                checkEditGridColumn.CheckMarkColumn.Name = "checkEditGridColumn";
                checkEditGridColumn.CheckMarkColumn.Width = 30;
                checkEditGridColumn.CheckMarkColumn.MinWidth = 30;
                checkEditGridColumn.CheckMarkColumn.MaxWidth = 30;
                checkEditGridColumn.CheckMarkColumn.VisibleIndex = 0;
                checkEditGridColumn.OnGridCheckboxValueChange += checkEditGridColumn_OnGridCheckboxValueChange;
            }
        }

        /// <summary>
        /// With no active, enabled, non-empty filter, it returns the current source as a DataView,
        /// or null if the source is not one. Otherwise it returns a new DataView over the same
        /// table filtered by filterCriteria, not by the grid's own filter expression; this path
        /// expects the source to be a DataView.
        /// </summary>
        private DataView GetFilteredData(ColumnView view, string filterCriteria)
        {
            if (view == null)
            {
                return null;
            }
            if (view.ActiveFilter == null || !view.ActiveFilterEnabled || view.ActiveFilter.Expression == "")
            {
                return view.DataSource as DataView;
            }
            else
            {
                DataTable data = ((DataView)view.DataSource).Table;
                return new DataView(data) { RowFilter = filterCriteria };
            }
        }

        /// <summary>
        /// Null or empty criteria leave the data source unchanged.
        /// </summary>
        private void SetFilterOnGrid(string filterCriteria)
        {
            if (!string.IsNullOrEmpty(filterCriteria))
            {
                baseGridControl.DataSource = GetFilteredData(baseGridView, filterCriteria);
            }

        }

        /// <summary>
        /// Takes the command name from a bar item's Caption, a MenuItem's Text, or a plain string
        /// (used by the Ctrl+A key path). Captions that match no case do nothing except refresh the
        /// footer.
        /// </summary>
        private void SetMenuItemClickAction(ref object Sender)
        {
            string CurrentMenuCaption = string.Empty;
            if (Sender is BarItem)
            {
                CurrentMenuCaption = ((BarItem)Sender).Caption;
            }
            else if (Sender is MenuItem)
            {
                CurrentMenuCaption = ((MenuItem)Sender).Text;
            }
            else if (Sender is string)
            {
                CurrentMenuCaption = Sender.ToString();
            }
            switch (CurrentMenuCaption)
            {
                case "Select &All":
                    // The selection being changed depends on the mode: the view's own selection
                    // normally, the checkbox column's checks with multi-select.
                    if (!enableCheckBoxColumn)
                    {
                        baseGridView.SelectAll();
                    }
                    else
                    {
                        if (checkEditGridColumn != null)
                        {
                            CheckEditGridColumn.SelectAll();
                        }
                    }
                    break;
                case "C&lear Selection":
                    if (!enableCheckBoxColumn)
                    {
                        baseGridView.ClearSelection();
                    }
                    else
                    {
                        if (checkEditGridColumn != null)
                        {
                            CheckEditGridColumn.ClearAll();
                        }
                    }
                    break;
                // Remembers the selected handles, selects everything, then unselects the
                // remembered ones. With five rows and rows 1 and 3 selected, rows 0, 2 and 4 end
                // up selected.
                case "&Invert Selection":
                    int[] selectedrowhandles = null;
                    if (!enableCheckBoxColumn)
                    {
                        selectedrowhandles = baseGridView.GetSelectedRows();
                        baseGridView.SelectAll();
                        foreach (int row in selectedrowhandles)
                        {
                            baseGridView.UnselectRow(row);
                        }
                    }
                    else
                    {
                        if (checkEditGridColumn != null)
                        {
                            selectedrowhandles = CheckEditGridColumn.GetSelectedRows();
                            CheckEditGridColumn.SelectAll();
                            foreach (int selectedrow in selectedrowhandles)
                            {
                                CheckEditGridColumn.UnSelectRow(selectedrow);
                            }
                        }
                    }
                    break;
                // The clicked item's caption is swapped so the next click reaches the opposite
                // case.
                case "&Enable Filter":
                    EnableAutoFilter = true;
                    if (Sender is BarItem)
                    {
                        ((BarItem)Sender).Caption = "&Disable Filter";
                        ToogleMenuItemText("&Enable Filter", "&Disable Filter");
                    }
                    else if (Sender is MenuItem)
                    {
                        ((MenuItem)Sender).Text = "&Disable Filter";
                        ToogleBarItemText("&Enable Filter", "&Disable Filter");
                    }
                    break;
                case "&Disable Filter":
                    EnableAutoFilter = false;
                    if (Sender is BarItem)
                    {
                        ((BarItem)Sender).Caption = "&Enable Filter";
                        ToogleMenuItemText("&Disable Filter", "&Enable Filter");
                    }
                    else if (Sender is MenuItem)
                    {
                        ((MenuItem)Sender).Text = "&Enable Filter";
                        ToogleBarItemText("&Disable Filter", "&Enable Filter");
                    }
                    // Column filters are cleared as well, because hiding the filter row alone
                    // would leave rows filtered with no visible way to change it.
                    baseGridView.ClearColumnsFilter();
                    break;
                // Copies only the focused cell's display text, not the underlying value.
                case "Copy":
                    string textToCopy = BaseGridView.GetFocusedDisplayText(); ;
                    Clipboard.SetDataObject(textToCopy);
                    break;
                case "Copy Row":
                    string values = GetSelectedValues(baseGridView);
                    Clipboard.SetDataObject(values);
                    break;
            }
            // Runs after every action so the "Selected" count in the footer matches the new
            // selection.
            DisplayGridFooterMessage();
        }

        private void ToogleMenuItemText(string sourceText, string targetText)
        {
        }

        /// <summary>
        /// Renames only the first item whose caption equals sourceText.
        /// </summary>
        private void ToogleBarItemText(string sourceText, string targetText)
        {
            if (CommonBarItems != null && CommonBarItems.Count > 0)
            {
                foreach (BarItem baritem in CommonBarItems)
                {
                    if (baritem.Caption.Equals(sourceText))
                    {
                        baritem.Caption = targetText;
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Selection items are shown only when value is true and multi-select is on, so in
        /// single-select mode a right-click hides them. Visibility changes only when this is called
        /// from a right mouse press.
        /// </summary>
        private void EnableDisableEditDelete(bool value)
        {
            if (popupContextMenu.ItemLinks.Count > 0)
            {
                foreach (BarItemLink bitItemLink in popupContextMenu.ItemLinks)
                {
                    if (bitItemLink.Caption.Contains("Select &All") || bitItemLink.Caption.Contains("C&lear Selection") ||
                        bitItemLink.Caption.Contains("&Invert Selection"))
                    {
                        bitItemLink.Visible = value && AllowSelectMultiple;
                    }
                }
            }
        }

        /// <summary>
        /// For example, 25 data rows with 3 checked and 2 deleted DTOs gives "25 Rows, 3 Selected,
        /// 2 Deleted". The deleted part appears only when the count is above zero, and nothing is
        /// sent when no handler is attached.
        /// </summary>
        private void DisplayGridFooterMessage()
        {
            int selectedRowsCount = 0;
            if (!enableCheckBoxColumn)
            {
                selectedRowsCount = baseGridView.SelectedRowsCount;
            }
            else if (checkEditGridColumn != null && checkEditGridColumn != null)
            {
                selectedRowsCount = checkEditGridColumn.GetSelectedRows().Length;
            }
            string bottomInfo = string.Format("{0} Rows, {1} Selected", baseGridView.DataRowCount, selectedRowsCount);
            if (deletedDTOList != null && deletedDTOList.Count > 0)
            {
                bottomInfo = bottomInfo + ", " + deletedDTOList.Count + " Deleted";
            }
            if (OnStatusBarSetEvent != null)
            {
                OnStatusBarSetEvent(bottomInfo);
            }
        }

        /// <summary>
        /// Builds comma-separated visible cell text per selected row, with CRLF between rows, in
        /// row order. An empty selection gives "".
        /// </summary>
        private string GetSelectedValues(GridView view)
        {
            // With columns Name and Qty and two selected rows, the result is "A,1\r\nB,2".
            if (view.SelectedRowsCount == 0)
            {
                return "";
            }
            string values = "";
            for (int i = 0; i < view.SelectedRowsCount; i++)
            {
                int row = view.GetSelectedRows()[i];
                for (int j = 0; j < view.VisibleColumns.Count; j++)
                {
                    values += view.GetRowCellDisplayText(row, view.VisibleColumns[j]);
                    if (j != view.VisibleColumns.Count - 1)
                    {
                        values += ",";
                    }
                }
                if (i != view.SelectedRowsCount - 1)
                {
                    values += "\r\n";
                }
            }
            return values;
        }

        /// <summary>
        /// Raised only by baseGridView_DoubleClick and only with a non-null DTO.
        /// </summary>
        private void DoDoubleClick(DTOBase dtoBase)
        {
            if (OnGridDoubleClick != null)
            {
                OnGridDoubleClick(dtoBase);
            }
        }

        /// <summary>
        /// Only the values are registered with the grid's repository; it runs once from the Load
        /// handler.
        /// </summary>
        private void SetRepositoryItems()
        {
            if (RepositoryItems != null && RepositoryItems.Count > 0)
            {
                foreach (KeyValuePair<string, RepositoryItem> repositoryItem in RepositoryItems)
                {
                    baseGridControl.RepositoryItems.Add(repositoryItem.Value);
                }
            }
        }

        private void InvokeAsycMethod()
        {

        }

        #endregion

        #region Controls Events

        private delegate void InvokeAsycDelegate();

        #endregion

        #region Bar Manager Events

        /// <summary>
        /// The clicked item's caption (a FileType name) is the export type.
        /// </summary>
        private void itemExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            dxPrintingSystem.Export(e.Item.Caption);
        }

        /// <summary>
        /// The bar-item handlers below all pass the clicked item to SetMenuItemClickAction, which
        /// chooses the action by caption.
        /// </summary>
        private void barItemFilter_ItemClick(object sender, ItemClickEventArgs e)
        {
            object senderObject = e.Item;
            SetMenuItemClickAction(ref senderObject);
        }

        private void barItemCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            object senderObject = e.Item;
            SetMenuItemClickAction(ref senderObject);
        }

        private void barItemInvertSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            object senderObject = e.Item;
            SetMenuItemClickAction(ref senderObject);
        }

        private void barItemClearSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            object senderObject = e.Item;
            SetMenuItemClickAction(ref senderObject);
        }

        private void barItemSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            object senderObject = e.Item;
            SetMenuItemClickAction(ref senderObject);
        }
        #endregion

        #region Grid Events

        /// <summary>
        /// The DTO sent is the focused row at the time of the change, or null when no data row is
        /// focused.
        /// </summary>
        private void checkEditGridColumn_OnGridCheckboxValueChange(bool value)
        {
            if (OnGridCheckboxValueChange != null)
            {
                DTOBase dtoBase = GetFocusedRow();
                OnGridCheckboxValueChange(value, dtoBase);
            }
        }

        /// <summary>
        /// Repository items are registered before the menu is built, and InvokeAsycMethod is queued
        /// through BeginInvoke to run after the current message has been handled.
        /// </summary>
        private void GridControl_Load(object sender, EventArgs e)
        {
            SetRepositoryItems();
            LoadPopupContextMenu();
            Invoke_Click(sender, e);
        }

        /// <summary>
        /// Shows the popup at the click point converted to screen coordinates, for every menu
        /// request the view raises.
        /// </summary>
        private void baseGridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            popupContextMenu.ShowPopup(baseGridControl.PointToScreen(e.Point));
        }

        /// <summary>
        /// Field names are compared case-insensitively, and a header whose field is mandatory is
        /// painted blue unless MandatoryFieldColor is set.
        /// </summary>
        private void baseGridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (MandatoryFields == null)
            {
                return;
            }
            for (int i = 0; i < MandatoryFields.Count; i++)
            {
                if (e.Column != null && !string.IsNullOrEmpty(e.Column.FieldName) && e.Column.FieldName.ToLower().Equals(MandatoryFields[i].ToLower()))
                {
                    if (MandatoryFieldColor == Color.Empty)
                    {
                        e.Appearance.ForeColor = Color.Blue;
                    }
                    else
                    {
                        e.Appearance.ForeColor = MandatoryFieldColor;
                    }
                }
            }
        }

        /// <summary>
        /// Lets MenuItem clicks use the same caption dispatch as bar items.
        /// </summary>
        private void ContextMenuItem_Click(object sender, EventArgs args)
        {
            SetMenuItemClickAction(ref sender);
        }

        private void item_ItemClick(object sender, ItemClickEventArgs e)
        {
            object senderObject = e.Item;
            SetMenuItemClickAction(ref senderObject);
        }


        /// <summary>
        /// Runs for each row as it is painted. The auto-filter row gets the global filter colour
        /// and triggers a footer refresh. Data rows are matched by data-source index, so the marks
        /// follow the record through sorting: edited rows get OldLace, deleted rows get red
        /// strikethrough text in row-style mode, and other rows go white.
        /// </summary>
        private void baseGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (e.RowHandle == DevExpress.XtraGrid.GridControl.AutoFilterRowHandle)
            {
                e.Appearance.BackColor = GlobalSettingsBase.FilterRowColor;
                DisplayGridFooterMessage();
            }
            else if (e.RowHandle >= 0)
            {
                int dataSourceRowIndex = baseGridView.GetDataSourceRowIndex((e.RowHandle));
                if (UpdatedRowHandles != null && UpdatedRowHandles.Count > 0) //for changing the updated row color
                {
                    for (int i = 0; i < UpdatedRowHandles.Count; i++)
                    {
                        if (dataSourceRowIndex == UpdatedRowHandles[i])
                        {
                            e.Appearance.BackColor = Color.OldLace;
                        }
                    }
                }
                else if (e.Appearance.ForeColor != Color.Red)
                {
                    e.Appearance.BackColor = Color.White;
                }

                if (EnableRowStyleOnDelete && DeletedRowHandles != null && DeletedRowHandles.Count > 0)
                {
                    for (int i = 0; i < DeletedRowHandles.Count; i++)
                    {
                        if (dataSourceRowIndex == DeletedRowHandles[i])
                        {
                            e.Appearance.ForeColor = Color.Red;
                            e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Strikeout);
                        }
                    }
                }
                else
                {
                    if (e.Appearance.BackColor != Color.OldLace)
                        e.Appearance.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Protected and virtual so a derived grid can add to right-click handling; left or middle
        /// clicks change nothing here.
        /// </summary>
        protected virtual void baseGridView_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo hit = baseGridView.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Right)
            {
                // The selection items are shown only when the right-click lands on a data cell and
                // multi-select is on.
                if (hit.HitTest == GridHitTest.RowCell && hit.RowHandle != DevExpress.XtraGrid.GridControl.AutoFilterRowHandle)
                {
                    EnableDisableEditDelete(true);
                }
                else
                {
                    EnableDisableEditDelete(false);
                }
            }
        }

        /// <summary>
        /// Raised on key release with the focused DTO, which is null when no data row is focused.
        /// </summary>
        private void baseGridView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (OnEnterKeyPressed != null)
                {
                    OnEnterKeyPressed(GetFocusedRow());
                }
            }
        }

        /// <summary>
        /// At most one of the first five shortcuts runs per key press: Ctrl+A selects all, F5
        /// refreshes the footer, Ctrl+Insert and F9 raise their events with the focused DTO or
        /// null, and Ctrl+Delete starts a confirmed delete. The Ctrl+C check runs separately.
        /// </summary>
        private void baseGridView_KeyDown(object sender, KeyEventArgs e)
        {
            GridView gridView = sender as GridView;
            DTOBase dtoBase = null;
            if ((e.Control & e.KeyCode == Keys.A))
            {
                object selectAllMenu = "Select &All";
                SetMenuItemClickAction(ref selectAllMenu);
            }
            else if (e.KeyCode == Keys.F5)
            {
                DisplayGridFooterMessage();
            }
            else if (e.Control & e.KeyCode == Keys.Insert)
            {
                if (OnNewRow != null)
                {
                    if (gridView.FocusedRowHandle >= 0)
                    {
                        dtoBase = (DTOBase)gridView.GetRow(gridView.FocusedRowHandle);
                    }
                    OnNewRow(dtoBase);
                }
            }
            else if (e.KeyCode == Keys.F9)
            {
                if (OnExecuteCommand != null)
                {
                    if (gridView.FocusedRowHandle >= 0)
                    {
                        dtoBase = (DTOBase)gridView.GetRow(gridView.FocusedRowHandle);
                    }
                    OnExecuteCommand(dtoBase);
                }
            }
            else if (e.Control & e.KeyCode == Keys.Delete)
            {
                DeleteRecords(sender);
            }
            // In read-only mode, outside an editor, Ctrl+C copies only the focused cell and marks
            // the key handled so the grid does not run its own copy.
            if (e.Control && e.KeyCode == Keys.C && !BaseGridView.IsEditing && IsReadOnly)
            {
                string textToCopy = BaseGridView.GetFocusedDisplayText();
                Clipboard.SetDataObject(textToCopy);
                e.Handled = true;
            }
        }

        /// <summary>
        /// An empty selection shows a notice and returns without raising OnRowDelete. Multi-row
        /// deletion applies only when more than one box is checked; otherwise only the focused row
        /// is deleted, whatever else the view has selected. OnRowDelete is raised with the answer,
        /// including No.
        /// </summary>
        private void DeleteRecords(object sender)
        {
            string message = string.Empty;
            bool IsMultipleRecords = false;
            if (GetSelectedRowHandles() != null && GetSelectedRowHandles().Length == 0)
            {
                XtraMessageBox.ShowMessageBox("Please select the record to delete", "Confirm", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (string.IsNullOrEmpty(RowOnDeleteMessage))
            {
                RowOnDeleteMessage = "Are you sure, you want to remove the current selected record?";
            }
            if (enableCheckBoxColumn && checkEditGridColumn != null && checkEditGridColumn.GetSelectedRows().Length > 1)
            {
                // RowOnDeleteMessage is a format string; a custom "Delete the {0}" becomes "Delete
                // the selected records.", and the default text has no placeholder, so the argument
                // is dropped.
                message = string.Format(RowOnDeleteMessage, string.Format("selected records."));
                IsMultipleRecords = true;
            }
            else
            {
                message = string.Format(RowOnDeleteMessage, "record.");
                IsMultipleRecords = false;
            }
            // Button2 makes No the default, so pressing Enter does not delete.
            DialogResult result = XtraMessageBox.ShowMessageBox(message, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                GridView gridView = sender as GridView;
                if (IsMultipleRecords && checkEditGridColumn != null)
                {
                    // Checked handles are deleted from highest to lowest for the same reason as in
                    // DeleteSelectedRows.
                    foreach (int rowHandle in checkEditGridColumn.GetSelectedRows().OrderByDescending(x => x))
                    {
                        DeleteRow(rowHandle);
                    }
                }
                else
                {
                    if (gridView.GetRow(gridView.FocusedRowHandle) is DTOBase)
                    {
                        DeleteRow(gridView.FocusedRowHandle);
                    }
                }
                // With batch updates off, the delete is reported at once through OnSave.
                if (!EnableBatchUpdate)
                {
                    DoOnSave();
                }
            }
            if (OnRowDelete != null)
            {
                OnRowDelete(result);
            }
        }

        /// <summary>
        /// The mouse handlers below only keep the footer's selection count current.
        /// </summary>
        private void baseGridView_MouseEnter(object sender, EventArgs e)
        {
            DisplayGridFooterMessage();
        }

        private void baseGridView_MouseUp(object sender, MouseEventArgs e)
        {
            DisplayGridFooterMessage();
        }

        /// <summary>
        /// The hit test on the current mouse position makes sure the double-click landed on a row,
        /// not on a header or empty space.
        /// </summary>
        private void baseGridView_DoubleClick(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            Point point = view.GridControl.PointToClient(Control.MousePosition);
            GridHitInfo info = view.CalcHitInfo(point);
            if (view.FocusedRowHandle >= 0 && info.InRow)
            {
                DTOBase dtoBase = (DTOBase)view.GetRow(view.FocusedRowHandle);
                if (dtoBase != null)
                {
                    DoDoubleClick(dtoBase);
                }
            }
        }

        /// <summary>
        /// Editors stay available on the new-item row so rows can still be added, and on the
        /// checkbox column so rows can still be checked.
        /// </summary>
        private void baseGridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (IsReadOnly && !baseGridView.IsNewItemRow(baseGridView.FocusedRowHandle) && baseGridView.FocusedColumn.Name != "checkEditGridColumn")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Both lists are created on the first call even if nothing is recorded. A DTO is added,
        /// and OnSave raised, only the first time it is updated; later edits of the same DTO raise
        /// nothing. The data-source index is recorded only for non-negative handles.
        /// </summary>
        private void baseGridView_RowUpdated(object sender, RowObjectEventArgs e)
        {
            if (updatedDTOList == null)
            {
                updatedDTOList = new List<DTOBase>();
            }
            if (UpdatedRowHandles == null)
            {
                UpdatedRowHandles = new List<int>();
            }
            if (e.Row is DTOBase)
            {
                DTOBase updatedDTOBase = (DTOBase)e.Row;
                if (isRowCellUpdated && updatedDTOBase != null)
                {
                    if (!updatedDTOList.Contains(updatedDTOBase))
                    {
                        updatedDTOList.Add(updatedDTOBase);
                        DoOnSave();
                    }
                    if (e.RowHandle >= 0 && !UpdatedRowHandles.Contains(baseGridView.GetDataSourceRowIndex(e.RowHandle)))
                    {
                        UpdatedRowHandles.Add(baseGridView.GetDataSourceRowIndex(e.RowHandle));
                    }
                }
            }
        }

        /// <summary>
        /// The focused column, not the changed cell's column, decides whether the change counts as
        /// a data edit.
        /// </summary>
        private void baseGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var grdView = (GridView)sender;
            GridColumn focusedColumn = grdView.FocusedColumn;
            if (focusedColumn.Name != "checkEditGridColumn")
            {
                isRowCellUpdated = true;
            }
            else
            {
                isRowCellUpdated = false;
            }
        }

        /// <summary>
        /// Posts InvokeAsycMethod to the control's message queue instead of calling it directly.
        /// </summary>
        private void Invoke_Click(object sender, EventArgs e)
        {
            BeginInvoke((InvokeAsycDelegate)(InvokeAsycMethod));
        }
        #endregion

        /// <summary>
        /// components is the container created in InitializeComponent, which the bar manager was
        /// built with; it is disposed before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The bar manager is created with the components container, and the view is attached as
        /// the grid's main view. Every view event handler in this class is wired here, inside
        /// BeginInit/EndInit so the settings apply together.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _barManager = new Zenvedex.nTier.Framework.Client.UI.Controls.BarManager(components);
            baseGridControl = new DevExpress.XtraGrid.GridControl();
            baseGridView = new GridView();
            ((ISupportInitialize)baseGridControl).BeginInit();
            ((ISupportInitialize)baseGridView).BeginInit();
            SuspendLayout();
            // 
            // baseGridControl
            // 
            baseGridControl.Dock = DockStyle.Fill;
            baseGridControl.Location = new Point(0, 0);
            baseGridControl.MainView = baseGridView;
            baseGridControl.Name = "baseGridControl";
            baseGridControl.Size = new Size(532, 256);
            baseGridControl.TabIndex = 0;
            baseGridControl.ViewCollection.AddRange(new BaseView[] { baseGridView });
            // 
            // baseGridView
            // 
            baseGridView.FooterPanelHeight = 20;
            baseGridView.GridControl = baseGridControl;
            baseGridView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
            baseGridView.Name = "baseGridView";
            baseGridView.OptionsBehavior.Editable = true;
            baseGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            baseGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            baseGridView.OptionsView.GroupDrawMode = GroupDrawMode.Office2003;
            baseGridView.OptionsView.ShowGroupPanel = false;
            baseGridView.CellValueChanged += new CellValueChangedEventHandler(baseGridView_CellValueChanged);
            baseGridView.MouseEnter += new EventHandler(baseGridView_MouseEnter);
            baseGridView.KeyDown += new KeyEventHandler(baseGridView_KeyDown);
            baseGridView.MouseUp += new MouseEventHandler(baseGridView_MouseUp);
            baseGridView.RowUpdated += new RowObjectEventHandler(baseGridView_RowUpdated);
            baseGridView.MouseDown += new MouseEventHandler(baseGridView_MouseDown);
            baseGridView.ShowingEditor += new CancelEventHandler(baseGridView_ShowingEditor);
            baseGridView.DoubleClick += new EventHandler(baseGridView_DoubleClick);
            baseGridView.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(baseGridView_CustomDrawColumnHeader);
            baseGridView.RowStyle += new RowStyleEventHandler(baseGridView_RowStyle);
            baseGridView.KeyUp += new KeyEventHandler(baseGridView_KeyUp);
            // 
            // GridControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(baseGridControl);
            Name = "GridControl";
            Size = new Size(532, 256);
            ((ISupportInitialize)baseGridControl).EndInit();
            ((ISupportInitialize)baseGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
