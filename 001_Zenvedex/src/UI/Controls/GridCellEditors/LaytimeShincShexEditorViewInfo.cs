/*
 * View info that RepositoryItemLaytimeShincShexEditor registers: cell text is the edit value's
 * ToString, or empty for null. A tooltip calculation that throws or returns a
 * non-ToolTipControlInfo gives null.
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
    public class LaytimeShincShexEditorViewInfo : TextEditViewInfo
    {
        private ILogger logger;

        public LaytimeShincShexEditorViewInfo(RepositoryItem item) : base(item) {
            logger = LoggerFactory.Instance.CreateLogger();
        }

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

        public override void UpdateEditValue()
        {
            base.UpdateEditValue();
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
        /// Returns the base DisplayText rather than the override above, so for a given value the
        /// two properties need not match.
        /// </summary>
        protected override string GetDisplayText()
        {
            return base.DisplayText;
        }

        /// <summary>
        /// No appearance settings are preset; the returned default is empty.
        /// </summary>
        protected override AppearanceDefault CreateDefaultAppearance()
        {
            AppearanceDefault appearanceDefault = new AppearanceDefault();

            return appearanceDefault;
        }
    }
}
