/*
 * Tab control that registers a custom paint style and selects it by name when constructed, and
 * exposes a ReducedHeaderSize designer property.
 */
using System.ComponentModel;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Registrator;
using System.Security.Permissions;

namespace Zenvedex.UI.Controls
{
    public class ZenvedexTabControl : XtraTabControl
    {
        public ZenvedexTabControl()
        {
			DevExpress.XtraTab.Registrator.PaintStyleCollection.DefaultPaintStyles.Add(new ZenvedexCustomViewInfoRegistrator());
            PaintStyleName = "ZenvedexCustom";
        }

        /// <summary>
        /// Listed under Behavior in the designer, where false is the default value.
        /// </summary>
        [
            DefaultValue(false),
            Category("Behavior")            
        ]
        public virtual bool ReducedHeaderSize { get; set; }
    }
}
