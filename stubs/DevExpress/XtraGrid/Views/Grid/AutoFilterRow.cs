// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Grid), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// The auto-filter row a GridControl shows over its grid while its GridView has OptionsView.ShowAutoFilterRow:
    /// one row of text cells as wide as the grid's columns. The view shows only the rows whose cells' texts begin
    /// with what is typed in them (case aside), filtering as the user types.
    /// </summary>
    internal sealed class AutoFilterRow : DataGridView
    {
        private readonly DataGridView grid;
        private readonly Dictionary<GridColumn, string> texts = new Dictionary<GridColumn, string>();
        private GridView view;

        internal AutoFilterRow(DataGridView grid)
        {
            this.grid = grid;
            Name = "autoFilterRow";
            Dock = DockStyle.Top;
            Visible = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AllowUserToResizeColumns = false;
            ColumnHeadersVisible = false;
            ScrollBars = ScrollBars.None;
            BorderStyle = BorderStyle.None;
            BackgroundColor = SystemColors.Window;
            DefaultCellStyle.SelectionBackColor = SystemColors.Window;
            DefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
            EditMode = DataGridViewEditMode.EditOnEnter;
            StandardTab = true;
            grid.ColumnWidthChanged += (s, e) => FitColumns();
            grid.RowHeadersWidthChanged += (s, e) => FitColumns();
            grid.SizeChanged += (s, e) => FitColumns();
            grid.Scroll += (s, e) => HorizontalScrollingOffset = grid.HorizontalScrollingOffset;
            EditingControlShowing += (s, e) =>
            {
                e.Control.TextChanged -= OnTextTyped;
                e.Control.TextChanged += OnTextTyped;
            };
            CellFormatting += OnCellFormatting;
        }

        /// <summary>Builds one cell for each column of the grid, showing what is typed for it.</summary>
        internal void Build(GridView owner)
        {
            if (view != owner)
            {
                texts.Clear();
                view = owner;
            }
            Rows.Clear();
            Columns.Clear();
            foreach (DataGridViewColumn gridColumn in grid.Columns)
            {
                Columns.Add(new DataGridViewTextBoxColumn { Tag = gridColumn.Tag, SortMode = DataGridViewColumnSortMode.NotSortable });
            }
            if (Columns.Count > 0)
            {
                Rows.Add();
                foreach (DataGridViewCell cell in Rows[0].Cells)
                {
                    string text;
                    texts.TryGetValue((GridColumn)cell.OwningColumn.Tag, out text);
                    cell.Value = text;
                }
                Height = Rows[0].Height + 1;
            }
            FitColumns();
        }

        /// <summary>Whether the cells of the row (a data object) begin with the texts typed for their columns.</summary>
        internal bool Matches(object row)
        {
            foreach (KeyValuePair<GridColumn, string> filter in texts)
            {
                string text = ColumnView.FormatValue(filter.Key.DisplayFormat, view.GetValue(row, filter.Key.FieldName, filter.Key));
                if (!text.StartsWith(filter.Value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private void FitColumns()
        {
            RowHeadersVisible = grid.RowHeadersVisible;
            RowHeadersWidth = grid.RowHeadersWidth;
            for (int i = 0; i < Columns.Count && i < grid.Columns.Count; i++)
            {
                Columns[i].Width = grid.Columns[i].Width;
            }
        }

        private void OnTextTyped(object sender, EventArgs e)
        {
            GridColumn column = CurrentCell != null ? Columns[CurrentCell.ColumnIndex].Tag as GridColumn : null;
            if (column == null || view == null)
            {
                return;
            }
            string text = ((Control)sender).Text;
            if (text.Length == 0)
            {
                texts.Remove(column);
            }
            else
            {
                texts[column] = text;
            }
            view.RefreshData();
            Invalidate();
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (view == null)
            {
                return;
            }
            // The view's RowStyle handlers colour the filter row (GridControl.AutoFilterRowHandle).
            AppearanceObject appearance = new AppearanceObject();
            view.RaiseRowStyle(new RowStyleEventArgs(GridControl.AutoFilterRowHandle, appearance));
            if (!appearance.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = appearance.BackColor;
                e.CellStyle.SelectionBackColor = appearance.BackColor;
            }
        }
    }
}
