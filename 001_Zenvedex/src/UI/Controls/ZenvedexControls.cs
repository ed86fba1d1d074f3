/*
 * Provides a DevExpress tab control that shows one tab per item of a BindingSource plus a trailing
 * add-new tab, a skin registrator whose header layout can reserve width, an empty Bar subclass,
 * and a WinForms TextBox tied to a DeltaField entry. In the tab control, BindingSource ListChanged
 * events add, remove or re-sync tabs. EnsureIndexesTheSame re-tags the tabs by position and raises
 * ObjectIndexChange. Selecting a tab moves the single shared edit control onto it and loads the
 * tab's item. OnCreateControl must run before ParseBindingSource will build anything. The TextBox
 * loads field size, mandatory, disabled and notes settings from its DeltaField and reports
 * mandatory checks to the validation list.
 */
using System;
using System.Collections.Generic; 
using System.Drawing;
using System.Windows.Forms;
using Zenvedex.Data;
using Zenvedex.UI;
using Zenvedex.UI.Tools;
using Zenvedex.UI.Controls.Tools;
using System.ComponentModel;
using Zenvedex.Runtime.Tools;
using Zenvedex.UI.Data;
using DevExpress.XtraBars;
using System.Drawing.Design;
using System.Collections;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using static Zenvedex.Data.Obsolete.DebugControl; 
using DevExpress.XtraTab;
using DevExpress.XtraTab.Registrator;
using WinForms=System.Windows.Forms; 
using DevExpress.Skins;
using System.Resources;
using DevExpress.XtraTab.ViewInfo;

namespace Zenvedex.UI.Controls
{
    #region ZenvedexMultipleTabControl
    /// <summary>
    /// Keeps tab i bound to BindingSource item i, with the item in the tab's Tag and its ToString
    /// as the tab text, and keeps the add-new page last after each add or rebuild. One edit control
    /// is shared by all tabs.
    /// </summary>
    public class ZenvedexMultipleTabControl : ZenvedexTabControl
    {
        /// <summary>
        /// While true, OnSelectedPageChanging only passes to the base class, so clearing and adding
        /// tabs during construction or a rebuild neither moves the editor nor lets a selected
        /// add-new page create an item.
        /// </summary>
        private bool preventSelectedPageChanging = false;
        /// <summary>
        /// Set while this control itself adds or removes BindingSource items, so
        /// bindingSource_ListChanged ignores the echo and no tab is added or removed twice.
        /// </summary>
        private bool preventListChanges = false;
        /// <summary>
        /// Created once in the constructor and re-added after every Clear; selecting it creates an
        /// item instead of showing the page.
        /// </summary>
        private XtraTabPage xtraTabPageAddNew;
        /// <summary>
        /// Only created at design time by the EditControl setter to preview the editor; it is
        /// removed when another editor is assigned.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage activePage;
        /// <summary>
        /// The one editor for every tab; OnSelectedPageChanging reparents it onto the selected
        /// page.
        /// </summary>
        private ZenvedexDataControl editControl;
        private System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource bindingSource;
        /// <summary>
        /// Becomes true only in OnCreateControl outside design time; until then ParseBindingSource
        /// returns at once, so a Reset before creation builds nothing.
        /// </summary>
        private bool ControlCreated { get; set; }
        private bool canAddNew = true;
        /// <summary>
        /// When false, clicking the add-new tab only cancels the selection and no item is created.
        /// </summary>
        [Category("Behaviour")]
        [DefaultValue(true)]
        public bool CanAddNew
        {
            get { return canAddNew; }
            set { canAddNew = value; }
        }
        private bool canDelete = true;
        /// <summary>
        /// When false, OnCloseButtonClick returns at once, so close buttons remove nothing.
        /// </summary>
        [Category("Behaviour")]
        [DefaultValue(true)]
        public bool CanDelete
        {
            get { return canDelete; }
            set { canDelete = value; }
        }
        /// <summary>
        /// Builds the add-new page with the first image of imageList, a narrow header and no close
        /// button. The flag is held while it is added so that becoming the first selected page does
        /// not trigger AddNew. InitializeComponent has to run first, because it fills imageList.
        /// </summary>
        public ZenvedexMultipleTabControl()
            : base()
        {
            InitializeComponent();
            this.preventSelectedPageChanging = true;
            if (DesignTime.IsDesignTime)
                this.TabPages.Clear();

            this.xtraTabPageAddNew = new XtraTabPage();
            this.xtraTabPageAddNew.Appearance.PageClient.BackColor = System.Drawing.Color.Transparent;
            this.xtraTabPageAddNew.Appearance.PageClient.Options.UseBackColor = true;
            this.xtraTabPageAddNew.Image = this.imageList.Images[0];
            this.xtraTabPageAddNew.Name = "xtraTabPageAddNew";
            this.xtraTabPageAddNew.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
            this.xtraTabPageAddNew.TabPageWidth = 10;
            // Lets the designer drop an editor onto the add-new page to make it the EditControl.
            this.xtraTabPageAddNew.ControlAdded += new ControlEventHandler(xtraTabPageAddNew_ControlAdded);

            this.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InAllTabPageHeaders;

            this.TabPages.Add(this.xtraTabPageAddNew);
            this.preventSelectedPageChanging = false;
        }

        /// <summary>
        /// Only a ZenvedexDataControl dropped onto the add-new page becomes the shared editor. Any
        /// other control is removed again.
        /// </summary>
        void xtraTabPageAddNew_ControlAdded(object sender, ControlEventArgs e)
        {
            // Assigning EditControl takes the control off this page again, because the setter
            // removes it from its current parent.
            if(e.Control is ZenvedexDataControl)
                this.EditControl = e.Control as ZenvedexDataControl;
            else
                this.xtraTabPageAddNew.Controls.Remove(e.Control);
        }

        /// <summary>
        /// The getter returns InAllTabPageHeaders and the setter ignores its value, so every tab
        /// shows a close button. Hidden from serialization so no other value is written by the
        /// designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ClosePageButtonShowMode ClosePageButtonShowMode
        {
            get
            {
                return ClosePageButtonShowMode.InAllTabPageHeaders;
            }
            set
            {
                base.ClosePageButtonShowMode = ClosePageButtonShowMode.InAllTabPageHeaders;
            }
        }

        #region ObjectIndexChange Delegate/Event
        /// <summary>
        /// Raised with an item and its position whenever a tab is bound to an item or the item's
        /// position changes, so subscribers can refresh anything keyed by index.
        /// </summary>
        public delegate void ObjectIndexChangeDelegate(object sender, ObjectIndexChangeEventArgs e);
        public event ObjectIndexChangeDelegate ObjectIndexChange;
        #endregion

        #region EditControl Association/Serialisation

        /// <summary>
        /// The setter unhooks Validating from the old editor and removes the design-time page. It
        /// then detaches the new editor from its parent, docks it to fill and hides its group box,
        /// and hooks Validating so that tab texts re-sync after an edit. At design time the editor
        /// is shown on a "New Page" tab that is moved to the front and selected.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public ZenvedexDataControl EditControl
        {
            get { return this.editControl; }
            set
            {
                // If an existing association exists, remove it.
                if (this.activePage != null)
                    this.TabPages.Remove(this.activePage);

                if (editControl != null)
                    editControl.Validating -= new System.ComponentModel.CancelEventHandler(editControl_Validating);

                this.editControl = value;

                // when no control is assigned, do not redisplay an empty tab.
                if (value == null)
                {
                    this.TabPages.Remove(this.activePage);
                    return;
                }

                // Detached here so it can later be added to whichever tab page gets selected.
                if (this.editControl.Parent != null)
                    this.editControl.Parent.Controls.Remove(value);

                this.editControl.Dock = DockStyle.Fill;
                this.editControl.Validating += new System.ComponentModel.CancelEventHandler(editControl_Validating);
                this.editControl.ShowGroupBox = false;

                if (DesignTime.IsDesignTime)
                {
                    this.activePage = this.TabPages.Add("New Page");
                    this.activePage.Controls.Add(this.editControl);
                    this.TabPages.Move(0, this.activePage);
                    base.SelectedTabPageIndex = 0;
                }
            }
        }
        #endregion

        #region TabPages Scope 

        /// <summary>
        /// Hidden from serialization because the pages are rebuilt from the BindingSource at
        /// runtime and must not be persisted by the designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override XtraTabPageCollection TabPages
        {
            get { return base.TabPages; }
        }
        #endregion

        /// <summary>
        /// Re-syncing on Validating makes an edited item's new ToString appear on its tab once
        /// focus leaves the editor.
        /// </summary>
        private void editControl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EnsureIndexesTheSame();
        }

        #region BindingSource Serialisation/Association

        /// <summary>
        /// At design time the source is only stored. At runtime the setter also subscribes to
        /// ListChanged. Tabs are not built here; that happens in OnCreateControl or on a Reset
        /// event.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public System.Windows.Forms.BindingSource BindingSource
        {
            get
            {
                return this.bindingSource;
            }
            set
            {
                if (this.bindingSource != null)
                    this.bindingSource.ListChanged -= new System.ComponentModel.ListChangedEventHandler(bindingSource_ListChanged);

                this.bindingSource = value;
                //Populate the collection at runtime.
                if (DesignTime.IsDesignTime)
                    return;

                if (value != null)
                    this.bindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(bindingSource_ListChanged);
            }
        }

        /// <summary>
        /// Nothing happens while preventListChanges is set or binding is suspended. Deletions work
        /// on the rule that tab i matches item i. Example: items A,B,C with tabs A,B,C,+ and B
        /// deleted at NewIndex 1 gives tabs A,C,+, and C is re-announced at index 1.
        /// </summary>
        private void bindingSource_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            /* fires when list changes */
            if (this.preventListChanges)
                return;

            if (this.bindingSource.IsBindingSuspended)
                return;



            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // The tab is appended wherever NewIndex is, but EnsureIndexesTheSame then re-tags
                // and renames the tabs by position, so an item inserted mid-list still lines up
                // with its tab.
                XtraTabPage newPage = this.TabPages.Add(this.bindingSource[e.NewIndex].ToString());
                // Moving to index Count puts the add-new page back at the end, behind the tab just
                // added.
                this.TabPages.Move(this.TabPages.Count, this.xtraTabPageAddNew);
                this.EnsureIndexesTheSame();
                this.SelectedTabPage = newPage;
            }
            /* This handles removing tabs in the event that an item is removed from the enumerable accociated with the control 
             * via another control or some other code change.
             * When a tab iself is closed, the XtraTabControl automatically removes the associated tab using a different mechanism. 
             * */
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // NewIndex names the deleted position, which equals the tab index while tabs and
                // items are in step.
                this.TabPages.RemoveAt(e.NewIndex);
                this.EnsureIndexesTheSame();

                if (this.ObjectIndexChange != null)
                {
                    /* Update the tags */
                    for (int i = e.NewIndex; i < bindingSource.Count; i++)
                    {
                        this.ObjectIndexChange(this, new ObjectIndexChangeEventArgs(this.bindingSource[i], i));
                    }
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemMoved)
            {
                this.EnsureIndexesTheSame();
            }
            else if (e.ListChangedType == ListChangedType.Reset)
                ParseBindingSource();
        }

        /// <summary>
        /// For each list position whose tab Tag is not the same object, the method re-tags the tab
        /// and raises ObjectIndexChange. Every tab's text is refreshed from ToString. It needs at
        /// least as many tabs as items. Example: items moved from A,B,C to B,C,A give three
        /// mismatches and three events.
        /// </summary>
        private void EnsureIndexesTheSame()
        {
            /* This actually scans through the data source to make sure that any index changes in the enumerable is reflected to any subscribers / or event recievers.
             * This method virtually simulates "index_change" events, etc rather than having to implement on a per-change basis.
             */
            for (int i = 0; i < bindingSource.Count; i++)
            {
                // != on object compares references, so an equal but distinct object still counts
                // as a change.
                if(bindingSource[i] != ((WinForms.Control)this.TabPages[i]).Tag)
                {
                    ((WinForms.Control)TabPages[i]).Tag = bindingSource[i];
                    
                    if (ObjectIndexChange != null)
                        this.ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(bindingSource[i], i));
                }
                ((WinForms.Control)this.TabPages[i]).Text = bindingSource[i].ToString();
            }
            
        }
        #endregion

        #region Tab Construction/Binding Source

        /// <summary>
        /// Rebuilds every tab from scratch: clear, re-add the add-new page, then add one tagged tab
        /// per item and raise ObjectIndexChange for each. An empty source is instead seeded through
        /// AddNew. The finally block also runs on that early return.
        /// </summary>
        protected internal void ParseBindingSource()
        {
            /* You cannot set the BindingSource until the control is created, to retain the 'AddNew' tab. */
            if(!this.ControlCreated)
                    return;

            this.SuspendLayout();
            // Keeps the tabs added during the rebuild from being treated as user selections, so
            // the add-new page cannot spawn items.
            this.preventSelectedPageChanging = true;

            try
            {
                /* Precursary to any construction is to clear the tabs, ready for construction from scratch */
                this.TabPages.Clear();
                this.TabPages.Add(this.xtraTabPageAddNew);
                

                /* If there are no items contained in the binding source, Add An AddNew tab and seed a new item in the backing datasource. */
                if (this.bindingSource.Count == 0)
                {
                    // AddNew sets preventListChanges itself, so the ItemAdded event from seeding
                    // does not add a second tab.
                    this.AddNew();
                    return;
                }
                /* Add new Tabs to the control from the BindingSource and capture a pointer to the TabControl Tab in the TAG property of the backing data item. */
                /* Also invoke the delegates to raise the events to fill the editcontrols etc */
                for (int i = 0; i < bindingSource.Count; i++)
                {
                    XtraTabPage newTab = this.TabPages.Add(bindingSource[i].ToString());
                    newTab.Tag = bindingSource[i];

                    if (this.ObjectIndexChange != null)
                        ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(bindingSource[i], i));
                }

                /* Move the 'Add New' Tab back to the end. */
                this.TabPages.Move(this.TabPages.Count, xtraTabPageAddNew);
            }
            finally
            {
                this.ResumeLayout();
                this.preventSelectedPageChanging = false;
                /* Ensure the first tab is selected */
                if (this.SelectedTabPageIndex != 0)
                    this.SelectedTabPageIndex = 0;
                else
                    this.OnSelectedPageChanging(this, new ViewInfoTabPageChangingEventArgs(null, this.SelectedTabPage));
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Under the flag or at design time the base class handles the change. At design time the
        /// editor also follows the page, and the add-new page cannot be selected while other pages
        /// exist. At runtime a click on the add-new page creates an item and is cancelled, so that
        /// page is never shown. Any other page receives the editor with its Tag as EditValue.
        /// </summary>
        protected override void OnSelectedPageChanging(object sender, DevExpress.XtraTab.ViewInfo.ViewInfoTabPageChangingEventArgs e)
        {
            /* Bypass this switch when in Designtime OR whenever preventSelectedPageChanging = true -- which allows you to purge the tabs of constructed pages */
            if (DesignTime.IsDesignTime || preventSelectedPageChanging)
            {
                base.OnSelectedPageChanging(sender, e);

                if (DesignTime.IsDesignTime)
                {
                    (((ViewInfoTabPageChangedEventArgs)e).Page as XtraTabPage).Controls.Add(this.editControl);
                    if (((ViewInfoTabPageChangedEventArgs)e).Page == this.xtraTabPageAddNew && this.TabPages.Count > 1)
                        e.Cancel = true;
                }
                return;
            }

            /* If add new tab is clicked, Add A New Item to the Backing Data and select the new tab, then cancel the event*/
            if (((ViewInfoTabPageChangedEventArgs)e).Page == this.xtraTabPageAddNew)
            {
                // Setting SelectedTabPage re-enters this method for the new page, which moves the
                // editor there and loads the new item.
                if (CanAddNew)
                    SelectedTabPage = AddNew();
                
                e.Cancel = true;
                return;
            }

            /* If the root page changes, remove the edit control from the current active page,
             * then add it to the new page ready for display */
            if (this.editControl.Parent != null)
                this.editControl.Parent.Controls.Remove(this.editControl);


            if (((ViewInfoTabPageChangedEventArgs)e).Page is XtraTabPage)
            {
                (((ViewInfoTabPageChangedEventArgs)e).Page as XtraTabPage).Controls.Add(this.editControl);
                // A page with no Tag leaves the editor showing its previous value.
                if ((((ViewInfoTabPageChangedEventArgs)e).Page as XtraTabPage).Tag != null)
                    editControl.EditValue = (((ViewInfoTabPageChangedEventArgs)e).Page as XtraTabPage).Tag;
            }
            else
                throw new ArgumentNullException("Expected XtraTabPage, received: " + ((ViewInfoTabPageChangedEventArgs)e).PrevPage.GetType());

            if(!e.Cancel)
                base.OnSelectedPageChanging(sender, e);
        }

        /// <summary>
        /// Returns null at design time or without a BindingSource. BindingSource.AddNew appends an
        /// item and raises ItemAdded, which is ignored under preventListChanges, so the tab is
        /// created here. The event carries the new page's index, and the text is set again
        /// afterwards so it reflects any change the ObjectIndexChange handlers made to the item's
        /// ToString.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage AddNew()
        {
            if (this.bindingSource == null || DesignTime.IsDesignTime)
                return null;

            try
            {
                preventListChanges = true;
                /* adds a new item to the backing datasource */
                Object newItem = this.bindingSource.AddNew();

                /* Create a new Tab on the Control */
                DevExpress.XtraTab.XtraTabPage newPage = this.TabPages.Add(newItem.ToString());
                newPage.Tag = newItem;

                /* Move the cursor to the newly created tab */
                this.SelectedTabPage = newPage;
                /* Move the AddNew tab back to the end */
                this.TabPages.Move(this.TabPages.Count, xtraTabPageAddNew);

                if (this.ObjectIndexChange != null)
                    ObjectIndexChange(this, new ObjectIndexChangeEventArgs(newItem, this.SelectedTabPageIndex));

                newPage.Text = newItem.ToString();

                return newPage;
            }
            finally
            {
                preventListChanges = false;
            }
        }

        /// <summary>
        /// Deletes only after a Yes answer to a prompt naming the tab's item. The base handler is
        /// not called, so page removal happens only here. EnsureIndexesTheSame runs whether the
        /// answer was Yes or No.
        /// </summary>
        protected override void OnCloseButtonClick(object sender, EventArgs e)
        {
            if (DesignTime.IsDesignTime || !CanDelete)
                return;

            if ((e as DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs) != null)
            {
                DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs x = e as DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs;

                if (Dialogs.UserInteractionDialogs.ShowMessageDialog("Are you sure you want to delete '" + ((XtraTabPage)x.Page).Tag.ToString() + "'?", "Confirm Deletion.", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        preventListChanges = true;

                        if (this.SelectedTabPage == x.Page)
                        {
                            // Example: with tabs A,B,+ and A selected at index 0 (Count 3), B is
                            // selected first and becomes index 0 once A is removed. With only A,+
                            // (Count 2) the editor is detached so it is not taken away with the
                            // page.
                            if (this.SelectedTabPageIndex == 0 && this.TabPages.Count > 2)
                                this.SelectedTabPageIndex = 1;
                            else if (this.TabPages.Count == 2)
                                this.SelectedTabPage.Controls.Remove(editControl);
                            else
                                this.SelectedTabPageIndex -= 1;
                        }

                        this.TabPages.Remove(x.Page as XtraTabPage);

                        // The index is read before removal, so the loop below starts at the first
                        // item that shifted down.
                        int removedIndex = this.bindingSource.IndexOf(((XtraTabPage)x.Page).Tag);
                        this.bindingSource.Remove(((XtraTabPage)x.Page).Tag);

                        /* If there are no tabs, perform init. */
                        if (this.bindingSource.Count == 0)
                        {
                            // Keeps at least one item and tab by seeding a new item once the last
                            // one is deleted.
                            this.AddNew();
                        }
                        /* Update all remaining or selected tags. */
                        else if (this.ObjectIndexChange != null)
                        {
                            // Indexes from the removed page onward are re-announced, because the
                            // items after the removed one have shifted down by one.
                            for (int i = removedIndex; i < bindingSource.Count; i++)
                            {
                                ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(this.bindingSource[i], i));
                            }
                        }
                    }
                    finally
                    {
                        this.preventListChanges = false;
                    }
                }
                EnsureIndexesTheSame();

            }
        }
        #endregion

        /// <summary>
        /// Each current tab page is taken out of the parent's control collection. At runtime the
        /// tabs are reset to just the add-new page, added under the flag so it does not create an
        /// item. Then they are built from the BindingSource if one is set, which is the first point
        /// where ParseBindingSource can do anything.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            for (int i = 0; i < this.TabPages.Count; i++)
            {
                base.Parent.Controls.Remove(TabPages[i]);
            }

            if (DesignTime.IsDesignTime)
                return;

            ControlCreated = true;

            this.TabPages.Clear();

            preventSelectedPageChanging = true;
            this.TabPages.Add(this.xtraTabPageAddNew);
            preventSelectedPageChanging = false;

            if(bindingSource != null)
                this.ParseBindingSource();
        }

        #region Designer form
        /// <summary>
        /// Loads imageList from resources; image 0 is the add-new tab icon that the constructor
        /// reads right after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZenvedexMultipleTabControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "xtraTabPageAddNew.Image.png");
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

    }

    /// <summary>
    /// Pairs an item with its current position; both values are fixed once constructed.
    /// </summary>
    public class ObjectIndexChangeEventArgs : EventArgs
    {
        public object Item { get; private set; }
        public int Index { get; private set; }

        public ObjectIndexChangeEventArgs(object item, int index)
        {
            this.Item = item;
            this.Index = index;
        }
    }

    #endregion

    #region ZenvedexCustomStyler
    /// <summary>
    /// Registers the view name "ZenvedexCustom", which pairs the skin view info with the custom
    /// header layout below.
    /// </summary>
    public class ZenvedexCustomViewInfoRegistrator : SkinViewInfoRegistrator
    {
        public override string ViewName
        {
            get { return "ZenvedexCustom"; }
        }

        /// <summary>
        /// The overall view info is the standard skin one; only the header view info is customised.
        /// </summary>
        public override BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl)
        {
            return new ZenvedexCustomViewInfo(tabControl);
        }

        public override BaseTabHeaderViewInfo CreateHeaderViewInfo(BaseTabControlViewInfo viewInfo)
        {
            return new ZenvedexCustomHeaderViewInfo(viewInfo);
        }

    }

    /// <summary>
    /// Adds nothing to the skin view info; the registrator needs it as its CreateViewInfo result.
    /// </summary>
    public class ZenvedexCustomViewInfo : DevExpress.XtraTab.ViewInfo.SkinTabControlViewInfo
    {
        public ZenvedexCustomViewInfo(IXtraTab tabControl)
            : base(tabControl)
        {
        }
    }

    public class ZenvedexCustomHeaderViewInfo : DevExpress.XtraTab.ViewInfo.SkinTabHeaderViewInfo
    {
        public ZenvedexCustomHeaderViewInfo(BaseTabControlViewInfo viewInfo)
            : base(viewInfo)
        { }

        /// <summary>
        /// For a ZenvedexTabControl with ReducedHeaderSize, header rows are laid out as if the area
        /// were 80 pixels narrower. Example: a 500-pixel strip is measured as 420, so fewer headers
        /// fit per row.
        /// </summary>
        protected override void CalcRows(Rectangle rect, Size buttonsSize)
        {
            Rectangle testRect = rect;

            if (this.TabControl is ZenvedexTabControl && (this.TabControl as ZenvedexTabControl).ReducedHeaderSize)
                testRect = new Rectangle(rect.X, rect.Y, rect.Width - 80, rect.Height);

            base.CalcRows(testRect, buttonsSize);
        }
    }

    #endregion

    #region ZenvedexBarControl
    public class ZenvedexBarControl : Bar   
    {
        private System.ComponentModel.IContainer components = null;


        #region Control Designer Generated Code
        /// <summary>
        /// components stays null unless InitializeComponent runs, hence the null check before
        /// disposing it together with the bar.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
    #endregion

    #region TextBox
    /// <summary>
    /// A WinForms text box that FieldId links to a DeltaField entry supplying MaxLength, mandatory,
    /// disabled and notes settings. Validation results go to MandatoryProvider and the shared
    /// validation list. The C1EditorXxx members let it be embedded as a C1FlexGrid cell editor.
    /// </summary>
    [Obsolete("TextEdit is only for Backwards Compatibility including Multiline Support in WinForms component. Use Zenvedex.UI.Controls.TextEdit")]
    [ToolboxBitmap(typeof(TextBox), "Resources.EditBox.bmp")]
    public class TextBox : System.Windows.Forms.TextBox, IDeltaField, IZenvedexControl, C1.Win.C1FlexGrid.IC1EmbeddedEditor
    {
        #region state
        /// <summary>
        /// Loaded from FieldId once a logon is established, either in the FieldId setter or in
        /// RefreshFieldInfo; it stays null until then.
        /// </summary>
        internal Zenvedex.Data.DeltaField deltaFieldInfo;
        /// <summary>
        /// Debug tip shown on hover while DebugFieldsSwitch is enabled and closed on mouse leave.
        /// </summary>
        private FieldDebug fielddebug;
        private bool isEmptyAllowed;
        /// <summary>
        /// Zero means the control is not linked to any field, and no field info is ever loaded for
        /// it.
        /// </summary>
        private int deltaFieldId;          // Link To DeltaField Table
        private bool valid;
        #endregion

        #region construction and member access
        public TextBox()
            : base()
        {
            isEmptyAllowed = true;
            deltaFieldId = 0;
            this.Paint += new PaintEventHandler(ZenvedexEditBox_Paint);

            valid = false;

        }
        /// <summary>
        /// Result of the last validation; false until a validation or a Text assignment sets it.
        /// </summary>
        public virtual bool Valid
        {
            get { return valid; }
        }

        private bool insertNewLine;
        /// <summary>
        /// Field info is loaded once a window handle exists, which covers a FieldId set in the
        /// designer before logon.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Initialise();
        }


        [Description("Maps the control to an entry the DeltaField table"), DefaultValue(0), Category("IDeltaField"), Browsable(true)]
        public int FieldId
        {
            get { return deltaFieldId; }
            // Field info is loaded only while none is loaded yet, so changing FieldId later keeps
            // the old info until RefreshFieldInfo runs.
            set
            {
                deltaFieldId = value;
                if (deltaFieldInfo == null)
                    if (Zenvedex.Database.Logon.Logon.Established && deltaFieldId != 0)
                    {
                        deltaFieldInfo = new Zenvedex.Data.DeltaField(deltaFieldId);
                        this.MaxLength = FieldSize;
                    }
            }
        }

        /// <summary>
        /// Read straight from the field info, so it is only usable after that info has been loaded.
        /// </summary>
        [Browsable(false)]
        public int FieldSize
        {
            get { return deltaFieldInfo.FieldSize; }
        }

        [Browsable(false)]
        public int HelpContext
        {
            get { return 0; }
        }

        /// <summary>
        /// Whitespace-only text counts as empty, for example "   ".
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get { return this.Text.Trim().Length == 0; }
        }


        /// <summary>
        /// The setter ANDs the value with not Mandatory, so a mandatory field can never be made
        /// optional. Example: with Mandatory true, setting true stores false. Without field info
        /// the value is stored as given, and RefreshFieldInfo tightens it later.
        /// </summary>
        [Description("Can the control be empty?"), DefaultValue(true), Category("Behavior")]
        public bool EmptyAllowed
        {
            set
            {
                if (deltaFieldInfo != null)
                    isEmptyAllowed = (value) && (!deltaFieldInfo.Mandatory);
                else
                    isEmptyAllowed = value;
            }
            get { return isEmptyAllowed; }
        }

        /// <summary>
        /// True only once field info is loaded and that field is flagged mandatory.
        /// </summary>
        public bool UserMandatory
        {
            get { return ((deltaFieldInfo != null) && (deltaFieldInfo.Mandatory)); }
        }
        #endregion

        #region initialisation

        public void Initialise()
        {
            RefreshFieldInfo();
        }
        #endregion

        #region C1EditorI Interface Functions

        /// <summary>
        /// The mask is ignored; the cell shows the value's ToString.
        /// </summary>
        public virtual string C1EditorFormat(object value, string mask)
        {
            return value.ToString();
        }

        /// <summary>
        /// None means the grid shows no drop-down or dialog button for this editor.
        /// </summary>
        public virtual System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle()
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }

        public virtual object C1EditorGetValue()
        {
            return this.Text;
        }

        /// <summary>
        /// Convert.ToString turns a null cell value into an empty string.
        /// </summary>
        public virtual void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes)
        {
            this.Text = Convert.ToString(value);
        }

        /// <summary>
        /// Only the Tab key ends grid editing; every other key stays in the editor.
        /// </summary>
        public virtual bool C1EditorKeyDownFinishEdit(System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                    return true;
            }
            return false;
        }

        public virtual void C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            this.Top = rc.Top;
            this.Left = rc.Left;
            this.Width = rc.Width;
            // A multiline box keeps its own height instead of taking the cell's height.
            if (!this.Multiline)
                this.Height = rc.Height;
        }

        public virtual bool C1EditorValueIsValid()
        {
            return true;
        }

        #endregion

        #region Event processing

        /// <summary>
        /// Runs after the base handlers, and only when they did not cancel. An empty non-optional
        /// box gets a "Mandatory field" error and is reported with its route from FindRoute.
        /// Otherwise the error and the report are cleared. e.Cancel is never set here, so focus can
        /// still leave a failing box.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            if (!e.Cancel)
            {
                if (!this.EmptyAllowed && this.IsEmpty)
                {
                    MandatoryProvider.SetError(this, "Mandatory field");
                    Zenvedex.Runtime.Tools.Validation.ValidateControl(Zenvedex.UI.Controls.Tools.Init.ValidationList, this, "Mandatory field", Zenvedex.Runtime.Tools.ValidationType.Mandatory, Zenvedex.UI.Controls.Tools.Init.FindRoute(this));
                    valid = false;
                }
                else
                {
                    MandatoryProvider.SetError(this, string.Empty);
                    Zenvedex.Runtime.Tools.Validation.ValidateControl(Zenvedex.UI.Controls.Tools.Init.ValidationList, this, string.Empty, Zenvedex.Runtime.Tools.ValidationType.Mandatory, null);
                    valid = true;
                }
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            CheckTextWidth();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
        }

        /// <summary>
        /// Only single-line boxes are checked. When the measured text is wider than the box, a
        /// TextBoxLongForm opens 11 pixels above and left of the box's screen position with the
        /// text, MaxLength and caret. Its result replaces the text and the caret goes to the end.
        /// </summary>
        private void CheckTextWidth()
        {
            if (!this.Multiline)
            {
                Point formLocation = new Point(0, 0);
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                    if (g.MeasureString(this.Text, this.Font).Width > this.Width)
                        {
                            Zenvedex.UI.Controls.TextBoxLongForm dialog = new Zenvedex.UI.Controls.TextBoxLongForm(this.Text, this.MaxLength, this.SelectionStart);
                            dialog.Top = this.PointToScreen(formLocation).Y - 11;
                            dialog.Left = this.PointToScreen(formLocation).X - 11;
                            this.Text = dialog.ShowDialog();
                            this.SelectionStart = this.Text.Length;
                            this.SelectionLength = 0;
                        }
            }
        }


        #endregion

        #region framework processing

        /// <summary>
        /// The tip is kept in fielddebug so OnMouseLeave can close it.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (Zenvedex.Data.Obsolete.DebugControl.DebugFieldsSwitch.Enabled)
                fielddebug = FieldDebug.ShowFieldTip(this);
            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (fielddebug != null)
                fielddebug.Close();
            base.OnMouseLeave(e);
        }

        private void ZenvedexEditBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientRect = RectangleToScreen(ClientRectangle);

            e.Graphics.DrawLine(Pens.Red, this.Left, this.Top, this.Right, this.Bottom);
            e.Graphics.DrawRectangle(Pens.Red, clientRect);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            Rectangle clientRect = new Rectangle(0, 0, this.Width, this.Height);

            pevent.Graphics.DrawLine(Pens.Red, 0, 0, this.Width, this.Height);
            pevent.Graphics.DrawRectangle(Pens.Red, clientRect);
        }
        #endregion

        #region Initialisation / Prerequisite to Table Driven Routines
        /// <summary>
        /// Reloads the field info each time it is called. A disabled field disables the box and
        /// skips notes and validation. A mandatory field is validated at once, so an empty
        /// mandatory box shows its error before the user types anything.
        /// </summary>
        public virtual void RefreshFieldInfo()
        {
            if ((Zenvedex.Database.Logon.Logon.Established) && (FieldId != 0))
            {
                deltaFieldInfo = new Zenvedex.Data.DeltaField(FieldId);
                deltaFieldId = FieldId;
                this.MaxLength = FieldSize;
                // ANDs rather than assigns, so an EmptyAllowed false set earlier is kept even for
                // a non-mandatory field.
                isEmptyAllowed = (isEmptyAllowed) && (!deltaFieldInfo.Mandatory);

                if (deltaFieldInfo.Disabled)
                {
                    this.Enabled = false;
                    return;
                }

                if (!string.IsNullOrEmpty(deltaFieldInfo.Notes))
                {
                    NoteProvider.SetError(this, deltaFieldInfo.Notes);
                }
                /* Validate Intial Value if Mandatory field. */
                if (deltaFieldInfo != null && deltaFieldInfo.Mandatory)
                    this.OnValidating(new CancelEventArgs(false));
            }
        }
        #endregion

        #region overriden properties category
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }

            // With field info loaded, non-empty text runs full validation and so also updates the
            // error providers. Empty text only sets valid from EmptyAllowed and leaves any shown
            // error as it was. Example: with EmptyAllowed false, setting "" makes valid false.
            // Without field info, valid is not touched.
            set
            {
                base.Text = value;

                if (deltaFieldInfo != null)
                {
                    if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    {
                        this.OnValidating(new CancelEventArgs(false));
                    }
                    else if (!this.EmptyAllowed)
                        valid = false;
                    else
                        valid = true;
                }
            }
        }


        #endregion

    }
    #endregion
}
