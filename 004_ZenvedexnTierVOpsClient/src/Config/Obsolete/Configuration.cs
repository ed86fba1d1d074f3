using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.Data.Resources;
using TextProviderFactory = Zenvedex.Data.TextProviderFactory;
using TextMessage = Zenvedex.Data.TextMessage;

namespace Zenvedex.nTier.VOps.Client.Config.Obsolete {
  /// <summary>
  /// Static facade over the configuration store. Every lookup goes to ConfigurationData (or the
  /// inherited stored-procedure helpers) on each access, so none of these properties caches its
  /// result.
  /// </summary>
  public class Configuration : ConfigurationDataCache {

    #region Creation

    public Configuration() {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Retrieves a setting, or a permission when perm is 1,
    /// based on the Description and Module
    /// </summary>
    public static object Setting(string description, string module, int org, string user, byte perm, int permId, int permAttribute) {
      // A perm of exactly 1 selects the permission lookup, where permId and permAttribute apply.
      // Any other value reads a plain setting and ignores both of them.
      if (perm == 1) {
        return ConfigurationData.GetSinglePermission(description, module, org, user, permId, permAttribute);
      }
      return ConfigurationData.GetSingleSetting(description, module, org, user);
    }

    /// <summary>
    /// Overload with no user: string.Empty is passed as the user, so only the department scope
    /// applies.
    /// </summary>
    public static object Setting(string description, string module, int org, byte perm, int permId, int permAttribute) {
      if (perm == 1) {
        return ConfigurationData.GetSinglePermission(description, module, org, string.Empty, permId, permAttribute);
      }
      return ConfigurationData.GetSingleSetting(description, module, org, string.Empty);
    }

    /// <summary>
    /// Overload with no department: org is passed as 0 and only the user scope applies.
    /// </summary>
    public static object Setting(string description, string module, string user, byte perm, int permId, int permAttribute) {
      if (perm == 1) {
        return ConfigurationData.GetSinglePermission(description, module, 0, user, permId, permAttribute);
      }
      return ConfigurationData.GetSingleSetting(description, module, 0, user);
    }

    /// <summary>
    /// Overload with neither scope: 0 and string.Empty are passed, so the lookup is by description
    /// and module alone.
    /// </summary>
    public static object Setting(string description, string module, byte perm, int permId, int permAttribute) {
      if (perm == 1) {
        return ConfigurationData.GetSinglePermission(description, module, 0, string.Empty, permId, permAttribute);
      }
      return ConfigurationData.GetSingleSetting(description, module, 0, string.Empty);
    }

    public static void Initialise() {
    }

    public static class Global {

      public static class Functionality {
        /// <summary>
        /// Defines if the extra daily cost breakdown is enabled.
        /// </summary>
        public static bool ExtraDailycostBreakdown {
          get {
            // A switch is on only when the stored text equals "Y", ignoring case. Any other value,
            // "Yes" included, reads as false, and a null result throws on ToString.
            return string.Compare(Configuration.Setting("Extra Daily Cost Breakdown", "Ops", Logon.DepartmentId, Logon.Username
              , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        public static bool IsSuperUser {
          get {
            // This is a permission check (perm 1, id 3006, attribute 5) scoped to the user only,
            // not a department setting.
            return string.Compare(Configuration.Setting("Is SuperUser", "System",Logon.Username
              , 1, 3006, 5).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }


      }

      public static class Availability {
        public static bool FinancePartyEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Have Finance Party", "VMVOY", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        public static bool PayHireOnEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Enable Pay Hire On", "Ops", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        /// <summary>
        /// This controls whether the period duration options can be set
        /// </summary>
        /// <returns>true if capable</returns>
        public static bool PeriodDurationOptionsEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Set Period Duration Options", "Ops", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        /// <summary>
        /// This controls whether the department can be edited.
        /// </summary>
        /// <returns>true if capable</returns>
        public static bool DepartmentEnabled {
          get {
            // Permission check (id 2019, attribute 5) for the user only. The department is not
            // passed.
            return string.Compare(Configuration.Setting(
                "Allow Edit Department", "VMVOY", Logon.Username, 1, 2019, 5).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        public static bool PeriodPLEnabled {
          get {
            // No department or user is passed, so this reads the same value for everyone.
            return string.Compare(Configuration.Setting(
                "Enable PeriodPL", "Workbench", 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        public static bool LiveForAccountsEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Enable Live(Accounts) Flag", "VMIF", 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        public static bool PerformanceClaimEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Enable Performance Claims", "VMVOY", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }
      }

      public static class Defaults {
        /// <summary>
        /// Defines the default local currency.
        /// </summary>
        public static string LocalCurrency {
          get {
            return Configuration.Setting("LocalCurrency", "System", 0, 0, 0).ToString();
          }
        }

        public static string WebPnLCurrency(SqlConnection sql_connIn) {
          // Replaces the shared static connection that every later lookup uses, not only this
          // call. Later Setting calls and BrokerFromDate also go through the connection given
          // here.
          ConfigurationData.SQL_conn = sql_connIn;

          ConfigurationData.connection = ConfigurationData.SQL_conn;

          // Same key and scope as PnLCurrency, read through the connection set just above.
          return Configuration.Setting("PnL Currency", "System", 0, 0, 0).ToString();
        }

        /// <summary>
        /// Defines the PnL currency.
        /// </summary>
        public static string PnLCurrency {
          get {
            return Configuration.Setting("PnL Currency", "System", 0, 0, 0).ToString();
          }
        }

        public static string InvoiceCurrency {
          get {
            return Configuration.Setting("Invoice Currency", "Ops", 0, 0, 0).ToString();
          }
        }

        /// <summary>
        /// Defines the 'default' 'Period Description' for a period on a headfixture.
        /// </summary>
        public static string HirePeriodDescription {
          get {
            return Configuration.Setting(
              "Default Period Description", "VMVOY", 0, 0, 0).ToString();
          }
        }

        /// <summary>
        /// Returns the 'default' 'broker from date' for a period on a headfixture.
        /// </summary>
        public static DateTime BrokerFromDate(int fixtureId) {
          // The date comes back in an output parameter assigned inside the SELECT, so it is read
          // from that parameter rather than from a result row.
          SqlCommand cmd = new SqlCommand("SELECT @defaultdate = dbo.fnGetOPTCEstDelorDelDate(@FixtureID)"
            , ConfigurationData.connection);
          // Output DateTime parameter with no source column and no initial value.
          cmd.Parameters.Add(new SqlParameter("@defaultdate"
            , SqlDbType.DateTime, 20, ParameterDirection.Output, false, 0, 0, string.Empty, DataRowVersion.Current, null));
          cmd.Parameters.AddWithValue("@FixtureID", fixtureId);
          object o = GetResultObjectWithReturnParamter(cmd, "@defaultdate");
          // A null or an empty-text result (for example a database null coming back) gives
          // DateTime.MinValue instead of a cast failure.
          if (o != null && !string.IsNullOrEmpty(o.ToString())) {
            // The cast throws if the function returns anything other than a DateTime.
            return (DateTime)o;
          }
          return DateTime.MinValue;
        }

        public static decimal AddrCommPC(int dept, string deptname) {
          {
            // dept is sent as invariant-culture text, for example 12 becomes "12", not as an int
            // parameter.
            object o = GetStoredProcResultObject("EXEC ssl_VMDefaultAddrCommPC @dept, @deptName"
              , new SqlParameter("dept", dept.ToString(NumberFormatInfo.InvariantInfo))
              , new SqlParameter("deptName", deptname));

            // Any non-decimal result, null included, becomes 0, so a missing default and a real
            // zero look the same.
            if(o is decimal)
              return (decimal)o;
            else
              return new Decimal(0);
          }
        }

        public static string BillableInTimeType() {
          object result = GetStoredProcResultObject("SELECT dbo.fnDefaultBillableIn()");
          // Only a string result is returned. A null or a result of another type gives
          // string.Empty.
          if(result is string)
            return result.ToString();
          return string.Empty;
        }
      }
    }

    public static class Application {

      public static class Availability {

        /// <summary>
        /// Determines whether i can apply GMT delivery date adjustments.
        /// </summary>
        /// <param name="timetype">The timetype.</param>
        /// <param name="vmheadid">The vmheadid.</param>
        /// <returns>
        /// 	<c>true</c> if i can apply GMT delivery date adjustments; otherwise, <c>false</c>.
        /// </returns>
        public static bool VMDeliveryGMTEnabled(string timetype, int vmheadid) {
          // vmheadid is formatted with the current culture, unlike the invariant formatting in
          // AddrCommPC. The third procedure argument is always NULL.
          return GetStoredProcResultBool(
            "EXEC ssl_VMEnableGMTDelAdj @timeType, @vmheadID, NULL",
              new SqlParameter("timeType", timetype),
              new SqlParameter("vmHeadID", vmheadid.ToString(NumberFormatInfo.CurrentInfo)));
        }

        /// <summary>
        /// Determines whether i can apply GMT Redelivery date adjustments.
        /// </summary>
        /// <param name="timetype">The timetype.</param>
        /// <param name="vmheadid">The vmheadid.</param>
        /// <returns>
        /// 	<c>true</c> if i can apply GMT redelivery date adjustments; otherwise, <c>false</c>.
        /// </returns>
        public static bool VMRedeliveryGMTEnabled(string timetype, int vmheadid) {
          return GetStoredProcResultBool("EXEC ssl_VMEnableGMTRedelAdj @timeType, @vmHeadID, NULL",
              new SqlParameter("timeType", timetype),
              new SqlParameter("vmHeadID", vmheadid.ToString(NumberFormatInfo.CurrentInfo)));
        }

        /// <summary>
        /// Determines whether i can edit the HeadFix-for fields.
        /// </summary>
        /// <returns>
        ///  <c>true</c> if i can edit the HeadFix-for fields; otherwise,<c>false</c>.
        /// </returns>
        public static bool OurReferenceEnabled() {
          // Takes no user or department. The procedure is always called with the literal argument
          // 0.
          return GetStoredProcResultBool("EXEC ssl_VMCanEditHeadFixRefOnModify 0");
        }

        /// <summary>
        /// Determines whether the Account Reference button can be displayed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if enabled; otherwise, <c>false</c>.
        /// </returns>
        public static bool AccountReferenceEnabled {
          get {
            // The trailing literal 0 is passed to the procedure unchanged on every call.
            return GetStoredProcResultBool("EXEC ssl_VMCanEditAccountRef @usr, @deptID,0",
              new SqlParameter("usr", Logon.Username),
              new SqlParameter("deptID", Logon.DepartmentId));
          }
        }
      }

      public static class Functionality {

        /// <summary>
        /// Determines whether i can edit the start voyage number.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if i can edit the start voyage number; otherwise, <c>false</c>.
        /// </returns>
        public static bool VMCanEditStartVoyageNo {
          get {
            return string.Compare(Configuration.Setting(
                "Allow Edit Start Voyage Number", "VM",
                Logon.DepartmentId, Logon.Username, 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        /// <summary>
        /// Determines whether the Headfix misc expenses section is enabled.
        /// </summary>
        public static bool VMMiscExpensesEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Enable Headfix Misc", "Ops", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        /// <summary>
        /// Determines whether multiple commission rates are enabled on the Headfix.
        /// </summary>
        public static bool HeadFixtureMultipleCommissionRatesEnabled {
          get {
            return string.Compare(Configuration.Setting(
                "Multiple Commission Rates", "Ops", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }

        /// <summary>
        /// Defines if the 'Companies in Codir' setting is enabled.
        /// </summary>
        public static bool CGSCompaniesInCodir {
          get {
            return string.Compare(Configuration.Setting(
                "Companies in Codir", "CGS", Logon.DepartmentId, Logon.Username
                ,0,0,0).ToString(), "Y", true, CultureInfo.InvariantCulture) == 0;
          }
        }
      }

      /// <summary>
      /// Default values
      /// </summary>
      public static class Defaults {

        /// <summary>
        /// The default 'invoice period' for a 'time charter' type invoice
        /// </summary>
        public static int VMInvoicePeriodDefault {
          get {
            int invoicePeriod;
            // Anything that int.TryParse rejects (empty, decimal text, out of Int32 range) throws
            // ArgumentException instead of returning a default.
            if (int.TryParse(Configuration.Setting(
                "TC InvoicePeriod Default", "VM", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString(), out invoicePeriod)) {
              return invoicePeriod;
            }
            throw new ArgumentException("'TC InvoicePeriod Default' " + TextProviderFactory.Provider.GetMessage(TextMessage.ConfigurationTypeError)
              , "setting");
          }
        }

        /// <summary>
        /// The default 'invoice period unit' for a 'time charter' type invoice
        /// </summary>
        public static string VMInvoicePeriodUnitDefault {
          get {
            return Configuration.Setting(
              "TC InvoicePeriodUnit Default", "VM", Logon.DepartmentId, Logon.Username
              , 0, 0, 0).ToString();
          }
        }

        /// <summary>
        /// The default 'invoice period' for a 'time charter' type invoice
        /// </summary>
        public static int VMVOYInvoicePeriodDefault {
          get {
            int invoicePeriod;
            // Same key as VMInvoicePeriodDefault but under module "VMVOY", so the two can hold
            // different values.
            if (int.TryParse(Configuration.Setting(
                "TC InvoicePeriod Default", "VMVOY", Logon.DepartmentId, Logon.Username
                , 0, 0, 0).ToString(), out invoicePeriod)) {
              return invoicePeriod;
            }
            throw new ArgumentException("'TC InvoicePeriod Default' " + TextProviderFactory.Provider.GetMessage(TextMessage.ConfigurationTypeError)
              , "setting");
          }
        }

        /// <summary>
        /// The default 'invoice period unit' for a 'time charter' type invoice
        /// </summary>
        public static string VMVOYInvoicePeriodUnitDefault {
          get {
            return Configuration.Setting(
              "TC InvoicePeriodUnit Default", "VMVOY", Logon.DepartmentId, Logon.Username
              , 0, 0, 0).ToString();
          }
        }

      }
    }

    public static class ClientSpecific {
      public static class Functionality {
        public static bool CAKLookup {
          get {
            // Read with no department or user scope.
            return string.Compare(
              Configuration.Setting("Allow CAK Lookup", "VoyEst", 0, 0, 0).ToString()
              , "Y", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
          }
        }
      }
    }

    #endregion  

  }
}
