/*
 * A DevExpress label whose IsMandatoryField setter also recolours the text: blue when set to true,
 * black when set to false. This overwrites any ForeColor assigned earlier.
 */
using DevExpress.XtraEditors;
using System.Drawing;

namespace Zenvedex.nTier.VOps.Client.UI.Controls
{
    public class LabelControl : DevExpress.XtraEditors.LabelControl
    {
        private bool isMandatoryField = false;
        public bool IsMandatoryField 
        { 
        get { 
            return this.isMandatoryField ; 
        }
        set {
            if (value == true)
            {
                this.ForeColor = System.Drawing.Color.Blue;
            }
            else
            {
                this.ForeColor = System.Drawing.Color.Black;
            }
            isMandatoryField = value; 
        } }
    }
}
