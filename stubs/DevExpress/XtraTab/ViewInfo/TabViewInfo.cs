// Stand-in for DevExpress (DevExpress.XtraTab.ViewInfo), written from this project's callers; not DevExpress code.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>Layout information of a tab control; created by the paint style's registrator.</summary>
    public class BaseTabControlViewInfo
    {
        public BaseTabControlViewInfo(IXtraTab tabControl)
        {
            TabControl = tabControl;
        }

        public IXtraTab TabControl { get; private set; }
    }

    /// <summary>Skin-style tab control view info.</summary>
    public class SkinTabControlViewInfo : BaseTabControlViewInfo
    {
        public SkinTabControlViewInfo(IXtraTab tabControl)
            : base(tabControl)
        {
        }
    }

    /// <summary>
    /// Layout of the header strip. The tab control asks it for the area the header rows may use:
    /// CalcRows receives the whole strip and the base implementation takes it as the rows area, so
    /// an override that passes a narrower rectangle makes the tabs wrap earlier.
    /// </summary>
    public class BaseTabHeaderViewInfo
    {
        private readonly BaseTabControlViewInfo viewInfo;

        public BaseTabHeaderViewInfo(BaseTabControlViewInfo viewInfo)
        {
            this.viewInfo = viewInfo;
        }

        public IXtraTab TabControl
        {
            get { return viewInfo == null ? null : viewInfo.TabControl; }
        }

        internal Rectangle RowsBounds { get; private set; }

        internal Rectangle CalcRowsBounds(Rectangle rect, Size buttonsSize)
        {
            RowsBounds = rect;
            CalcRows(rect, buttonsSize);
            return RowsBounds;
        }

        protected virtual void CalcRows(Rectangle rect, Size buttonsSize)
        {
            RowsBounds = rect;
        }
    }

    /// <summary>Skin-style header view info.</summary>
    public class SkinTabHeaderViewInfo : BaseTabHeaderViewInfo
    {
        public SkinTabHeaderViewInfo(BaseTabControlViewInfo viewInfo)
            : base(viewInfo)
        {
        }
    }
}
