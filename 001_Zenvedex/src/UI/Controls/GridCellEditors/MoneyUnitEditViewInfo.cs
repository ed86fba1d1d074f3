/*
 * View info that RepositoryItemMoneyUnitEditor registers for the money-with-unit cell editor: cell
 * text is the edit value's ToString, or empty for null. A tooltip calculation that throws or
 * returns another type gives null.
 */
using System;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

using System.Drawing;

using Zenvedex.Logging;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    public class MoneyUnitEditViewInfo : TextEditViewInfo
    {
        private ILogger logger;

        public MoneyUnitEditViewInfo(RepositoryItem item) :base(item) {

            logger = LoggerFactory.Instance.CreateLogger();
        }

        /// <summary>
        /// Exceptions from the base call are caught and give null.
        /// </summary>
        protected override ToolTipControlInfo CalcTextToolTipInfo(Point point)
        {
            try
            {
                object info = base.CalcTextToolTipInfo(point);
                return info as ToolTipControlInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

       
        public override string DisplayText
        {
            get
            {
                if (this.EditValue == null)
                {
                    return "";
                }
                return this.EditValue.ToString();

            }
        }


        /// <summary>
        /// Hands back the base DisplayText, not the override above.
        /// </summary>
        protected override string GetDisplayText()
        {       
            return base.DisplayText;
        }

        /// <summary>
        /// Supplies an empty default appearance with no preset settings.
        /// </summary>
        protected override AppearanceDefault CreateDefaultAppearance()
        {
            AppearanceDefault appearanceDefault = new AppearanceDefault();

            return appearanceDefault;
        }
    }
}
