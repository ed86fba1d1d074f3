/*
 * A DevExpress tab control that shows one tab per item of a BindingSource, followed by a trailing
 * add-new tab. One ZenvedexDataControl editor is moved into whichever item tab is selected, and
 * the tab's Tag (its item) becomes the editor's EditValue. ListChanged events add, drop, retitle
 * or rebuild tabs. Clicking the add-new tab calls BindingSource.AddNew, and the close button
 * deletes an item after a confirmation. EnsureIndexesTheSame keeps tab i tagged with
 * bindingSource[i] and raises ObjectIndexChange. The flags preventListChanges and
 * preventSelectedPageChanging silence the handlers while the control edits the list or the tabs
 * itself. No tabs are built before OnCreateControl.
 */
using ZenvedexTabControl = Zenvedex.UI.Controls.ZenvedexTabControl;
namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.XtraTab;
    using Zenvedex.nTier.VOps.Client.UI.Data;
    using Zenvedex.nTier.VOps.Client.UI.Dialogs;
    using Zenvedex.nTier.VOps.Client.UI.Tools;
    using DevExpress.Utils;
    using DevExpress.XtraTab.ViewInfo;
    using System.ComponentModel;

    /// <summary>
    /// An Xtratabcontrol that doesnt have traditional tabs, the tabs are for viewing the
    /// objects in a one tab view structure, the last tab is an Add New Page, an instance of the page is created by clicking on the tab.
    /// When creating a new object its instance is added to the binding source.
    /// </summary>
    public class ZenvedexMultipleTabControl : ZenvedexTabControl 
    {
        /// <summary>
        /// While true, OnSelectedPageChanging passes the change straight to the base class. It does
        /// not move the editor or create items. It is set around the control's own changes to the
        /// tab collection.
        /// </summary>
        private bool preventSelectedPageChanging;

        /// <summary>
        /// The handler receives an item and its current position in the binding source.
        /// </summary>
        public delegate void ObjectIndexChangeDelegate(object sender, ObjectIndexChangeEventArgs e);

        /// <summary>
        /// Set only in OnCreateControl outside design time. Until then ParseBindingSource returns
        /// at once.
        /// </summary>
        private bool ControlCreated { get; set; }

        /// <summary>
        /// Set while AddNew and the close handler change the binding source themselves. This stops
        /// bindingSource_ListChanged from adding or removing a second tab for the same change.
        /// </summary>
        private bool preventListChanges;

        /// <summary>
        /// When false, clicking the add-new tab is cancelled without creating an item.
        /// </summary>
        private bool canAddNew = true;

        [Category("Behaviour"), DefaultValue(true)]
        public bool CanAddNew
        {
            get { return canAddNew; }
            set
            {
                canAddNew = value;
            }
        }

        /// <summary>
        /// When false, OnCloseButtonClick ignores the close button, so items cannot be deleted from
        /// the tabs.
        /// </summary>
        private bool canDelete = true;

        [Category("Behaviour"), DefaultValue(true)]
        public bool CanDelete
        {
            get { return canDelete; }
            set
            {
                canDelete = value;
            }
        }

        /// <summary>
        /// The add-new page is created once and re-added after every TabPages.Clear, then moved to
        /// the end so it stays last.
        /// </summary>
        private XtraTabPage xtraTabPageAddNew;

        /// <summary>
        /// Assigned only by the EditControl setter at design time, where it holds the preview page
        /// that shows the editor.
        /// </summary>
        private XtraTabPage activePage;

        /// <summary>
        /// The single editor shared by all item tabs. It is reparented into the selected page and
        /// never copied.
        /// </summary>
        private ZenvedexDataControl editControl;

        private BindingSource bindingSource;

        private ImageList imageList;

        private IContainer components;

        public ZenvedexMultipleTabControl()
        {
            this.InitializeComponent();
            // Adding the add-new page below would otherwise go through OnSelectedPageChanging and
            // could create an item during construction.
            this.preventSelectedPageChanging = true;

            if (DesignTime.IsDesignTime)
            {
                // At design time the collection starts empty, so the add-new page added below is
                // the only page.
                this.TabPages.Clear();
            }

            this.xtraTabPageAddNew = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageAddNew.Appearance.PageClient.BackColor = System.Drawing.Color.Transparent;
            this.xtraTabPageAddNew.Appearance.PageClient.Options.UseBackColor = true;
            // The image comes from imageList, which InitializeComponent fills, so that call must
            // run first.
            this.xtraTabPageAddNew.Image = this.imageList.Images[0];
            this.xtraTabPageAddNew.Name = "xtraTabPageAddNew";
            this.xtraTabPageAddNew.ShowCloseButton = DefaultBoolean.True;
            this.xtraTabPageAddNew.TabPageWidth = 10;
            // A control dropped onto the add-new page is routed through this handler, which makes
            // a ZenvedexDataControl the EditControl.
            this.xtraTabPageAddNew.ControlAdded += new ControlEventHandler(xtraTabPageAddNew_ControlAdded);
            this.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeader;
            this.TabPages.Add(xtraTabPageAddNew);

            this.preventSelectedPageChanging = false;
        }

        /// <summary>
        /// Only a ZenvedexDataControl dropped on the add-new page is kept, and it becomes the
        /// shared editor; any other control is taken off again.
        /// </summary>
        private void xtraTabPageAddNew_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is ZenvedexDataControl)
            {
                this.EditControl = e.Control as ZenvedexDataControl;
                return;
            }

            this.xtraTabPageAddNew.Controls.Remove(e.Control);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DevExpress.XtraTab.ClosePageButtonShowMode ClosePageButtonShowMode
        {
            get
            {
                return DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeader;
            }
            set
            {
                base.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeader;
            }
        }

        /// <summary>
        /// Raised with (item, index) when a tab may now show a different item or position. Sources:
        /// EnsureIndexesTheSame on a Tag mismatch, each item during ParseBindingSource, a new item
        /// in AddNew, and every item from the removed index onward after a delete.
        /// </summary>
        public event ObjectIndexChangeDelegate ObjectIndexChange;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public ZenvedexDataControl EditControl
        {
            get { return this.editControl; }
            // Order matters here. The design-time preview page is removed and Validating is
            // unhooked from the old editor before the new one is stored and hooked. A null value
            // stops after removing the page.
            set
            {
                if (this.activePage != null)
                {
                    this.TabPages.Remove(this.activePage);
                }

                if (this.editControl != null)
                {
                    this.editControl.Validating -= new CancelEventHandler(editControl_Validating);
                }

                this.editControl = value;

                if (value == null)
                {
                    this.TabPages.Remove(this.activePage);
                    return;
                }

                if (this.editControl.Parent != null)
                {
                    // The editor is detached from where it was placed, such as the add-new page it
                    // was dropped on, so it can later be moved into item tabs.
                    this.editControl.Parent.Controls.Remove(value);
                }

                this.editControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // After each validation the tabs are re-tagged and retitled, so a title built from
                // the item's ToString reflects the edits just made.
                this.editControl.Validating += this.editControl_Validating;
                this.editControl.ShowGroupBox = false;
                // Only at design time is a preview page created for the editor, placed first and
                // selected.
                if (DesignTime.IsDesignTime)
                {
                    this.activePage = this.TabPages.Add("New Page");
                    this.activePage.Controls.Add(this.editControl);
                    this.TabPages.Move(0, this.activePage);
                    this.SelectedTabPageIndex = 0;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override XtraTabPageCollection TabPages
        {
            get
            {
                return base.TabPages;
            }
        }

        private void editControl_Validating(object sender, CancelEventArgs e)
        {
            this.EnsureIndexesTheSame();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public BindingSource BindingSource
        {
            get { return this.bindingSource; }
            // The old source is always unsubscribed. At design time the new one is stored but not
            // subscribed. Tabs are not rebuilt here; that happens in OnCreateControl or on a Reset
            // event.
            set
            {
                if (this.bindingSource != null)
                {
                    this.bindingSource.ListChanged -= this.bindingSource_ListChanged;
                }

                this.bindingSource = value;

                if (DesignTime.IsDesignTime)
                {
                    return;
                }

                if (value != null)
                {
                    this.bindingSource.ListChanged += this.bindingSource_ListChanged;
                }
            }
        }

        private void bindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // The event is ignored during the control's own changes (preventListChanges) or while
            // the source's binding is suspended.
            if (this.preventListChanges || this.bindingSource.IsBindingSuspended)
            {
                return;
            }

            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // Example: with items [A,B] the tabs are [A,B,+]. Adding C appends a tab, giving
                // [A,B,+,C]. Moving + to index Count gives [A,B,C,+]. EnsureIndexesTheSame then
                // tags tab 2 with C and raises (C,2).
                XtraTabPage newPage = this.TabPages.Add(this.bindingSource[e.NewIndex].ToString());
                this.TabPages.Move(TabPages.Count, this.xtraTabPageAddNew);
                this.EnsureIndexesTheSame();
                this.SelectedTabPage = newPage;
                return;
            }
            
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // For a deletion, e.NewIndex is the removed item's former index. Example: deleting
                // B from [A,B,C] leaves tabs [A,C,+], whose Tags already match. The loop then
                // reports (C,1).
                this.TabPages.RemoveAt(e.NewIndex);
                this.EnsureIndexesTheSame();

                if (this.ObjectIndexChange != null)
                {
                    for (int i = e.NewIndex; i < this.bindingSource.Count; i++)
                    {
                        this.ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(this.bindingSource[i], i));
                    }
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemMoved)
            {
                // Tabs are not reordered. Each position is instead given the item now at that
                // index, along with its title.
                this.EnsureIndexesTheSame();
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                // A Reset can change anything, so every tab is rebuilt from the source.
                this.ParseBindingSource();
            }
        }

        /// <summary>
        /// Walks the source by index and compares Tag by reference. It assumes a tab exists at
        /// every item index. A title is rewritten even when its Tag already matches, so ToString
        /// changes show up.
        /// </summary>
        private void EnsureIndexesTheSame()
        {
            for (int i = 0; i < this.bindingSource.Count; i++)
            {
                if (this.bindingSource[i] != this.TabPages[i].Tag)
                {
                    this.TabPages[i].Tag = this.bindingSource[i];
                    if (this.ObjectIndexChange != null)
                    {
                        this.ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(this.bindingSource[i], i));
                    }
                }

                this.TabPages[i].Text = this.bindingSource[i].ToString();
            }
        }

        /// <summary>
        /// This method should only be called when absolutely necessary, as the work this method does in synchronizing tabpages can
        /// be quite extensive.
        /// </summary>
        protected internal void ParseBindingSource()
        {
            if (!this.ControlCreated)  // DO NOT PARSE BindingSOurce if the control is not created at this point.
            {                           // the controls will be parsed and added in the OnCreateControl event.
                return;
            }

            this.SuspendLayout();
            this.preventSelectedPageChanging = true;

            try
            {
                // Tabs are cleared and the add-new page is re-added first. Item tabs are appended
                // after it, and at 509 it is moved to the end.
                this.TabPages.Clear();
                this.TabPages.Add(this.xtraTabPageAddNew);

                // An empty source gets a new item at once, so after a rebuild there is always at
                // least one item tab.
                if (this.bindingSource.Count == 0)
                {
                    this.AddNew();
                }
                else
                {
                    for (int i = 0; i < this.bindingSource.Count; i++)
                    {
                        TabPages.Add(this.bindingSource[i].ToString()).Tag = this.bindingSource[i];
                        if (this.ObjectIndexChange != null)
                        {
                            this.ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(this.bindingSource[i], i));
                        }
                    }

                    TabPages.Move(TabPages.Count, this.xtraTabPageAddNew);
                }
            }
            finally
            {
                // The flag is cleared before selecting, so selecting tab 0 runs the full handler
                // and moves the editor into the first item tab. If index 0 is already selected no
                // change event fires, so the handler is called directly with the current page.
                this.ResumeLayout();

                this.preventSelectedPageChanging = false;

                if (this.SelectedTabPageIndex != 0)
                {
                    this.SelectedTabPageIndex = 0;
                }
                else
                {
                    OnSelectedPageChanging(this,
                       new ViewInfoTabPageChangingEventArgs(null, this.SelectedTabPage));
                }
            }
        }

        protected override void OnSelectedPageChanging(object sender, ViewInfoTabPageChangingEventArgs e)
        {
            // This suppressed or design-time path only forwards the change. At design time it also
            // puts the editor on the page being selected. It also refuses the add-new page while
            // other pages exist.
            if (DesignTime.IsDesignTime || this.preventSelectedPageChanging)
            {
                base.OnSelectedPageChanging(sender, e);
                if (DesignTime.IsDesignTime)
                {
                    (e.Page as XtraTabPage).Controls.Add(this.editControl);

                    if (e.Page == this.xtraTabPageAddNew && this.TabPages.Count > 1)
                    {
                        e.Cancel = true;
                    }
                }
                return;
            }

            // The switch to the add-new page is always cancelled, so that page is never shown.
            // When adding is allowed, a new item's tab is selected instead.
            if (e.Page == this.xtraTabPageAddNew)
            {
                if (this.CanAddNew)
                {
                    this.SelectedTabPage = this.AddNew();
                }

                e.Cancel = true;
            }
            else
            {
                // The editor is taken from the page it is on and placed on the target page, and
                // that page's item is loaded. A page with no Tag keeps the editor's previous
                // value.
                if (this.editControl.Parent != null)
                {
                    this.editControl.Parent.Controls.Remove(this.editControl);
                }

                if (e.Page is XtraTabPage)
                {
                    (e.Page as XtraTabPage).Controls.Add(this.editControl);
                    if ((e.Page as XtraTabPage).Tag != null)
                    {
                        this.editControl.EditValue = (e.Page as XtraTabPage).Tag;
                    }
                }
                else
                {
                    throw new ArgumentNullException("Expected XtraTabPage, received: " + e.PrevPage.GetType());
                }
            }

            // The base handler, and so the actual page switch, runs only when nothing above
            // cancelled it.
            if (!e.Cancel)
            {
                base.OnSelectedPageChanging(sender, e);
            }
        }

        /// <summary>
        /// Returns null, creating nothing, when there is no source or at design time.
        /// preventListChanges stops the ItemAdded event from adding a second tab. Tag is set before
        /// the page is selected, so the selection handler loads the new item into the editor.
        /// </summary>
        private XtraTabPage AddNew()
        {
            if (this.bindingSource != null && !DesignTime.IsDesignTime)
            {
                try
                {
                    this.preventListChanges = true;
                    object newItem = this.bindingSource.AddNew();
                    XtraTabPage newPage = this.TabPages.Add(newItem.ToString());
                    newPage.Tag = newItem;

                    this.SelectedTabPage = newPage;
                    // The new tab is appended after the add-new page, so the add-new page is moved
                    // back to the last position.
                    this.TabPages.Move(this.TabPages.Count, this.xtraTabPageAddNew);

                    if (this.ObjectIndexChange != null)
                    {
                        this.ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(newItem, this.SelectedTabPageIndex));
                    }

                    // The title is set again after ObjectIndexChange handlers run, so any change
                    // they make to the item's ToString is shown.
                    newPage.Text = newItem.ToString();
                    return newPage;

                }
                finally
                {
                    this.preventListChanges = false;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Selection leaves the tab being closed before it is removed, so the shared editor is not
        /// deleted with it. Example: with tabs [A,B,C,+] and A selected, B is selected, tab A goes,
        /// and the source [B,C] is reported as (B,0) and (C,1). Deleting the last item creates a
        /// new one. EnsureIndexesTheSame runs even when the user answers No.
        /// </summary>
        protected override void OnCloseButtonClick(object sender, EventArgs e)
        {
            if (DesignTime.IsDesignTime || !this.CanDelete)
            {
                return;
            }

            if (e is ClosePageButtonEventArgs)
            {
                ClosePageButtonEventArgs args = e as ClosePageButtonEventArgs;
                if (UserInteractionDialogs.ShowMessageDialog("Are you sure you want to delete '" + (args.Page as XtraTabPage).Tag.ToString() + "'?", "Confirm Deletion.", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        this.preventListChanges = true;

                        if (this.SelectedTabPage == args.Page)
                        {
                            // If the closing tab is first and another item exists, tab 1 is
                            // selected. If it is the only item (two pages with +), the editor is
                            // simply detached. Otherwise the previous tab is selected.
                            if (this.SelectedTabPageIndex == 0 && this.TabPages.Count > 2)
                            {
                                this.SelectedTabPageIndex = 1;
                            }
                            else if (this.TabPages.Count == 2)
                            {
                                this.SelectedTabPage.Controls.Remove(this.editControl);
                            }
                            else
                            {
                                this.SelectedTabPageIndex -= 1;
                            }
                        }

                        this.TabPages.Remove(args.Page as XtraTabPage);
                        // The index is read before Remove, so items that shift down can be
                        // reported from that position.
                        int removedIndex = this.bindingSource.IndexOf((args.Page as XtraTabPage).Tag);
                        this.bindingSource.Remove((args.Page as XtraTabPage).Tag);

                        if (this.bindingSource.Count == 0)
                        {
                            this.AddNew();
                        }
                        else
                        {
                            if (this.ObjectIndexChange != null)
                            {
                                for (int i = removedIndex; i < this.bindingSource.Count; i++)
                                {
                                    this.ObjectIndexChange.Invoke(this, new ObjectIndexChangeEventArgs(this.bindingSource[i], i));
                                }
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

        /// <summary>
        /// Removes each tab page from the parent's controls. Outside design time it sets
        /// ControlCreated and leaves only the add-new page, adding it under suppression so no item
        /// is created. It then builds tabs from the source if one is set.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Remove all Nested XTraTabPages.
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                this.Parent.Controls.Remove(this.TabPages[i]);
            }
   
            if (DesignTime.IsDesignTime)
            {
                return;
            }
            this.ControlCreated = true;
            this.TabPages.Clear();
            this.preventSelectedPageChanging = true;
            this.TabPages.Add(this.xtraTabPageAddNew);
            this.preventSelectedPageChanging = false;

            if (this.bindingSource != null)
            {
                this.ParseBindingSource();
            }
        }

        /// <summary>
        /// Loads the image list from resources. Its first image is the add-new tab's icon.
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
    }

    /// <summary>
    /// Carries the item and its index in the binding source at the time the event is raised.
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
}
