using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using Zenvedex.nTier.Framework.Client.UI.Common;

namespace Zenvedex.nTier.Framework.Client.UI.Controls
{
    /// <summary>
    /// The bar manager of a framework screen: its main menu, tool bar and status bar can each be switched
    /// on and off, and items are appended to them in the order given.
    /// </summary>
    public class BarManager : DevExpress.XtraBars.BarManager
    {
        private BarButtonItem statusBarItem;

        public BarManager(IContainer container)
            : base(container)
        {
        }

        public bool EnableMenuBar
        {
            set { SetVisible(MainMenu, value); }
        }

        public bool EnableToolBar
        {
            set { SetVisible(ToolBar, value); }
        }

        public bool EnableStatusBar
        {
            set { SetVisible(StatusBar, value); }
        }

        /// <summary>
        /// The text shown in the status bar.
        /// </summary>
        public string StatusBarText
        {
            set
            {
                if (StatusBar == null)
                {
                    return;
                }
                if (statusBarItem == null)
                {
                    statusBarItem = new BarButtonItem(this, string.Empty);
                    StatusBar.AddItems(new BarItem[] { statusBarItem });
                }
                statusBarItem.Caption = value;
            }
        }

        /// <summary>
        /// The images of the bar items, by index; null leaves the items without images.
        /// </summary>
        public ImageCollection BarImageCollection
        {
            set { Images = value; }
        }

        public void AddMenuBarItems(List<BarItem> barItems, DisplayMenuType displayMenuType)
        {
            MainMenu.AddItems(barItems.ToArray());
        }

        public void AddToolBarItems(List<BarItem> barItems, DisplayMenuType displayMenuType)
        {
            ToolBar.AddItems(barItems.ToArray());
        }

        /// <summary>
        /// The first main menu or tool bar item with this caption, or null.
        /// </summary>
        public BarItem GetBarItemByCaption(string caption)
        {
            foreach (Bar bar in new[] { MainMenu, ToolBar })
            {
                if (bar == null)
                {
                    continue;
                }
                foreach (BarItemLink link in bar.ItemLinks)
                {
                    if (link.Item.Caption == caption)
                    {
                        return link.Item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Appends the items under a sub-menu item of the bars.
        /// </summary>
        public void AddMenuSubBarItems(BarItem parentItem, List<BarItem> barItems)
        {
            BarSubItem subItem = parentItem as BarSubItem;
            if (subItem != null)
            {
                subItem.AddItems(barItems.ToArray());
            }
        }

        private static void SetVisible(Bar bar, bool visible)
        {
            if (bar != null)
            {
                bar.Visible = visible;
            }
        }
    }
}
