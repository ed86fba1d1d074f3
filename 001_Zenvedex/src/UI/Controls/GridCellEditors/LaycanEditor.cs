/*
 * Laycan text editor made usable as a DevExpress grid cell editor; first use of the type registers
 * its repository item.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.ViewInfo;

namespace Zenvedex.UI.Controls.GridCellEditors
{
    public class LaycanEditor : Laycan
    {
        static LaycanEditor()
        {
            RepositoryItemLaycanEditor.Register();
        }

        public LaycanEditor() : base()
        {

        }
    }
}
