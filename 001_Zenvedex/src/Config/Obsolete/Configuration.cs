/*
 * Reads application settings and permission flags through static properties grouped in nested
 * classes, and most of them call one of four Setting overloads. The overloads differ only in
 * whether they take a department (org) and a user; a missing one is passed on as 0 or
 * string.Empty. A perm of 1 sends the request to GetSinglePermission, and any other perm value
 * sends it to GetSingleSetting. Flag properties are true only when the returned text equals "Y",
 * and default properties return the text or parse it. Some members instead run SQL through helpers
 * inherited from ConfigurationDataCache, and WebPnLCurrency first replaces the connection on
 * ConfigurationData.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.Globalization;


using Zenvedex.Database.Logon;
using Zenvedex.Data;


namespace Zenvedex.Config.Obsolete 
{
	/// <summary>
	/// Static config details. 
	/// Access details through a given Parent-Module-ID or default
	/// as 0
	/// </summary>
	public class Configuration : ConfigurationDataCache
	{
		#region Constructor

		public Configuration ()
		{

		}

		#endregion

		#region Short - hand access

		/// <summary>
		/// Form that takes both department and user. With perm 1, permId and permAttribute go to
		/// GetSinglePermission; with any other value, including 0, GetSingleSetting is called and
		/// those two arguments are dropped.
		/// </summary>
		public static object Setting (string description, string module, 
									int org, string user, byte perm, 
									int permId, int permAttribute)
		{
            // Type = 1
			if (perm == 1)
				return GetSinglePermission (description, module,  
								org, user, permId, permAttribute); 
			else // Type=0
                return GetSingleSetting(description, module,
								org, user);
		}

		/// <summary>
		/// Department-only form: the user is passed on as string.Empty, and the perm routing is the
		/// same as in the full form.
		/// </summary>
		public static object Setting(string description, string module,
									int org, byte perm,
									int permId, int permAttribute)
		{
			// Type = 1
			if (perm == 1)
				return GetSinglePermission(description, module,
								org, string.Empty, permId, permAttribute);
			else // Type=0
                return GetSingleSetting (description, module, 
                                org, string.Empty);
		}

        /// <summary>
        /// User-only form: the department is passed on as 0.
        /// </summary>
        public static object Setting(string description, string module,
                            string user, byte perm,
                            int permId, int permAttribute)
        {
            // Type = 1
            if (perm == 1)
                return GetSinglePermission(description, module,
                                0, user, permId, permAttribute);
            else // Type=0
                return GetSingleSetting(description, module,
                                0, user);
        }


		/// <summary>
		/// Form with neither department nor user: it passes department 0 and string.Empty.
		/// </summary>
		public static object Setting(string description, string module, 
									byte perm, 
									int permId, int permAttribute)
		{
			// Type = 1
			if (perm == 1)
				return GetSinglePermission(description, module, 
								0, string.Empty, permId, permAttribute);
			else // Type=0
                return GetSingleSetting (description, module,
								0, string.Empty);
		}
		
		#endregion


		public static void Initialise ()
		{
		}

		#region Nested classes

		public static class Global
		{
            public static class Functionality
            {
				public static bool ExtraDailycostBreakdown
                {
                    get
                    {
                        // Seven arguments select the full overload with perm 0, so this is a
                        // GetSingleSetting lookup for the logged-on department and user. The
                        // comparison ignores case and culture, so "Y" or "y" gives true, while
                        // "Yes", "N" or an empty string gives false.
                        if (string.Compare(Setting("Extra Daily Cost Breakdown", "Ops",
                                           Logon.DepartmentId, Logon.Username, 0, 0, 0).ToString(), "Y", true,
                                           CultureInfo.InvariantCulture) == 0)
                            return true;

                        return false;
                    }
                }

				public static bool IsSuperUser
				{
					get
					{
						// The byte cast and the six arguments select the user-only overload.
						// Because perm is 1, this becomes a GetSinglePermission call with
						// department 0 and the permission id and attribute shown, not a setting
						// lookup.
						if (string.Compare(Setting("Is SuperUser", "System",
										Logon.Username, (byte)1, 3006, 5).ToString(), "Y", true,
										CultureInfo.InvariantCulture) == 0)
							return true;

						return false;
					}
				}


            }

            public static class Availability
            {
				public static bool FinancePartyEnabled
				{
					get
					{
						// Read per department and user under the "VMVOY" module, with the same
						// case-insensitive "Y" test as the other flags.
						if (string.Compare(Setting("Have Finance Party", "VMVOY",
										Logon.DepartmentId, Logon.Username, 0, 0, 0).ToString(),
										"Y", true, CultureInfo.InvariantCulture) == 0)
							return true;

						return false;
					}
				}

            	public static bool PayHireOnEnabled
                {
                    get
                    {
                        if (string.Compare(Setting("Enable Pay Hire On", "Ops", Logon.DepartmentId,
                                       Logon.Username, 0, 0, 0).ToString(), "Y", true,
                                       CultureInfo.InvariantCulture) == 0)
                            return true;

                        return false;
                    }
                }
                public static bool PeriodDurationOptionsEnabled
                {
                    get
                    {
                        if (string.Compare(Setting("Set Period Duration Options", "Ops", Logon.DepartmentId,
                                       Logon.Username, 0, 0, 0).ToString(), "Y", true,
                                       CultureInfo.InvariantCulture) == 0)
                            return true;

                        return false;
                    }
                }
                public static bool DepartmentEnabled
				{
					get
					{
						// Like IsSuperUser, this is a permission check: perm 1 with department 0,
						// the current user and its own permission id and attribute.
						if (string.Compare(Setting("Allow Edit Department", "VMVOY",
										Logon.Username, (byte)1, 2019, 5).ToString(), "Y", true,
										CultureInfo.InvariantCulture) == 0)
							return true;

						return false;
					}
				}

				public static bool PeriodPLEnabled
				{
					get
					{
						// Five arguments select the overload without department or user, so the
						// setting is read with department 0 and an empty user, the same for
						// everyone who logs on.
						if (string.Compare(Setting("Enable PeriodPL",
										"Workbench",
										0, 0, 0).ToString(),
										"Y", true, CultureInfo.InvariantCulture) == 0)
							return true;

						return false;
					}
				}

				public static bool LiveForAccountsEnabled
				{
					get
					{
						if (string.Compare(Setting("Enable Live(Accounts) Flag",
										"VMIF",
										0, 0, 0).ToString(),
										"Y", true, CultureInfo.InvariantCulture) == 0)
							return true;

						return false;
					}
				}
                
                public static bool PerformanceClaimEnabled
                {
                    get
                    {
                        if (string.Compare(Setting("Enable Performance Claims", "VMVOY", Logon.DepartmentId,
                                       Logon.Username, 0, 0, 0).ToString(), "Y", true,
                                       CultureInfo.InvariantCulture) == 0)
                            return true;

                        return false;
                    }
                }
            }

            public static class Defaults
            {
                public static string LocalCurrency
                {
                    get
                    {
                        // The setting text is returned as-is, with no parsing or validation.
                        return Setting("LocalCurrency", "System", 0, 0, 0).ToString();
                    }
                }
                /// <summary>
                /// Both connection fields are assigned before Setting runs, so this lookup uses the
                /// connection the caller supplies. BrokerFromDate also builds its command on
                /// ConfigurationData.connection.
                /// </summary>
                public static string WebPnLCurrency(SqlConnection sql_connIn)
                {
                    ConfigurationData.SQL_conn = sql_connIn;
                    ConfigurationData.connection = ConfigurationData.SQL_conn;

                    return Setting("PnL Currency", "System", 0,
                        0, 0).ToString();
                }
				public static string PnLCurrency
				{
					get
					{
						return Setting("PnL Currency", "System", 0,
							0, 0).ToString();
					}
				}
                
                public static string InvoiceCurrency
                {
                    get
                    {
                        return Setting("Invoice Currency", "Ops", 0,
                            0, 0).ToString();
                    }
                }

                public static string HirePeriodDescription
                {
                    get
                    {
                        return Setting("Default Period Description", "VMVOY", 0, 0, 0).ToString();
                    }
                }

                public static DateTime BrokerFromDate(int fixtureId)
                {
                    // The scalar function's value is captured through the @defaultdate output
                    // parameter and not through a result set, and
                    // GetResultObjectWithReturnParamter reads that parameter back by name.
                    SqlCommand sqlCmd = new SqlCommand("SELECT @defaultdate = dbo.fnGetOPTCEstDelorDelDate(@FixtureID)",
                        ConfigurationData.connection);
                    sqlCmd.Parameters.Add(new SqlParameter("@defaultdate", SqlDbType.DateTime,
                        20, ParameterDirection.Output, false, (byte)0, (byte)0,
                        string.Empty, DataRowVersion.Current, null));
                    sqlCmd.Parameters.AddWithValue("@FixtureID", fixtureId);
                    object result = GetResultObjectWithReturnParamter(sqlCmd, "@defaultdate");

                    // A database NULL comes back as DBNull, whose ToString is empty, so both null
                    // and DBNull give DateTime.MinValue. Any other value must already be a
                    // DateTime, or the cast throws InvalidCastException.
                    if (result != null && !String.IsNullOrEmpty(result.ToString()))
                    {
                        return (DateTime)result;
                    }
                    else
                        return DateTime.MinValue;
                }

                public static decimal AddrCommPC(int dept, string deptname)
                {
                    // The department id is sent as text formatted with the invariant culture,
                    // together with the department name.
                    Object result = GetStoredProcResultObject("EXEC ssl_VMDefaultAddrCommPC @dept, @deptName",
                        new SqlParameter("dept", dept.ToString(NumberFormatInfo.InvariantInfo)),
                        new SqlParameter("deptName", deptname));

                    // Only a boxed decimal is accepted. For example, 2.5m returns 2.5, but null,
                    // DBNull or a value of another numeric type such as double all return 0.
                    if (result is decimal)
                        return (decimal)result;
                    return 0;
                }

                public static string BillableInTimeType()
                {
                    Object result = GetStoredProcResultObject("SELECT dbo.fnDefaultBillableIn()"); 

                    // A null, DBNull or non-string result gives string.Empty, so callers cannot
                    // tell "no default" apart from an empty default.
                    if (result is string)
                        return result.ToString();
                    return string.Empty;
                }
          

            }
        }


      


		public static class Application
		{

			#region Properties

			public static class Availability
			{
				public static bool VMDeliveryGMTEnabled(string timetype, int vmheadid)
				{
                    // The head id is formatted with the current culture, and the third procedure
                    // argument is always NULL. The boolean conversion of the procedure's result
                    // happens inside GetStoredProcResultBool.
                    return GetStoredProcResultBool("EXEC ssl_VMEnableGMTDelAdj @timeType, @vmheadID, NULL", 
                        new SqlParameter("timeType",timetype),
                        new SqlParameter("vmHeadID", vmheadid.ToString (NumberFormatInfo.CurrentInfo)));
				}

				public static bool VMRedeliveryGMTEnabled(string timetype, int vmheadid)
				{
                    // Same pattern as VMDeliveryGMTEnabled, but it calls the redelivery procedure.
                    return GetStoredProcResultBool("EXEC ssl_VMEnableGMTRedelAdj @timeType, @vmHeadID, NULL",
                        new SqlParameter("timeType", timetype), 
                        new SqlParameter("vmHeadID", vmheadid.ToString(NumberFormatInfo.CurrentInfo)));
				}

				public static bool OurReferenceEnabled()
				{
                    return GetStoredProcResultBool("EXEC ssl_VMCanEditHeadFixRefOnModify 0");
				}

				// From ssl_VMCanEditAccountRef
				public static bool AccountReferenceEnabled
				{
					get
                    {
                        // Passes the logged-on user and department, with a literal 0 as the
                        // procedure's third argument.
                        return GetStoredProcResultBool("EXEC ssl_VMCanEditAccountRef @usr, @deptID,0",
                           new SqlParameter("usr", Logon.Username),
                           new SqlParameter("deptID", Logon.DepartmentId));
					}
				}
			}

			public static class Functionality
			{
				public static bool VMCanEditStartVoyageNo
				{
					get
					{
						// Uses the full overload with perm 0. True only for "Y" in any case.
						if (String.Compare(Setting("Allow Edit Start Voyage Number", "VM",
										Logon.DepartmentId, Logon.Username, 0, 0, 0).ToString(), "Y", true,
										CultureInfo.InvariantCulture) == 0)
							return true;
						else
							return false;
					}
				}
				public static bool VMMiscExpensesEnabled
				{
					get
					{
						if (String.Compare(Setting("Enable Headfix Misc", "Ops", Logon.DepartmentId,
										Logon.Username, 0, 0, 0).ToString(), "Y", true,
										CultureInfo.InvariantCulture) == 0)
							return true;
						else
							return false;
					}
				}
				public static bool HeadFixtureMultipleCommissionRatesEnabled
				{
					get
					{
						if (String.Compare(Setting("Multiple Commission Rates", "Ops", Logon.DepartmentId,
										Logon.Username, 0, 0, 0).ToString(), "Y", true,
										CultureInfo.InvariantCulture) == 0)
							return true;
						else
							return false;
					}
				}
                public static bool CGSCompaniesInCodir
                {
                    get
                    {
                        if (String.Compare(Setting("Companies in Codir", "CGS", Logon.DepartmentId,
                                        Logon.Username, 0, 0, 0).ToString(), "Y", true,
                                        CultureInfo.InvariantCulture) == 0)
                            return true;
                        return false;
                    }

                }
            }

            public static class Defaults
            {
                public static int VMInvoicePeriodDefault
                {
                    get
                    {
                        int result;

                        // int.TryParse uses the current culture. A stored "30" returns 30, while
                        // "30 days" or an empty value throws an ArgumentException for "setting"
                        // whose message comes from the text provider.
                        if (int.TryParse(Setting("TC InvoicePeriod Default", "VM", Logon.DepartmentId,
                                        Logon.Username,0,0,0).ToString(), out result))
                            return result;
                        else
                            throw new ArgumentException ("'TC InvoicePeriod Default' " + TextProviderFactory.Provider.GetMessage(TextMessage.ConfigurationTypeError), "setting");
                    }
                }
                public static string VMInvoicePeriodUnitDefault
                {
                    get
                    {
                        // Returned as raw text, with no check that the unit is one the callers
                        // know.
                        return Setting("TC InvoicePeriodUnit Default", "VM", Logon.DepartmentId,
                                Logon.Username,0,0,0).ToString();
                    }
                }

                public static int VMVOYInvoicePeriodDefault
                {
                    get
                    {
                        int result;

                        // Same description as VMInvoicePeriodDefault, but read under the "VMVOY"
                        // module, so the two modules can hold different values.
                        if (int.TryParse(Setting("TC InvoicePeriod Default", "VMVOY", Logon.DepartmentId,
                                        Logon.Username, 0, 0, 0).ToString(), out result))
                            return result;
                        else
                            throw new ArgumentException("'TC InvoicePeriod Default' " + TextProviderFactory.Provider.GetMessage(TextMessage.ConfigurationTypeError), "setting");
                    }
                }
                public static string VMVOYInvoicePeriodUnitDefault
                {
                    get
                    {
                        return Setting("TC InvoicePeriodUnit Default", "VMVOY", Logon.DepartmentId,
                                Logon.Username, 0, 0, 0).ToString();
                    }
                }


            }

			#endregion
		}

		public static class ClientSpecific
		{
			public static class Functionality
			{
				public static bool CAKLookup
				{
					get
					{
						// Read without department or user, so the result is the same for every
						// logon.
						if (string.Compare(Setting("Allow CAK Lookup", "VoyEst",
										0, 0, 0).ToString(), "Y", true,
										CultureInfo.InvariantCulture) == 0)
							return true;

						return false;
					}
				}
			}
		}

		#endregion


	}

}
