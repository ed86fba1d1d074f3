// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Grid.ViewInfo), written from this project's callers; not DevExpress code.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What part of a grid a point is over.</summary>
    public enum GridHitTest
    {
        None,
        RowCell,
        RowIndicator,
        Column,
        EmptyRow
    }

    /// <summary>Result of GridView.CalcHitInfo.</summary>
    public class GridHitInfo
    {
        public GridHitInfo()
        {
            HitTest = GridHitTest.None;
            RowHandle = GridControl.InvalidRowHandle;
        }

        public GridHitInfo(Point hitPoint, GridHitTest hitTest, int rowHandle, GridColumn column)
        {
            HitPoint = hitPoint;
            HitTest = hitTest;
            RowHandle = rowHandle;
            Column = column;
        }

        public Point HitPoint { get; private set; }

        public GridHitTest HitTest { get; private set; }

        /// <summary>The row under the point (GridControl.InvalidRowHandle when none).</summary>
        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        /// <summary>True over a row (a data cell or its indicator).</summary>
        public bool InRow
        {
            get { return HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator; }
        }

        public bool InColumn
        {
            get { return HitTest == GridHitTest.Column; }
        }

    }
}
