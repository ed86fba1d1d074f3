using System;
using DevExpress.XtraVerticalGrid.Events;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.VOps.Client.UIFramework.Common;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    /// <summary>
    /// This user control is the search-grid control within a form.  It is used as the real time lookup through
    /// all the records, row by row.  This allows the user to cycle through each record of results much like
    /// a quick search, but in a more efficient fashion.
    /// </summary>
    public class SearchGridControl : Zenvedex.nTier.Framework.Client.Controls.SearchGridControl
    {
        #region Constructor

        public SearchGridControl()
        {
            // Both constructors register the same draw handlers, so each instance subscribes
            // exactly once.
            ConfigureSearchGridControl();
        }

        /// <summary>
        /// Instantiate all the classes within the search grid control.  Also, retrieve/return the message controller for use.
        /// </summary>
        /// <param name="controller"></param>
        public SearchGridControl(MessageController controller)
            : base(controller)
        {
            ConfigureSearchGridControl();
        }

        #region eventHandlers

        private void ConfigureSearchGridControl()
        {
            VerticalGridControl.CustomDrawRowHeaderCell += verticalGridControl_CustomDrawRowHeaderCell;
            VerticalGridControl.CustomDrawRowValueCell += verticalGridControl_CustomDrawRowValueCell;
        }

        /// <summary>
        /// Field names are compared without regard to case, so the list and the row field names may
        /// differ in casing.
        /// </summary>
        protected void verticalGridControl_CustomDrawRowHeaderCell(object sender, CustomDrawRowHeaderCellEventArgs e)
        {
            string fieldName = e.Row.Properties.FieldName;

            // A null or empty list, or a row with no field name, is drawn unchanged.
            if (MandatoryFields != null)
            {
                if (MandatoryFields.Count > 0 && !string.IsNullOrEmpty(fieldName))
                {
                        foreach (string field in MandatoryFields)
                        {
                            if (field.ToLower().Equals(fieldName.ToLower()))
                            {
                                //If color is set to Empty, don't highlight the mandatory fields
                                if (GlobalSettings.MandatoryFieldColor != System.Drawing.Color.Empty)
                                {
                                    e.Appearance.ForeColor = GlobalSettings.MandatoryFieldColor;
                                }                                
                            }
                        }
                    }
                }           
        }

        #endregion

        private void verticalGridControl_CustomDrawRowValueCell(object sender, CustomDrawRowValueCellEventArgs e)
        {
            // Only DateTime values are reformatted; if no format is set, the grid's own text is
            // kept.
            if (e.CellValue is DateTime && !string.IsNullOrEmpty(GlobalSettings.DateTimeFormat))
            {
                DateTime d = (DateTime)e.CellValue;
                e.CellText = d.ToString(GlobalSettings.DateTimeFormat);
            }
        }

        #endregion
    }
}
