// Stand-in for DevExpress (DevExpress.XtraTab.Registrator), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Registrator
{
    /// <summary>A named paint style: creates the view infos a tab control lays its headers out with.</summary>
    public class BaseViewInfoRegistrator
    {
        public virtual string ViewName
        {
            get { return "Base"; }
        }

        public virtual BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl)
        {
            return new BaseTabControlViewInfo(tabControl);
        }

        public virtual BaseTabHeaderViewInfo CreateHeaderViewInfo(BaseTabControlViewInfo viewInfo)
        {
            return new BaseTabHeaderViewInfo(viewInfo);
        }
    }

    /// <summary>The "Skin" paint style (the default one).</summary>
    public class SkinViewInfoRegistrator : BaseViewInfoRegistrator
    {
        public override string ViewName
        {
            get { return "Skin"; }
        }

        public override BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl)
        {
            return new SkinTabControlViewInfo(tabControl);
        }

        public override BaseTabHeaderViewInfo CreateHeaderViewInfo(BaseTabControlViewInfo viewInfo)
        {
            return new SkinTabHeaderViewInfo(viewInfo);
        }
    }

    /// <summary>
    /// Paint styles by name. Adding a registrator whose ViewName is already present replaces the
    /// earlier one, so repeated registration is harmless.
    /// </summary>
    public class PaintStyleCollection
    {
        private static readonly PaintStyleCollection defaultPaintStyles = CreateDefault();
        private readonly List<BaseViewInfoRegistrator> items = new List<BaseViewInfoRegistrator>();

        public static PaintStyleCollection DefaultPaintStyles
        {
            get { return defaultPaintStyles; }
        }

        public void Add(BaseViewInfoRegistrator registrator)
        {
            if (registrator == null)
            {
                return;
            }
            lock (items)
            {
                string name = registrator.ViewName;
                int index = items.FindIndex(r => string.Equals(r.ViewName, name, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    items[index] = registrator;
                }
                else
                {
                    items.Add(registrator);
                }
            }
        }

        /// <summary>The registrator of the given name, or null.</summary>
        internal BaseViewInfoRegistrator Find(string viewName)
        {
            lock (items)
            {
                return items.Find(r => string.Equals(r.ViewName, viewName, StringComparison.OrdinalIgnoreCase));
            }
        }

        private static PaintStyleCollection CreateDefault()
        {
            PaintStyleCollection styles = new PaintStyleCollection();
            styles.Add(new SkinViewInfoRegistrator());
            return styles;
        }
    }
}
