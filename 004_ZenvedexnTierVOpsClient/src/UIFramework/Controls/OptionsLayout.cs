/*
 * Shares one DevExpress grid layout options object, built once in the static constructor.
 * Restoring a saved layout with it keeps grid columns that are absent from the layout and drops
 * saved columns the grid no longer has.
 */
using DevExpress.Utils;


namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    static internal class OptionsLayout
    {
        static DevExpress.Utils.OptionsLayoutGrid singleton;
        static OptionsLayout()
        {
            singleton = new DevExpress.Utils.OptionsLayoutGrid();
            singleton.Columns.AddNewColumns = true;
            singleton.Columns.RemoveOldColumns= true;
        }

        static public DevExpress.Utils.OptionsLayoutBase GetOptionsLayout()
        {
            return singleton;
        }
    }
}
