/*
 * Extends the framework grid with per-user layout persistence, mandatory-column header colouring,
 * date formatting, per-column editor substitution and lookup text validation. All of these are
 * wired to grid view events in ConfigureGridControl, which either constructor calls. On Load, each
 * grid view's current layout is first snapshotted into a memory stream as its default, then
 * replaced by the user's saved XML layout if that file exists. When the handle is destroyed, every
 * grid view's layout is saved back to XML and its path is recorded in the user control
 * configuration of the owning BaseForm. Lookup editors report text validity through TextEnter,
 * which sets a flag that ValidatingEditor uses to reject the edit.
 */
using System;
using System.Collections.Generic;
using Zenvedex.nTier.Framework.Client.Configuration;
using Zenvedex.nTier.VOps.Client.UI.Controls;
using Zenvedex.nTier.VOps.Client.UI.Tools;
using Zenvedex.nTier.VOps.Client.UIFramework.Common;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    public class GridControl : Zenvedex.nTier.Framework.Client.Controls.GridControl
    {
        #region Private Members

        /// <summary>
        /// Holds one default-layout snapshot per view, taken before the saved user layout is
        /// applied.
        /// </summary>
        private Dictionary<DevExpress.XtraGrid.Views.Base.BaseView, System.IO.MemoryStream> DefaultLayout;

        /// <summary>
        /// Set after the first editor is shown, so TextEnter handlers are attached only once.
        /// Repository items added after that point are not hooked.
        /// </summary>
        private bool IsRegEvents = false;
        
        /// <summary>
        /// Holds the last result from a lookup editor's TextEnter. Once set to false, it stays
        /// false until a valid text is entered.
        /// </summary>
        private bool IsValidData = true;
        #endregion Private Members

        #region Constructor

         public GridControl()
        {
            this.ConfigureGridControl();
        }
        
        public GridControl(Zenvedex.nTier.Framework.Shared.Communication.Messaging.MessageController messageController)
            : base(messageController)
        {
            this.ConfigureGridControl();
        }

        void GridControl_Load(object sender, EventArgs e)
        {
            this.RestoreGridLayout();
        }

        private void ConfigureGridControl()
        {
            baseGridView.OptionsNavigation.AutoFocusNewRow = true;



            DefaultLayout = new Dictionary<DevExpress.XtraGrid.Views.Base.BaseView, System.IO.MemoryStream>();
            BaseGridView.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(baseGridView_CustomDrawColumnHeader);
           BaseGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(baseGridView_CustomDrawCell);
           BaseGridView.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.BaseGridView_CustomRowCellEditForEditing);
           BaseGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.BaseGridView_ValidatingEditor);
            baseGridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.baseGridView_ShowingEditor);
            this.Load += new EventHandler(GridControl_Load);
        }

        /// <summary>
        /// Handlers are attached on the first editor display rather than in the constructor, so
        /// items placed in RepositoryItems before that point are included. Only
        /// RepositoryItemLookupEllipse values are hooked.
        /// </summary>
        private void baseGridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (RepositoryItems != null && RepositoryItems.Count > 0 && !IsRegEvents)
            {
                foreach (var item in RepositoryItems)
                {
                    if (item.Value is Zenvedex.nTier.VOps.Client.UIFramework.Controls.GridCellEditors.RepositoryItemLookupEllipse)
                    {
                        ((Zenvedex.nTier.VOps.Client.UIFramework.Controls.GridCellEditors.RepositoryItemLookupEllipse)item.Value).TextEnter +=
                             new GridCellEditors.RepositoryItemLookupEllipse.TextEnterHandler(GridControl_TextEnter);
                    }
                }
                IsRegEvents = true;

            }
        }
        private void SaveGridControlViewsLayout()
        {


            // Nothing is saved at design time, without a grid, or without a LayoutName, since
            // every file path derives from that name.
            if (!DesignTime.IsDesignTime && BaseGridControl != null &&
                !string.IsNullOrEmpty(LayoutName))
            {

                foreach (DevExpress.XtraGrid.Views.Base.BaseView item in BaseGridControl.Views)
                {
                    if (item is DevExpress.XtraGrid.Views.Grid.GridView)
                    {
                        // The main view keeps the path from LayoutName; other views get their own
                        // path derived from the view name.
                        string GridLayoutPath =
                            Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.UserConfiguration.GetUserFullPath
                            (GetViewLayoutName(item));

                        // Any exception for one view is swallowed, so the remaining views are
                        // still saved and handle destruction carries on.
                        try
                        {


                            if (!string.IsNullOrEmpty(GridLayoutPath))
                            {
                                item.SaveLayoutToXml(GridLayoutPath, OptionsLayout.GetOptionsLayout());

                                //User control config
                                if (this.FindForm() != null && this.FindForm() is BaseForm)
                                {
                                    BaseForm BForm = this.FindForm() as BaseForm;
                           
                                    // Each save records one setting per view, named like its
                                    // layout, with a single Path attribute holding the XML file
                                    // path.
                                    List<UserControlSetting> UIConfigs = new List<UserControlSetting>();
                                    UIConfigs.Add(new UserControlSetting()
                                    {
                                        Name = GetViewLayoutName(item)
                                        ,
                                        Attributes = new List<AttributeSetting>() { new AttributeSetting() { AttributeName = "Path", AttributeValue = GridLayoutPath } }
                                    });

                                    UserControlConfiguration.Instance.SetUserControlConfiguration(BForm.FormName, UIConfigs);
                                    Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.UserConfiguration.UnloadUserCustomConfiguration(BForm.FormName);

                                }


                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }

                }
            }
        }

        private void RestoreGridLayout()
        {
            if (!DesignTime.IsDesignTime && BaseGridControl != null &&
                !string.IsNullOrEmpty(LayoutName))
            {
                foreach (DevExpress.XtraGrid.Views.Base.BaseView item in BaseGridControl.Views)
                {
                    if (item is DevExpress.XtraGrid.Views.Grid.GridView)
                    {
                        string GridLayoutPath =Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.UserConfiguration.GetUserFullPath
                            (GetViewLayoutName(item));

                        try
                        {
                            if (!string.IsNullOrEmpty(GridLayoutPath))
                            {
                                System.IO.MemoryStream ms = null;
                                // The snapshot is taken only on the first restore for a view,
                                // before any user file is applied, so it holds the layout the view
                                // had at that moment.
                                if(!DefaultLayout.ContainsKey(item))
                                {
                                    if (System.IO.File.Exists(GridLayoutPath))
                                    {
                                        // Only the initial capacity differs: the file length if a
                                        // saved layout exists, otherwise 5000 bytes. The stream
                                        // grows as needed in either case.
                                        ms = new System.IO.MemoryStream((int)(new System.IO.FileInfo(GridLayoutPath).Length));
                                    }
                                    else
                                    {
                                        ms = new System.IO.MemoryStream(5000);
                                    }

                                    item.SaveLayoutToStream(ms,OptionsLayout.GetOptionsLayout());
                                    
                                    // The column-menu handler is attached together with the
                                    // snapshot, so "Restore Default Layout" appears only for views
                                    // that have one.
                                    DefaultLayout.Add(item, ms);
                                    (item as DevExpress.XtraGrid.Views.Grid.GridView).PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(GridControl_PopupMenuShowing);
                                }

                                // Without a saved file, the view keeps its current layout.
                                if (!string.IsNullOrEmpty(GridLayoutPath) && System.IO.File.Exists(GridLayoutPath))
                                {
                                    item.RestoreLayoutFromXml(GridLayoutPath, OptionsLayout.GetOptionsLayout());
                                }


                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Example: with LayoutName "Orders", the main view uses "Orders" and a view named
        /// "detailView" uses "Orders_detailView".
        /// </summary>
        private string GetViewLayoutName(DevExpress.XtraGrid.Views.Base.BaseView view)
        {
            if (view == BaseGridControl.MainView)
            {
                return LayoutName;
            }
            return LayoutName + "_" + view.Name;
        }

        private void GridControl_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // Only the column header menu gets the extra item; other menu types are left
            // unchanged.
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
            {

                (e.Menu as DevExpress.Utils.Menu.DXSubMenuItem).Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Restore Default Layout", gridView_RestoreDefaultLayout_Click));
            }
        }

        /// <summary>
        /// Substitutes a repository editor only in the new-item row, or in every row when
        /// AllowRepositoryItemOnAllRows is set. The column's FieldName must equal the key exactly,
        /// with case-sensitive comparison.
        /// </summary>
        private void BaseGridView_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            bool isAllowed = false;

            bool isNew = view.IsNewItemRow(e.RowHandle);

            if (this.AllowRepositoryItemOnAllRows)
            {
                isAllowed = true;

            }
            else if (isNew)
            {
                isAllowed = true;
            }
            if (isAllowed && RepositoryItems != null && RepositoryItems.Count > 0)
            {
                foreach (var RepositoryItem in RepositoryItems)
                {
                    if (e.Column.FieldName.Equals(RepositoryItem.Key))
                    {
                        e.RepositoryItem = RepositoryItem.Value;
                    }
                }

            }

        }

        /// <summary>
        /// Field names are compared case-insensitively, and no colour is applied while
        /// GlobalSettings.MandatoryFieldColor is Color.Empty.
        /// </summary>
        private void baseGridView_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
        {
            if (this.MandatoryFields == null)
            {
                return;
            }
            for (int i = 0; i < this.MandatoryFields.Count; i++)
            {
                if (e.Column != null && 
                    !string.IsNullOrEmpty(e.Column.FieldName) && 
                    e.Column.FieldName.ToLower().Equals(this.MandatoryFields[i].ToLower()) && 
                    GlobalSettings.MandatoryFieldColor != System.Drawing.Color.Empty)
                {
                    e.Appearance.ForeColor = GlobalSettings.MandatoryFieldColor;

                }
            }
        }




        /// <summary>
        /// For DateTime cells only the display text changes; the cell value itself is untouched.
        /// SetDisplayColumns runs on every cell draw whenever DisplayColumns is non-empty.
        /// </summary>
        private void baseGridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.CellValue is DateTime && !string.IsNullOrEmpty(GlobalSettings.DateTimeFormat))
            {
                DateTime dt = (DateTime)e.CellValue;
                e.DisplayText = dt.ToString(GlobalSettings.DateTimeFormat);
            }
            if (DisplayColumns != null && DisplayColumns.Count > 0)
            {
                SetDisplayColumns(DisplayColumns);
            }
        }


        /// <summary>
        /// Only forces an invalid result; while IsValidData is true, the editor's own verdict is
        /// left as it is.
        /// </summary>
        private void BaseGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {


                if (!IsValidData)
                {
                    e.Valid = IsValidData;
                }
   
        }

        #endregion Constructor

        #region Overrides
        protected override void OnHandleDestroyed(EventArgs e)
        {


            // Layouts are saved before the base class handles destruction.
            SaveGridControlViewsLayout();
            base.OnHandleDestroyed(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }
        #endregion Overrides

        /// <summary>
        /// Every grid view with a snapshot is restored from it. The restored layouts are then
        /// saved, overwriting the users' XML files.
        /// </summary>
        private void gridView_RestoreDefaultLayout_Click(object sender, EventArgs e)
        {
            foreach (DevExpress.XtraGrid.Views.Base.BaseView item in BaseGridControl.Views)
            {
                if (item is DevExpress.XtraGrid.Views.Grid.GridView)
                {
                    if (DefaultLayout.ContainsKey(item))
                    {
                        System.IO.MemoryStream ms = DefaultLayout[item];
                        // Rewinding is needed because taking the snapshot, or an earlier restore,
                        // left the stream position at its end.
                        ms.Seek(0,System.IO.SeekOrigin.Begin);
                        (item as DevExpress.XtraGrid.Views.Grid.GridView).RestoreLayoutFromStream(ms, OptionsLayout.GetOptionsLayout());
                    }
                }
            }
            SaveGridControlViewsLayout();
        }

        /// <summary>
        /// Invalid text puts an error on the focused column and revalidates the editor, so
        /// BaseGridView_ValidatingEditor rejects the edit. Valid text clears every column error on
        /// the view.
        /// </summary>
        private void GridControl_TextEnter(bool IsValidText)
        {
            IsValidData = IsValidText;
            if (!IsValidText)
            {
                baseGridView.SetColumnError(baseGridView.FocusedColumn, "Invalid Text", DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
                baseGridView.ValidateEditor();

            }
            else
            {
                baseGridView.ClearColumnErrors();
            }
        }
    }
}
