/*
 * Adds a check box column to a grid view and treats every row whose cell in it holds true as
 * selected. Nothing else stores the selection: GetSelectedRows scans the row handles from 0 up to
 * RowCount on each call, and SelectedCount and GetSelectedRow are built on that scan. Changes made
 * in code go through SetChecked, which raises the updating flag. ViewCellValueChanged then
 * forwards only the other changes to OnGridCheckboxValueChange.
 */
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Zenvedex.nTier.Framework.Client.UI.Controls
{
    /// <summary>
    /// A check box column that selects rows of a grid view: the checked rows are the selection.
    /// </summary>
    public class CheckEditColumn
    {
        public delegate void GridCheckboxValueChangeHandler(bool value);

        private readonly GridView view;
        /// <summary>
        /// True only while SetChecked writes a cell. ViewCellValueChanged checks it so that
        /// SelectAll, ClearAll and UnSelectRow do not raise OnGridCheckboxValueChange.
        /// </summary>
        private bool updating;

        public CheckEditColumn(GridView view)
        {
            this.view = view;
            CheckMarkColumn = new GridColumn();
            CheckMarkColumn.FieldName = "CheckMarkSelection";
            CheckMarkColumn.Caption = " ";
            // The column is Boolean so its cell values can be compared against true in
            // GetSelectedRows and ViewCellValueChanged.
            CheckMarkColumn.UnboundType = UnboundColumnType.Boolean;
            CheckMarkColumn.ColumnEdit = new RepositoryItemCheckEdit();
            view.Columns.Add(CheckMarkColumn);
            CheckMarkColumn.Visible = true;
            // The view's handler also sees changes to other columns; ViewCellValueChanged filters
            // those out by column.
            view.CellValueChanged += ViewCellValueChanged;
        }

        /// <summary>
        /// Raised when the user checks or unchecks a row.
        /// </summary>
        public event GridCheckboxValueChangeHandler OnGridCheckboxValueChange;

        public GridColumn CheckMarkColumn { get; private set; }

        public int SelectedCount
        {
            get { return GetSelectedRows().Length; }
        }

        /// <summary>
        /// The row object of the index-th checked row.
        /// </summary>
        public object GetSelectedRow(int index)
        {
            // index counts checked rows only. With handles 1 and 4 checked, index 1 gives the row
            // at handle 4. An index of SelectedCount or more throws from the array access.
            return view.GetRow(GetSelectedRows()[index]);
        }

        /// <summary>
        /// The handles of the checked rows, in row order.
        /// </summary>
        public int[] GetSelectedRows()
        {
            List<int> rows = new List<int>();
            for (int rowHandle = 0; rowHandle < view.RowCount; rowHandle++)
            {
                // true.Equals is used instead of a cast, so a null or non-Boolean cell counts as
                // unchecked rather than throwing.
                if (true.Equals(view.GetRowCellValue(rowHandle, CheckMarkColumn)))
                {
                    rows.Add(rowHandle);
                }
            }
            return rows.ToArray();
        }

        public void SelectAll()
        {
            SetAll(true);
        }

        public void ClearAll()
        {
            SetAll(false);
        }

        public void UnSelectRow(int rowHandle)
        {
            SetChecked(rowHandle, false);
        }

        private void SetAll(bool value)
        {
            for (int rowHandle = 0; rowHandle < view.RowCount; rowHandle++)
            {
                SetChecked(rowHandle, value);
            }
        }

        private void SetChecked(int rowHandle, bool value)
        {
            updating = true;
            try
            {
                // The finally clears the flag even if this write throws, so later changes are
                // still reported.
                view.SetRowCellValue(rowHandle, CheckMarkColumn, value);
            }
            finally
            {
                updating = false;
            }
        }

        private void ViewCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (!updating && e.Column == CheckMarkColumn && OnGridCheckboxValueChange != null)
            {
                // Sends the new value. A null value is reported as false.
                OnGridCheckboxValueChange(true.Equals(e.Value));
            }
        }
    }
}
