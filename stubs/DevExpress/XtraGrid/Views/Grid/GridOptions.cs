// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Grid), written from this project's callers; not DevExpress code.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Where the row for entering a new record is shown.</summary>
    public enum NewItemRowPosition
    {
        None,
        Top
    }

    public enum GroupFooterShowMode
    {
        Hidden,
        VisibleIfExpanded
    }

    public enum GroupDrawMode
    {
        Default,
        Office2003
    }

    /// <summary>Which part of the grid a context menu is for.</summary>
    public enum GridMenuType
    {
        User,
        Column,
        Row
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
        private bool copyToClipboardWithColumnHeaders = true;
        private bool autoPopulateColumns = true;

        /// <summary>False makes every cell read-only.</summary>
        public bool Editable
        {
            get { return editable; }
            set { editable = value; OnChanged(); }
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
        }
    }

    public class GridOptionsView : GridOptionsBase
    {
        private bool showAutoFilterRow;
        private NewItemRowPosition newItemRowPosition = NewItemRowPosition.None;
        private bool showGroupPanel = true;
        private bool showIndicator = true;
        private bool showFooter;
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

        public GroupDrawMode GroupDrawMode
        {
            set { groupDrawMode = value; OnChanged(); }
        }
    }

    public class GridOptionsMenu : GridOptionsBase
    {
        private bool showGroupSortSummaryItems = true;

        public bool ShowGroupSortSummaryItems
        {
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
            set { enableAppearanceFocusedCell = value; OnChanged(); }
        }

    }

    public class GridOptionsNavigation : GridOptionsBase
    {
        private bool autoFocusNewRow;

        /// <summary>Focus a row added through the new-item row.</summary>
        public bool AutoFocusNewRow
        {
            set { autoFocusNewRow = value; OnChanged(); }
        }
    }
}
