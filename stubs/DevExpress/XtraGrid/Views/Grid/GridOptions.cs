// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Grid), written from this project's callers; not DevExpress code.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Where the row for entering a new record is shown.</summary>
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public enum GroupFooterShowMode
    {
        Hidden,
        VisibleIfExpanded,
        VisibleAlways
    }

    public enum GroupDrawMode
    {
        Default,
        Standard,
        Office2003
    }

    /// <summary>Which part of the grid a context menu is for.</summary>
    public enum GridMenuType
    {
        User,
        Column,
        Row,
        Summary,
        Group
    }

    /// <summary>Base of the option groups of a GridView; a change makes the view apply its options.</summary>
    public class GridOptionsBase
    {
        internal event EventHandler Changed;

        protected void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class GridOptionsBehavior : GridOptionsBase
    {
        private bool editable = true;
        private bool readOnly;
        private bool copyToClipboardWithColumnHeaders = true;
        private bool autoPopulateColumns = true;

        /// <summary>False makes every cell read-only.</summary>
        public bool Editable
        {
            get { return editable; }
            set { editable = value; OnChanged(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnChanged(); }
        }

        public bool CopyToClipboardWithColumnHeaders
        {
            get { return copyToClipboardWithColumnHeaders; }
            set { copyToClipboardWithColumnHeaders = value; OnChanged(); }
        }

        /// <summary>Create columns from the data source's fields when the view has none.</summary>
        public bool AutoPopulateColumns
        {
            get { return autoPopulateColumns; }
            set { autoPopulateColumns = value; OnChanged(); }
        }
    }

    public class GridOptionsView : GridOptionsBase
    {
        private bool showAutoFilterRow;
        private NewItemRowPosition newItemRowPosition = NewItemRowPosition.None;
        private bool showGroupPanel = true;
        private bool showIndicator = true;
        private bool showFooter;
        private bool showColumnHeaders = true;
        private bool columnAutoWidth = true;
        private GroupDrawMode groupDrawMode = GroupDrawMode.Default;

        public bool ShowAutoFilterRow
        {
            get { return showAutoFilterRow; }
            set { showAutoFilterRow = value; OnChanged(); }
        }

        /// <summary>Shows a row for new records (the stand-in always shows it at the bottom).</summary>
        public NewItemRowPosition NewItemRowPosition
        {
            get { return newItemRowPosition; }
            set { newItemRowPosition = value; OnChanged(); }
        }

        public bool ShowGroupPanel
        {
            get { return showGroupPanel; }
            set { showGroupPanel = value; OnChanged(); }
        }

        /// <summary>Shows the row indicator (row header) column.</summary>
        public bool ShowIndicator
        {
            get { return showIndicator; }
            set { showIndicator = value; OnChanged(); }
        }

        /// <summary>Shows the footer with the column summaries.</summary>
        public bool ShowFooter
        {
            get { return showFooter; }
            set { showFooter = value; OnChanged(); }
        }

        public bool ShowColumnHeaders
        {
            get { return showColumnHeaders; }
            set { showColumnHeaders = value; OnChanged(); }
        }

        /// <summary>Stretches the columns to fill the width, in proportion to their Width.</summary>
        public bool ColumnAutoWidth
        {
            get { return columnAutoWidth; }
            set { columnAutoWidth = value; OnChanged(); }
        }

        public GroupDrawMode GroupDrawMode
        {
            get { return groupDrawMode; }
            set { groupDrawMode = value; OnChanged(); }
        }
    }

    public class GridOptionsMenu : GridOptionsBase
    {
        private bool enableColumnMenu = true;
        private bool showGroupSortSummaryItems = true;

        public bool EnableColumnMenu
        {
            get { return enableColumnMenu; }
            set { enableColumnMenu = value; OnChanged(); }
        }

        public bool ShowGroupSortSummaryItems
        {
            get { return showGroupSortSummaryItems; }
            set { showGroupSortSummaryItems = value; OnChanged(); }
        }
    }

    public class GridOptionsSelection : GridOptionsBase
    {
        private bool multiSelect;
        private bool enableAppearanceFocusedCell = true;

        /// <summary>Allows several rows to be selected.</summary>
        public bool MultiSelect
        {
            get { return multiSelect; }
            set { multiSelect = value; OnChanged(); }
        }

        public bool EnableAppearanceFocusedCell
        {
            get { return enableAppearanceFocusedCell; }
            set { enableAppearanceFocusedCell = value; OnChanged(); }
        }

    }

    public class GridOptionsNavigation : GridOptionsBase
    {
        private bool autoFocusNewRow;

        /// <summary>Focus a row added through the new-item row.</summary>
        public bool AutoFocusNewRow
        {
            get { return autoFocusNewRow; }
            set { autoFocusNewRow = value; OnChanged(); }
        }
    }

    public class GridOptionsCustomization : GridOptionsBase
    {
        private bool allowColumnMoving = true;
        private bool allowColumnResizing = true;
        private bool allowSort = true;

        public bool AllowColumnMoving
        {
            get { return allowColumnMoving; }
            set { allowColumnMoving = value; OnChanged(); }
        }

        public bool AllowColumnResizing
        {
            get { return allowColumnResizing; }
            set { allowColumnResizing = value; OnChanged(); }
        }

        /// <summary>Clicking a column header sorts by that column.</summary>
        public bool AllowSort
        {
            get { return allowSort; }
            set { allowSort = value; OnChanged(); }
        }

    }
}
