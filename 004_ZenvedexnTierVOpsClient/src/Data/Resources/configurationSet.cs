/*
 * Builds a DataSet named "configurationSet" holding two tables, userConfigSetting and userConfig,
 * joined by a relation on their shared int column userConfigSetting_Id. Each table class adds its
 * columns in its constructor and exposes them through properties that look them up by name. Each
 * table also overrides GetRowType and NewRowFromBuilder, so rows it creates or loads come back as
 * the typed row classes. The EventArgs classes at the end carry no data.
 */
using System;
using System.Data;

namespace Zenvedex.nTier.VOps.Client.Data.Resources {
    /// <summary>
    /// The rest of the typed configuration set of configurationSet.Designer.cs: its tables (the
    /// columns of userConfig that the row reads), the relation userConfigSetting_userConfig and the
    /// row change event classes that its delegates name.
    /// </summary>
    public partial class configurationSet {
        public configurationSet() {
            this.DataSetName = "configurationSet";
            userConfigSettingDataTable settings = new userConfigSettingDataTable();
            userConfigDataTable userConfig = new userConfigDataTable();
            // Both tables must be in this DataSet before the relation is added, because
            // Relations.Add refuses columns whose tables belong to no DataSet or another one.
            this.Tables.Add(settings);
            this.Tables.Add(userConfig);
            // With the default constraints this makes userConfigSetting_Id unique in
            // userConfigSetting. A userConfig row with id 5 then throws unless a setting row with
            // id 5 exists; a null id is allowed.
            this.Relations.Add("userConfigSetting_userConfig", settings.userConfigSetting_IdColumn, userConfig.userConfigSetting_IdColumn);
        }

        public class userConfigSettingDataTable : DataTable {
            public userConfigSettingDataTable() : base("userConfigSetting") {
                this.Columns.Add("userConfigSetting_Id", typeof(int));
            }

            public DataColumn userConfigSetting_IdColumn {
                // The lookup runs by name on each call and gives null once the column is removed
                // or renamed.
                get { return this.Columns["userConfigSetting_Id"]; }
            }

            protected override Type GetRowType() {
                return typeof(userConfigSettingRow);
            }

            /// <summary>
            /// NewRow and loading call this, so every row of the table is a userConfigSettingRow;
            /// without it, casts to the typed row would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new userConfigSettingRow(builder);
            }
        }

        public class userConfigDataTable : DataTable {
            public userConfigDataTable() : base("userConfig") {
                this.Columns.Add("user", typeof(string));
                this.Columns.Add("setting", typeof(string));
                // The relation needs this column to have the same name and type (int) as the
                // parent column. A different type makes the constructor's Relations.Add throw.
                this.Columns.Add("userConfigSetting_Id", typeof(int));
            }

            public DataColumn userColumn {
                get { return this.Columns["user"]; }
            }

            public DataColumn settingColumn {
                get { return this.Columns["setting"]; }
            }

            public DataColumn userConfigSetting_IdColumn {
                get { return this.Columns["userConfigSetting_Id"]; }
            }

            protected override Type GetRowType() {
                return typeof(userConfigRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new userConfigRow(builder);
            }
        }

        public partial class userConfigRow {
            private readonly userConfigDataTable tableuserConfig;

            internal userConfigRow(DataRowBuilder builder) : base(builder) {
                // The cast holds for builders handed out by userConfigDataTable.NewRowFromBuilder;
                // a builder from another table would throw InvalidCastException.
                this.tableuserConfig = (userConfigDataTable)this.Table;
            }
        }

        public class userConfigSettingRow : DataRow {
            internal userConfigSettingRow(DataRowBuilder builder) : base(builder) {
            }
        }

        /// <summary>
        /// These nine classes are empty, so handlers learn nothing from the arguments.
        /// </summary>
        public class clientConfigRowChangeEvent : EventArgs { }
        public class clientConfigurationRowChangeEvent : EventArgs { }
        public class configurationRowChangeEvent : EventArgs { }
        public class orgConfigRowChangeEvent : EventArgs { }
        public class orgConfigSettingRowChangeEvent : EventArgs { }
        public class orgConfigurationRowChangeEvent : EventArgs { }
        public class userConfigRowChangeEvent : EventArgs { }
        public class userConfigSettingRowChangeEvent : EventArgs { }
        public class userConfigurationRowChangeEvent : EventArgs { }
    }
}
