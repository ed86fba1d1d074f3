// Stand-in for DevExpress (DevExpress.XtraBars), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Owns bars and items and shows the bars on its host control (Form): the main menu as a
    /// MenuStrip, the status bar as a StatusStrip and other bars as ToolStrips, inside the
    /// BarDockControls of the host (created when the host has none). Item shortcuts are handled
    /// through the key preview of the host's form while the focus is inside the host.
    /// </summary>
    public class BarManager : Component, ISupportInitialize, IDXMenuManager
    {
        private static readonly List<BarManager> keyboardManagers = new List<BarManager>();

        private Control form;
        private Form keyForm;
        private Bar mainMenu;
        private Bar toolBar;
        private Bar statusBar;
        private object images;
        private int initCount;

        public BarManager()
        {
            Bars = new Bars(this);
            Items = new BarItems(this);
            DockControls = new BarDockControls();
        }

        public BarManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public Bars Bars { get; private set; }

        public BarItems Items { get; private set; }

        public BarDockControls DockControls { get; private set; }

        /// <summary>The control (form or user control) that shows the bars.</summary>
        public Control Form
        {
            // Form can only be set in this stub, while the DevExpress property can be read back as
            // well.
            set
            {
                if (form == value)
                {
                    return;
                }
                if (form != null)
                {
                    form.HandleCreated -= Host_Changed;
                    form.VisibleChanged -= Host_Changed;
                    form.ParentChanged -= Host_Changed;
                }
                form = value;
                if (form != null)
                {
                    form.HandleCreated += Host_Changed;
                    form.VisibleChanged += Host_Changed;
                    form.ParentChanged += Host_Changed;
                }
                UpdateBars();
            }
        }

        public Bar MainMenu
        {
            get { return mainMenu; }
            set
            {
                mainMenu = value;
                AddRoleBar(value);
            }
        }

        public Bar ToolBar
        {
            get { return toolBar; }
            set
            {
                toolBar = value;
                AddRoleBar(value);
            }
        }

        public Bar StatusBar
        {
            get { return statusBar; }
            set
            {
                statusBar = value;
                AddRoleBar(value);
            }
        }

        public int MaxItemId { get; set; }

        /// <summary>Item images: an ImageCollection or an ImageList (ImageIndex picks one).</summary>
        public object Images
        {
            // Images can only be set in this stub, unlike DevExpress, where the property can also
            // be read. A set refreshes the views of every item so that new images show at once.
            set
            {
                images = value;
                foreach (BarItem item in Items)
                {
                    item.UpdateViews();
                }
            }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
            {
                initCount--;
            }
            UpdateBars();
        }

        /// <summary>Shows the bars now (normally done at EndInit or when Form is set).</summary>
        public void ForceInitialize()
        {
            initCount = 0;
            UpdateBars();
        }

        private void AddRoleBar(Bar bar)
        {
            if (bar != null && !Bars.Contains(bar))
            {
                Bars.Add(bar);
            }
            else
            {
                UpdateBars();
            }
        }

        internal Image GetImage(int index)
        {
            if (index < 0)
            {
                return null;
            }
            ImageList list = images as ImageList;
            if (list != null)
            {
                return index < list.Images.Count ? list.Images[index] : null;
            }
            ImageCollection collection = images as ImageCollection;
            if (collection != null)
            {
                return collection.Images[index];
            }
            return null;
        }

        /// <summary>Builds or refreshes the strips of all bars on the host.</summary>
        internal void UpdateBars()
        {
            if (initCount > 0 || form == null || form.IsDisposed)
            {
                return;
            }
            foreach (Bar bar in Bars)
            {
                BarViewKind kind = bar == mainMenu ? BarViewKind.Menu : bar == statusBar ? BarViewKind.Status : BarViewKind.Tool;
                bar.Build(kind, DockControlFor(bar));
            }
            HookKeyboard();
        }

        private BarDockControl DockControlFor(Bar bar)
        {
            DockStyle side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
            foreach (BarDockControl control in DockControls)
            {
                if (control.Dock == side && !control.IsDisposed)
                {
                    if (control.Parent == null)
                    {
                        form.Controls.Add(control);
                    }
                    return control;
                }
            }
            BarDockControl created = new BarDockControl();
            created.CausesValidation = false;
            created.Dock = side;
            created.Height = 0;
            DockControls.Add(created);
            form.Controls.Add(created);
            return created;
        }

        private void Host_Changed(object sender, EventArgs e)
        {
            HookKeyboard();
        }

        private void HookKeyboard()
        {
            Form target = form != null && !form.IsDisposed ? form.FindForm() : null;
            if (target == keyForm)
            {
                return;
            }
            UnhookKeyboard();
            if (target != null)
            {
                keyForm = target;
                keyForm.KeyPreview = true;
                keyForm.KeyDown += KeyForm_KeyDown;
                keyboardManagers.Add(this);
            }
        }

        private void UnhookKeyboard()
        {
            if (keyForm != null)
            {
                keyForm.KeyDown -= KeyForm_KeyDown;
                keyForm = null;
            }
            keyboardManagers.Remove(this);
        }

        private BarItem FindShortcutItem(Keys keyData)
        {
            foreach (BarItem item in Items)
            {
                if (item.ItemShortcut != null && item.ItemShortcut.Key == keyData && item.IsAvailable)
                {
                    return item;
                }
            }
            return null;
        }

        private bool HasFocus
        {
            get
            {
                return form != null && !form.IsDisposed && form.Visible
                    && (form.ContainsFocus || form == keyForm || keyForm.ActiveControl == null);
            }
        }

        private void KeyForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled || keyForm == null)
            {
                return;
            }
            BarItem item = FindShortcutItem(e.KeyData);
            if (item == null || !HasFocus)
            {
                return;
            }
            // A manager on a control nested inside this host (with the focus) wins.
            foreach (BarManager other in keyboardManagers.ToArray())
            {
                if (other != this && other.keyForm == keyForm && other.form != null && other.form != form
                    && form.Contains(other.form) && other.HasFocus && other.FindShortcutItem(e.KeyData) != null)
                {
                    return;
                }
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
            item.PerformClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnhookKeyboard();
                Form = null;
                foreach (Bar bar in Bars)
                {
                    bar.DisposeStrip();
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A context menu of item links, shown as a ContextMenuStrip.</summary>
    public class PopupMenu : Component, IBarLinkOwner
    {
        private ContextMenuStrip strip;

        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection(this);
        }

        public string Name { get; set; }

        public BarManager Manager { get; set; }

        public BarItemLinkCollection ItemLinks { get; private set; }

        void IBarLinkOwner.OnLinksChanged()
        {
            // The menu is built each time it is shown.
        }

        /// <summary>Opens the menu at a point given in screen coordinates.</summary>
        public void ShowPopup(Point screenPoint)
        {
            if (strip == null || strip.IsDisposed)
            {
                strip = new ContextMenuStrip();
            }
            else if (strip.Visible)
            {
                strip.Close();
            }
            BarViews.Fill(strip.Items, ItemLinks, BarViewKind.Menu);
            if (strip.Items.Count > 0)
            {
                strip.Show(screenPoint);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && strip != null)
            {
                BarViews.Clear(strip.Items);
                strip.Dispose();
                strip = null;
            }
            base.Dispose(disposing);
        }
    }
}
