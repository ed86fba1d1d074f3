// Stand-in for DevExpress (DevExpress.XtraVerticalGrid.Events), written from this project's callers; not DevExpress code.
using System;
using DevExpress.Utils;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Events
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>The value of a row was changed by the user.</summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, object value)
        {
            Row = row;
            RecordIndex = recordIndex;
            Value = value;
        }

        public BaseRow Row { get; private set; }

        public int RecordIndex { get; private set; }

        public object Value { get; private set; }
    }

    public delegate void CustomDrawRowHeaderCellEventHandler(object sender, CustomDrawRowHeaderCellEventArgs e);

    /// <summary>A row header (caption) is about to be drawn; Appearance may be changed.</summary>
    public class CustomDrawRowHeaderCellEventArgs : EventArgs
    {
        public CustomDrawRowHeaderCellEventArgs(BaseRow row, string caption, AppearanceObject appearance)
        {
            Row = row;
            Caption = caption;
            Appearance = appearance;
        }

        public BaseRow Row { get; private set; }

        public string Caption { get; set; }

        public AppearanceObject Appearance { get; private set; }
    }

    public delegate void CustomDrawRowValueCellEventHandler(object sender, CustomDrawRowValueCellEventArgs e);

    /// <summary>A row value is about to be drawn; CellText and Appearance may be changed.</summary>
    public class CustomDrawRowValueCellEventArgs : EventArgs
    {
        public CustomDrawRowValueCellEventArgs(BaseRow row, int recordIndex, object cellValue, string cellText, AppearanceObject appearance)
        {
            Row = row;
            RecordIndex = recordIndex;
            CellValue = cellValue;
            CellText = cellText;
            Appearance = appearance;
        }

        public BaseRow Row { get; private set; }

        public int RecordIndex { get; private set; }

        public object CellValue { get; private set; }

        public string CellText { get; set; }

        public AppearanceObject Appearance { get; private set; }
    }
}
