// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Base), written from this project's callers; not DevExpress code.
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>A cell value was changed (by the user or SetRowCellValue).</summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public object Value { get; private set; }
    }

    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    /// <summary>A row and its data object (RowUpdated).</summary>
    public class RowObjectEventArgs : EventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; private set; }

        public object Row { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>The focused row moved from PrevFocusedRowHandle to FocusedRowHandle.</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }

        public int FocusedRowHandle { get; private set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>A data cell is about to be drawn; DisplayText and Appearance may be changed.</summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, object cellValue, string displayText, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
            Appearance = appearance;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public object CellValue { get; private set; }

        public string DisplayText { get; set; }

        public AppearanceObject Appearance { get; private set; }

    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    /// <summary>Lets the handler replace the text shown for a value of a column.</summary>
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(int rowHandle, GridColumn column, object value, string displayText)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
            DisplayText = displayText;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public object Value { get; private set; }

        public string DisplayText { get; set; }
    }

    /// <summary>The filter applied to a view's rows.</summary>
    public class ViewFilter
    {
        public ViewFilter()
        {
            Expression = string.Empty;
        }

        /// <summary>The filter text (empty when no filter is set).</summary>
        public string Expression { get; set; }

        public void Clear()
        {
            Expression = string.Empty;
        }

        public override string ToString()
        {
            return Expression;
        }
    }
}
