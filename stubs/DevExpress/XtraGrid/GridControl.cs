// Stand-in for DevExpress (DevExpress.XtraGrid), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A data grid. It shows its MainView (a GridView) over DataSource in an inner
    /// System.Windows.Forms.DataGridView, with a footer line for column summaries.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        /// <summary>Handle meaning "no row".</summary>
        public const int InvalidRowHandle = int.MinValue;

        /// <summary>Handle of the row for entering a new record.</summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        /// <summary>Handle of the auto-filter row.</summary>
        public const int AutoFilterRowHandle = int.MinValue + 2;

        private readonly DataGridView grid;
        private readonly System.Windows.Forms.Label footer;
        private readonly Views.Grid.AutoFilterRow autoFilterRow;
        private object dataSource;
        private string dataMember = string.Empty;
        private BaseView mainView;
        private int initCount;
        private bool loaded;

        public GridControl()
        {
            grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.RowHeadersWidth = 24;
            grid.BackgroundColor = SystemColors.Window;
            grid.BorderStyle = BorderStyle.None;
            grid.EnableHeadersVisualStyles = false;
            grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            grid.StandardTab = true;
            footer = new System.Windows.Forms.Label();
            footer.Dock = DockStyle.Bottom;
            footer.AutoSize = false;
            footer.Height = 20;
            footer.TextAlign = ContentAlignment.MiddleLeft;
            footer.BackColor = SystemColors.Control;
            footer.Visible = false;
            autoFilterRow = new Views.Grid.AutoFilterRow(grid);
            Controls.Add(grid);
            Controls.Add(footer);
            Controls.Add(autoFilterRow);
            RepositoryItems = new RepositoryItemCollection();
            ViewCollection = new BaseViewCollection();
            grid.MouseCaptureChanged += (s, e) =>
            {
                if (!grid.Capture)
                {
                    OnLostCapture();
                }
            };
            Size = new Size(400, 200);
        }

        /// <summary>Raised once, when the control is first created.</summary>
        public event EventHandler Load;

        /// <summary>The rows: an IList (List of objects, BindingList, DataView), an IListSource (DataTable, DataSet) or null.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                OnDataSourceChanged();
            }
        }

        public string DataMember
        {
            get { return dataMember; }
            set
            {
                string newValue = value ?? string.Empty;
                if (newValue != dataMember)
                {
                    dataMember = newValue;
                    OnDataSourceChanged();
                }
            }
        }

        /// <summary>The view shown by the control.</summary>
        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value)
                {
                    return;
                }
                if (mainView != null)
                {
                    mainView.OnMainViewChanged(false);
                }
                mainView = value;
                if (value != null)
                {
                    if (value.GridControl != this)
                    {
                        value.GridControl = this;
                    }
                    RegisterView(value);
                    value.OnMainViewChanged(true);
                    if (initCount == 0)
                    {
                        value.OnDataSourceChanged();
                    }
                }
            }
        }

        /// <summary>The views of the control (the designer adds them with AddRange).</summary>
        public BaseViewCollection ViewCollection { get; private set; }

        public BaseViewCollection Views
        {
            get { return ViewCollection; }
        }

        /// <summary>Repository items (cell editors) shared by the columns.</summary>
        public RepositoryItemCollection RepositoryItems { get; private set; }

        /// <summary>The menu manager for the grid's menus (a BarManager).</summary>
        public IDXMenuManager MenuManager { get; set; }

        /// <summary>Kept for the designer; the stand-in shows no record navigator.</summary>
        public bool UseEmbeddedNavigator { get; set; }

        internal DataGridView Grid
        {
            get { return grid; }
        }

        internal System.Windows.Forms.Label Footer
        {
            get { return footer; }
        }

        internal Views.Grid.AutoFilterRow AutoFilterRow
        {
            get { return autoFilterRow; }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0 && --initCount == 0 && mainView != null)
            {
                mainView.OnDataSourceChanged();
            }
        }

        internal void RegisterView(BaseView view)
        {
            if (!ViewCollection.Contains(view))
            {
                ViewCollection.AddCore(view);
            }
            if (view.GridControl != this)
            {
                view.GridControl = this;
            }
            if (mainView == null)
            {
                MainView = view;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!loaded)
            {
                loaded = true;
                OnLoad(EventArgs.Empty);
            }
        }

        protected virtual void OnLoad(EventArgs e)
        {
            EventHandler handler = Load;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Called when the grid loses the mouse capture (after a column was resized or moved, ...).</summary>
        protected virtual void OnLostCapture()
        {
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (!Capture)
            {
                OnLostCapture();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            grid.Enabled = Enabled;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (grid.CanFocus)
            {
                grid.Focus();
            }
        }

        private void OnDataSourceChanged()
        {
            if (initCount == 0 && mainView != null)
            {
                mainView.OnDataSourceChanged();
            }
        }
    }

    /// <summary>The views of a GridControl.</summary>
    public class BaseViewCollection : IEnumerable<BaseView>
    {
        private readonly List<BaseView> items = new List<BaseView>();

        public void Add(BaseView view)
        {
            if (view != null && !items.Contains(view))
            {
                items.Add(view);
            }
        }

        public void AddRange(BaseView[] views)
        {
            if (views == null)
            {
                return;
            }
            foreach (BaseView view in views)
            {
                Add(view);
            }
        }

        public bool Contains(BaseView view)
        {
            return items.Contains(view);
        }

        internal void AddCore(BaseView view)
        {
            items.Add(view);
        }

        public IEnumerator<BaseView> GetEnumerator()
        {
            return new List<BaseView>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The repository items (cell editors) of a GridControl.</summary>
    public class RepositoryItemCollection : IEnumerable<RepositoryItem>
    {
        private readonly List<RepositoryItem> items = new List<RepositoryItem>();

        public int Add(RepositoryItem item)
        {
            if (item == null)
            {
                return -1;
            }
            int index = items.IndexOf(item);
            if (index >= 0)
            {
                return index;
            }
            items.Add(item);
            return items.Count - 1;
        }

        public IEnumerator<RepositoryItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
