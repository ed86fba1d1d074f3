/*
 * Groups numeric codes used by the client: permission attribute letters, permission IDs, a
 * user-setting ID and configuration modules. Most members carry a Description attribute with their
 * display text.
 */
using System.ComponentModel;

namespace Zenvedex.nTier.VOps.Client.Data
{
    public static class Constants
    {

        public static class Permission
        {
            /// <summary>
            /// Numbering starts at 1, so V=1, I=2, M=3, D=4 and E=5, and a default value of 0
            /// matches no member.
            /// </summary>
            public enum PermissionAttributes
            {
                [Description("View")]
                V = 1,
                [Description("Insert")]
                I,
                [Description("Modify")]
                M,
                [Description("Delete")]
                D,
                [Description("Exec")]
                E
            }

            /// <summary>
            /// IDs are explicit and not sequential, so their order in the source has no meaning.
            /// </summary>
            public enum Permissions
            {
                [Description("Is SuperUser")]
                IsSuperUser = 3006,

                [Description("Allow Add Cargo Fixture")]
                AllowCargoFixtureAdd = 2029,
                [Description("Allow Delete Cargo Fixture")]
                AllowCargoFixtureDelete = 2018,
                [Description("Allow Edit Cargo Fixture")]
                AllowCargoFixtureEdit = 2030,
            };
        }


        public static class UsrSetting
        {
            public enum Settings
            {
                [Description("Alerts Display Refresh")]
                AlertsDisplayRefresh = 18104
            }
        }

        public enum ConfigModule
        {
            VMVoy = 0,
            Ops = 1,
            System = 2,
            OPSDIARY = 3
        };
    }
}
