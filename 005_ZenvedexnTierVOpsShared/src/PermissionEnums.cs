/*
 * Numeric permission identifiers grouped by feature, each with a DescriptionAttribute giving the
 * text that explains the permission. Most values fall in the 200xx range.
 * VesselOperationApplications uses small numbers instead, so the groups cannot be told apart by
 * value alone.
 */
using System.ComponentModel;
using Zenvedex.nTier.Framework.Shared;
namespace Zenvedex.nTier.VOps.Shared
{
    public static class PermissionEnums
    {
        /// <summary>
        /// Security manager permissions. GroupManagement (20066) is not adjacent to the other three
        /// (20029–20031).
        /// </summary>
        public enum SecurityManagerPermissions
        {
            [Description("Role Management")]
            RoleManagement = 20029,

            [Description("User Management")]
            UserManagement = 20030,

            [Description("User Permissions")]
            UserPermissions = 20031,

            [Description("Group Management")]
            GroupManagement = 20066
        }

        /// <summary>
        /// SchedulingManager.VRS and VRSImport.VRS below both equal 20041. One identifier therefore
        /// has two descriptions, and which one a caller gets depends on the enum type it uses.
        /// </summary>
        public enum SchedulingManager
        {
            [Description("Allows users to launch the Scheduling Manager")]
            VRS = 20041
        }

        public enum VRSImport
        {
            [Description("Allows users to launch the Vessel Reporting application")]
            VRS = 20041
        }

        public enum VMBunkerDialog
        {
            [Description("Allows users to maintain bunker viscosities")]
            BunkerViscosity = 20063,

            [Description("Allows users to maintain bunker specifications")]
            BunkerSpecification = 20064
        }

        public enum TasksAndAlertsAdministrator
        {
            /// <summary>
            /// The description runs two sentences together with no space after the full stop. It is
            /// stored exactly as written.
            /// </summary>
            [Description("Allows users to launch the Task and Alert Manager in Administrator mode.Users with this permission will be able to create, modify and delete alerts for all users.")]
            TasksAndAlerts = 20065
        }

        /// <summary>
        /// Applications within vessel operations, numbered 1, 10, 20, 45 and 100. The gaps mean
        /// these values cannot be used as array indexes or counts.
        /// </summary>
        public enum VesselOperationApplications
        {
            [Description("Vessels")]
            Vessels = 1,

            [Description("Head Fixtures")]
            HeadFixtures = 10,

            [Description("Voyage Management")]
            VoyageManagement = 20,

            [Description("Contracts")]
            Contracts = 45,

            [Description("Company Directory")]
            CompanyDirectory = 100
        }

        public enum ZenvedexFiling
        {
            [Description("Allow File Management")]
            AllowFileManagement = 20071
        }

        public enum BunkerPriceImport
        {
            [Description("LQM Bunker Price Import")]
            LQM = 20055
        }

        public enum VesselImport
        {
            [Description("BRL Vessel Import")]
            BRL = 20060
        }

        public enum WeatherRouteSizeClassMapping
        {
            [Description("AWT Size Class Mapping")]
            WeatherRouteSizeClassMapping = 20062
        }

        /// <summary>
        /// The enum name is spelled "Vessle" here. Code must use it as spelled.
        /// </summary>
        public enum VesslePositionImport
        {
            [Description("CPHSE Vessel Position Import")]
            CPHSE = 20054
        }

        public enum LogoManager
        {
            [Description("Logo Manager")]
            LogoManager = 20061
        }
    }
}
