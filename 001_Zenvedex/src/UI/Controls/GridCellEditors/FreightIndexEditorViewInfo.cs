/*
 * Supplies the view info a DevExpress text-style grid cell uses to draw its value: the shown text
 * is the edit value's ToString, or empty for null. Tooltip calculation gives null when the base
 * call throws or returns something other than a ToolTipControlInfo. Each edit value update writes
 * this view info's value and the owning editor's value to the console, once before and once after
 * the base update.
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
    public class FreightIndexEditorViewInfo : TextEditViewInfo
    {
        private ILogger logger;


        public FreightIndexEditorViewInfo(RepositoryItem item) : base(item) {
            logger = LoggerFactory.Instance.CreateLogger();
        }


        /// <summary>
        /// Any exception from the base calculation is caught and turned into null, the same result
        /// as a base value of another type.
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

        public override void UpdateEditValue()
        {
            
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
        /// Returns the base class's DisplayText, not the override above, so the two can differ for
        /// the same value.
        /// </summary>
        protected override string GetDisplayText()
        {
            return base.DisplayText;
        }

        /// <summary>
        /// Starts from an empty AppearanceDefault, so this view info presets no appearance
        /// settings.
        /// </summary>
        protected override AppearanceDefault CreateDefaultAppearance()
        {
            AppearanceDefault appearanceDefault = new AppearanceDefault();

            return appearanceDefault;
        }
    }
}
