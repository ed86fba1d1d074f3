/*
 * View info that RepositoryItemMoneyEditor registers for the money cell editor. Cell text is the
 * edit value's ToString, or empty for null. Tooltip calculation gives null whenever the base call
 * throws or returns another type. Each edit value update prints this view info's value and the
 * owning editor's value to the console, once before and once after the base update, with fixed
 * wording for null.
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
    public class MoneyEditViewInfo : TextEditViewInfo
    {
        private ILogger logger;

        public MoneyEditViewInfo(RepositoryItem item) : base(item) {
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
            
            // Both OwnerEdit and its value are checked, so the message can still be built when
            // either is null; ToString is only called on non-null values.
            Console.WriteLine("UpdateEditValue BEFORE: " + (this.EditValue == null? "empty " : this.EditValue.ToString()) + 
                ((OwnerEdit != null && OwnerEdit.EditValue != null)? " - OwnerEditValue: " + OwnerEdit.EditValue.ToString() : " - Owner or value is null") );

            base.UpdateEditValue();

            Console.WriteLine("UpdateEditValue AFTER: " + (this.EditValue == null ? "empty " : this.EditValue.ToString()) + 
                ((OwnerEdit != null && OwnerEdit.EditValue != null) ? " - OwnerEditValue: " + OwnerEdit.EditValue.ToString() : " - Owner or value is null"));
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
        /// Returns the base DisplayText, not the override above.
        /// </summary>
        protected override string GetDisplayText()
        {
            return base.DisplayText;
        }

        protected override AppearanceDefault CreateDefaultAppearance()
        {
            AppearanceDefault appearanceDefault = new AppearanceDefault();

            return appearanceDefault;
        }
    }
}
