/*
 * Holds the fully qualified type names of alert forms and of grid and search controls as
 * compile-time constants. Because they are const, each value is copied into every calling assembly
 * at build time, so changing one needs those callers rebuilt.
 */
namespace Zenvedex.nTier.VOps.Client.Configuration
{
    public class AlertUserConfigurationConstants
    {
        #region Consts

        public const string AlertsMainForm = "Zenvedex.nTier.Alert.Client.Controls.AlertsList";
        public const string AlertsWizardForm = "Zenvedex.nTier.Alert.Client.Controls.AlertWizardControlContainer";
        public const string GenerateTaskForm = "Zenvedex.nTier.Alert.Client.Controls.GenerateTaskControlContainer";
        public const string RecipientSearchForm = "Zenvedex.nTier.Alert.Client.Controls.RecipientsSearchControl";

        public const string AlertsGridControl = "Zenvedex.nTier.Alert.Client.Controls.AlertListGridControl";
        public const string TaskSummaryGridControl = "Zenvedex.nTier.Alert.Client.Controls.TaskSummaryGridControl";
        public const string RecipientGridControl = "Zenvedex.nTier.Alert.Client.Controls.RecipientsGridControl";
        /// <summary>
        /// Unlike the other names here, this one points into the UIFramework controls namespace,
        /// not the Alert one.
        /// </summary>
        public const string RecipientSearchGridControl = "Zenvedex.nTier.VOps.Client.UIFramework.Controls.SearchControl";

        #endregion
    }
}
