// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Grid), written from this project's callers; not DevExpress code.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>A context menu is about to be shown; Menu collects its items (shown when it has any and Allow is true).</summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, DXPopupMenu menu, Point point, GridHitInfo hitInfo)
        {
            MenuType = menuType;
            Menu = menu;
            Point = point;
            HitInfo = hitInfo;
            Allow = true;
        }

        public GridMenuType MenuType { get; private set; }

        public DXPopupMenu Menu { get; set; }

        /// <summary>Where the mouse was, in GridControl client coordinates.</summary>
        public Point Point { get; private set; }

        public GridHitInfo HitInfo { get; private set; }

        public bool Allow { get; set; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    /// <summary>Same as PopupMenuShowingEventArgs, for the ShowGridMenu event.</summary>
    public class GridMenuEventArgs : PopupMenuShowingEventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, DXPopupMenu menu, Point point, GridHitInfo hitInfo)
            : base(menuType, menu, point, hitInfo)
        {
        }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    /// <summary>A column header is about to be drawn; Appearance may be changed.</summary>
    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GridColumn column, AppearanceObject appearance)
        {
            Column = column;
            Appearance = appearance;
        }

        public GridColumn Column { get; private set; }

        public AppearanceObject Appearance { get; private set; }

    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    /// <summary>Lets the handler set the colours and font of a row.</summary>
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Appearance = appearance;
        }

        public int RowHandle { get; private set; }

        public AppearanceObject Appearance { get; private set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    /// <summary>Lets the handler choose the editor (repository item) of a cell.</summary>
    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public RepositoryItem RepositoryItem { get; set; }
    }
}
