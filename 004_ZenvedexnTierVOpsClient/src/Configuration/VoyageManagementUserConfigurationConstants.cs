/*
 * Holds string constants grouped under a region for bunker dialog setting tags, each value being a
 * fully qualified form name.
 */
namespace Zenvedex.nTier.VOps.Client.Configuration
{
    /// <summary>
    /// The class holds only constants and no state, so members are read through the type name, as
    /// in VoyageManagementUserConfigurationConstants.AddEditSupplierForm.
    /// </summary>
    public class VoyageManagementUserConfigurationConstants
    {

        #region Bunker Dialog Setting Tags

        // BunkerDialog Forms
        public const string BunkerSupplierAndLiftingForm = "Zenvedex.nTier.BunkerDialog.Client.BunkerSupplierAndLiftingForm";
        public const string AddEditSupplierForm = "Zenvedex.nTier.BunkerDialog.Client.AddEditSupplierForm";
        public const string AddEditLiftingForm = "Zenvedex.nTier.BunkerDialog.Client.AddEditLiftingForm";
        public const string AddEditviscosityForm = "Zenvedex.nTier.BunkerDialog.Client.AddEditviscosityForm";
        public const string AddEditSpecificationForm = "Zenvedex.nTier.BunkerDialog.Client.AddEditSpecificationForm";

        #endregion
    }
}
