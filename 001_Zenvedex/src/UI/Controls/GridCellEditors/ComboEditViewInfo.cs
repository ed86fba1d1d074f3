/*
 * Works out the text a combo-editor grid cell shows when it is not being edited. A null value
 * shows as empty. In coded mode the stored code is turned into its text through the repository
 * item's shared ComboEditor and its decode cache. Otherwise the value's own string is shown.
 */
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils;
using Zenvedex.Logging;
using DevExpress.XtraEditors.Controls;

namespace Zenvedex.UI.Controls.GridCellEditors
{
  public class ComboEditViewInfo : TextEditViewInfo
    {
        private ILogger logger;
        public ComboEditViewInfo(RepositoryItem item)
            : base(item)
        {
            logger = LoggerFactory.Instance.CreateLogger();

        }

        protected override ToolTipControlInfo CalcTextToolTipInfo(Point point)
        {
            try
            {
                return base.CalcTextToolTipInfo(point) as ToolTipControlInfo;
            }
            catch (Exception)
            {
                // suppress the ToolTipControlInfo-cast-exception introduced by the devexpress guys?!
                return null;
            }
        }

        public override string DisplayText {
            get {
                if (EditValue == null)
                    return "";

                // The cast expects Item to be a RepositoryItemComboEditor, which is the type
                // registered with this view info. Example in coded mode: an EditValue of 7 is
                // passed as "7" to GetDecodeValue, and whatever text that lookup returns is shown.
                if (((RepositoryItemComboEditor)Item).UseCodedEditValue && ((RepositoryItemComboEditor)Item).Editor != null)
                {
                    // use coded value to decode the real value 
                    return ((RepositoryItemComboEditor)Item).Editor.GetDecodeValue(EditValue.ToString());
                }


                return EditValue.ToString();
            }
        }

        protected override string GetDisplayText() {
            return DisplayText;
        }

        protected override AppearanceDefault CreateDefaultAppearance() {
            return new AppearanceDefault();
        }
    }
}
