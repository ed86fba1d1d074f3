/*
 * Extends the DevExpress grid so each GridView's column layout is remembered per user and per
 * hosting screen, and so dates and the Delete key behave uniformly. On Load every view gets the
 * key and display-text handlers. At runtime inside a ZenvedexDialogBase, each GridView's layout as
 * first built is captured into DefaultLayout, and then any layout file the user setting points to
 * is applied over it. Whenever mouse capture is lost, SaveGridControlViewsLayout writes each
 * GridView's layout to an XML file and records its path under the same setting key. The grid
 * menu's Restore Default Layout reapplies the in-memory snapshot and saves it. OptionsLayout
 * supplies the shared options that every save and restore uses.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using DevExpress.XtraGrid.Drawing;
using DevExpress.Skins;
using DevExpress.XtraGrid.Views.Layout;
using Zenvedex.Database.Logon;
using Zenvedex.UI.Data;
using Zenvedex.Config;
using Zenvedex.UI.Dialogs;
using Zenvedex.Runtime;
using Zenvedex.UI.Tools;
using Zenvedex.UI.Controls.GridCellEditors;

namespace Zenvedex.UI.Controls
{
    public class GridControl : DevExpress.XtraGrid.GridControl
    {
        /// <summary>
        /// Holds the layout of each GridView captured on its first Load, before any user layout is
        /// applied; the streams stay in memory for the life of the grid and back the Restore
        /// Default Layout command.
        /// </summary>
        public Dictionary<BaseView, MemoryStream> DefaultLayout;

        public GridControl()
            : base()
        {
            this.Load += new EventHandler(GridControl_Load);
            this.DefaultLayout = new Dictionary<BaseView, MemoryStream>();
            this.SetDefaultEditorDisplays();
        }

        private void SetDefaultEditorDisplays()
        {
        }

        private void GridControl_Load(object sender, EventArgs e)
        {
            foreach (BaseView view in this.Views)
            {
                // Removing the handler before adding it keeps exactly one subscription per view,
                // even if Load runs more than once.
                view.KeyDown -= new KeyEventHandler(this.GridControl_KeyDown);
                view.KeyDown += new KeyEventHandler(this.GridControl_KeyDown);
                if (view is GridView)
                {
                    (view as GridView).CustomColumnDisplayText -= new CustomColumnDisplayTextEventHandler(this.GridControl_CustomColumnDisplayText);
                    (view as GridView).CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.GridControl_CustomColumnDisplayText);
                }
            }

            
            // Layout persistence runs only at runtime, when the grid sits inside a
            // ZenvedexDialogBase form.
            if (!DesignTime.IsDesignTime)
            {
                // This is null when the form is not a ZenvedexDialogBase, and in that case no
                // layout is loaded.
                ZenvedexDialogBase parentDialog = this.FindForm() as ZenvedexDialogBase;
                
                // The nearest ZenvedexUserControl ancestor, if any, supplies the setting key
                // instead of the dialog's AppName, so that control keeps one layout whichever
                // dialog hosts it.
                ZenvedexUserControl userControl = this.FindZenvedexUserControl(this);
                if (parentDialog != null)
                {
                    foreach (BaseView view in this.Views)
                    {
                        if (view is GridView)
                        {
                            // The setting key is the hosting ZenvedexUserControl type name, or the
                            // dialog's AppName if there is none, plus the user name and view name.
                            // The value is a layout file path.
                            string layout = ConfigWrapperFactory.CreateConfigWrapper().GetUserSetting(
                                (userControl != null) ? userControl.GetType().Name : parentDialog.AppName, Logon.Username, view.Name);
                            
                            // Errors while capturing or applying a layout are swallowed, so a
                            // failing view keeps whatever layout it had reached and the loop
                            // continues.
                            try
                            {
                                MemoryStream defaultConfiguration = null;
                                // Only the first Load for a view takes the snapshot and hooks
                                // ShowGridMenu, so the menu entry is added once and the default is
                                // never replaced by a user layout.
                                if (!this.DefaultLayout.ContainsKey(view))
                                {
                                    if (System.IO.File.Exists(layout))
                                    {
                                        // The size is only an initial capacity: the file's length
                                        // when a layout file exists, otherwise 5000 bytes; the
                                        // stream grows if needed.
                                        defaultConfiguration = new MemoryStream((int)new FileInfo(layout).Length);
                                    }
                                    else
                                    {
                                        defaultConfiguration = new MemoryStream(5000);
                                    }
                                    // Saving here, before the restore below, is what makes the
                                    // snapshot the built-in layout rather than the user's.
                                    view.SaveLayoutToStream(defaultConfiguration, OptionsLayout.GetOptionsLayout());
                                    this.DefaultLayout.Add(view, defaultConfiguration);
                                    (view as GridView).ShowGridMenu += new GridMenuEventHandler(this.GridControl_ShowGridMenu);
                                }

                                // An empty setting, or a path whose file does not exist, leaves
                                // the view as built.
                                if (!string.IsNullOrEmpty(layout)
                                        && System.IO.File.Exists(layout))
                                {
                                    view.RestoreLayoutFromXml(layout, OptionsLayout.GetOptionsLayout());
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
            }
            
        }

        public void GridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The cast yields null for any value that is not a DateTime, so only date cells are
            // reformatted and all others keep the grid's own text.
            DateTime? date = e.Value as DateTime?;
            if (date != null && date.HasValue)
            {
                // DateTime.MinValue is treated as no date and shown blank.
                if (date.Value.Equals(DateTime.MinValue))
                {
                    e.DisplayText = ""; ;
                    return;
                }

                // A RepositoryItemDateTimeEditor column with AcceptsTime false gets date-only
                // text, and every other date column shows date and time; both use the invariant
                // culture, so DateTimeHelper's pattern is applied without local culture settings.
                if (e.Column.ColumnEdit is RepositoryItemDateTimeEditor
                    && (e.Column.ColumnEdit as RepositoryItemDateTimeEditor).AcceptsTime == false)
                {
                    e.DisplayText = date.Value.ToString(DateTimeHelper.StringDateFormat(), CultureInfo.InvariantCulture);
                    return;
                }

                e.DisplayText = date.Value.ToString(DateTimeHelper.StringDateTimeFormat(), CultureInfo.InvariantCulture);
            }
        }

        private void GridControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Deletion is offered only when the bound source is a ZenvedexBindingSource that
            // allows deletes; with any other data source the key is left unhandled.
            if (e.KeyCode == Keys.Delete && this.DataSource is ZenvedexBindingSource
                    && (this.DataSource as ZenvedexBindingSource).AllowDelete)
            {
                if (UserInteractionDialogs.ShowMessageDialog("Are you sure you want to delete row?",
                        "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ColumnView view = sender as ColumnView;
                    // The row removed is the focused row of whichever view raised the event.
                    view.DeleteRow(view.FocusedRowHandle);
                }
                // Handled is set even when the user answers No, so the Delete key goes no further
                // in either case.
                e.Handled = true;
            }
        }

        private void GridControl_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // The entry is added only to menus of type User.
            if (e.MenuType == GridMenuType.User)
            {
                e.Menu.Items.Add(new DXMenuItem("Restore Default Layout", gridView_RestoreDefaultLayout_Click));
            }
        }

        private void gridView_RestoreDefaultLayout_Click(object sender, EventArgs e)
        {
            foreach (BaseView view in this.Views)
            {
                if (view is GridView
                        && this.DefaultLayout.ContainsKey(view))
                {
                    MemoryStream defaultConfiguration = this.DefaultLayout[view];
                    // Each stream is rewound because the earlier save or restore left its position
                    // at the end.
                    defaultConfiguration.Seek(0, SeekOrigin.Begin);
                    (view as GridView).RestoreLayoutFromStream(defaultConfiguration, OptionsLayout.GetOptionsLayout());
                }
            }
            // Saving right after the restore writes the default layout to the user's file, so it
            // stays in effect next time.
            this.SaveGridControlViewsLayout();
        }

        protected override void OnLostCapture()
        {
            // The layout is saved each time mouse capture is lost, before the base handling runs.
            this.SaveGridControlViewsLayout();
            base.OnLostCapture();
        }

        private void SaveGridControlViewsLayout()
        {
            if (!DesignTime.IsDesignTime)
            {
                ZenvedexDialogBase parentDialog = this.FindForm() as ZenvedexDialogBase;
                ZenvedexUserControl userControl = this.FindZenvedexUserControl(this);

                if (parentDialog != null)
                {
                    foreach (BaseView view in this.Views)
                    {
                        if (view is GridView)
                        {
                            // This is the same key as in GridControl_Load, so the file written
                            // here is the one read on the next Load.
                            string oldLayout = ConfigWrapperFactory.CreateConfigWrapper().GetUserSetting(
                                (userControl != null) ? userControl.GetType().Name : parentDialog.AppName, Logon.Username, view.Name);
                            
                            if (string.IsNullOrEmpty(oldLayout))
                            {
                                // With no stored path, Path.GetTempFileName creates a new empty
                                // temporary file and returns its name, which becomes this view's
                                // layout file.
                                oldLayout = Path.GetTempFileName();
                            }

                            if(File.Exists(oldLayout))
                            {
                                // Any existing file at the path is deleted, so SaveLayoutToXml
                                // writes a fresh one.
                                File.Delete(oldLayout);
                            }

                            

                            try
                            {
                                view.SaveLayoutToXml(oldLayout, OptionsLayout.GetOptionsLayout());
                                
                                // The setting is updated only after the XML save succeeds; a
                                // failure in either step is swallowed and the loop moves on to the
                                // next view.
                                ConfigWrapperFactory.CreateConfigWrapper().SetUserSetting(
                                    (userControl != null) ? userControl.GetType().Name : parentDialog.AppName, Logon.Username, view.Name, oldLayout);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Walks up the parent chain and returns the nearest ZenvedexUserControl ancestor, or null
        /// if none exists.
        /// </summary>
        private ZenvedexUserControl FindZenvedexUserControl(Control control)
        {
            // Recurses upward one parent at a time. For a grid in a panel in a
            // ZenvedexUserControl, the grid's parent is the panel, so the call moves to the panel,
            // whose parent matches and is returned. At the top, a null parent leads to a call with
            // a null control, which returns null.
            if (control != null && !(control.Parent is ZenvedexUserControl))
            {
                return this.FindZenvedexUserControl(control.Parent);
            }
            else
            {
                if (control != null && control.Parent != null)
                {
                    return control.Parent as ZenvedexUserControl;
                }
                else
                {
                    return null;
                }
            }
        }
    }

    public static class OptionsLayout
    {
        /// <summary>
        /// One OptionsLayoutGrid instance is shared by every save and restore in all grids, so
        /// changing it affects all of them.
        /// </summary>
        private static OptionsLayoutGrid singleton;

        static OptionsLayout()
        {
            singleton = new OptionsLayoutGrid();
            // Columns defined in code but absent from a saved layout are added, and saved columns
            // that no longer exist are dropped, so older layout files still load after columns
            // change.
            singleton.Columns.AddNewColumns = true;
            singleton.Columns.RemoveOldColumns = true;
        }

        public static OptionsLayoutBase GetOptionsLayout()
        {
            return singleton;
        }
    }
}
