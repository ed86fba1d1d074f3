using System.Collections;
using System.Data;
using System.Data.SqlClient;

using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;

namespace Zenvedex.Data.Types {
	/// <summary>
	/// Provides access to general information about currencies.
	/// </summary>
	public static class Currencies {
		/// <summary>
		/// When set, this overrides the Logon connection for every later lookup, not only the call
		/// that set it.
		/// </summary>
		private static SqlConnection sql_conn = null;
		private static Hashtable currencytable = new Hashtable();


		/// <summary>
		/// The table is loaded once per process; a later connection override does not trigger a
		/// reload.
		/// </summary>
		static bool instanced = false;

		/// <summary>
		/// Use the connection if it is not set to null,
		/// otherwise the default connection to the database.
		/// </summary>
		private static SqlConnection SQL_conn {
			get {
				return sql_conn ?? Logon.SqlConnection;
			}
			set {
				sql_conn = value;
			}
		}

		/// <summary>
		/// Loads the in-use currencies into the static table on first use.
		/// </summary>
		private static void GetData() {
			if(!instanced) {
				//Get the static Logon object's Connection object.
				SqlConnection cnn = SQL_conn;

				//Declare our query string.
				const string qry = "SELECT Code, DecPlaces FROM Currency WHERE InUse = 1";

				//Create a new SqlCommand object for interacting with the database.
				SqlCommand cmd = new SqlCommand(qry, cnn);

				//Get the connection object used by the command.
				SqlConnection conn = cmd.Connection;
				SqlDataReader rdr = null;
				bool openedHere = conn.State != ConnectionState.Open;

				try {
					//Open the connection to the database.
					if(openedHere) conn.Open();

					// The security context must be applied after Open and before the query runs.
					SecurityContextManager.SetSecurityContext(conn, Logon.SecurityContext);

					using(new ApplicationRoles(conn)) {
						//Execute and store the results of our query into our reader data source.
						rdr = cmd.ExecuteReader();
						// Add throws on a duplicate Code, and the flag below is still set, so
						// later calls keep the partial table and do not retry.
						currencytable.Clear();
						//Check and see if our reader data source contains any rows.
						if(rdr.HasRows) {
							//Begin traversing our reader data source.
							while(rdr.Read()) {
								//Instantiate a new currency object.
								Currency c = new Currency();

								//Get the currency code.
								c.Code = rdr.GetString(rdr.GetOrdinal("Code"));
								// Codes are matched exactly, so a lookup with different casing
								// misses.
								string key = c.Code;

								//Check for DecPlaces not being null and requires changing.
								if(!rdr.IsDBNull(rdr.GetOrdinal("DecPlaces"))) {
									//Get the currency decimal places data.
									c.DecimalDigits = rdr.GetByte(rdr.GetOrdinal("DecPlaces"));
								}

								//Add the currency code and object to our hashtable.
								currencytable.Add(key, c);
							}//Loop_End:While
						}//If_End:HasRows
					}
				} finally {
					// The connection is closed even if the query fails, if opened here, but instanced
					// is then left false, so the next call retries.
					if(rdr != null) rdr.Close();
					if(openedHere) cmd.Connection.Close();
				}
			}//If_End:instanced
			// This line is reached only on success, since an exception skips it.
			instanced = true;
		}//Procedure_End:GetData

		/// <summary>
		/// Determines the standard number of decimal digits for this currency, 
		/// which is mostly countable from dollars and cents versions of currency.
		/// </summary>
		/// <param name="currencyCode">Code of the currency to get the decimal information for.</param>
		/// <returns>An integer containing the number of decimal places for this currency type.</returns>
		public static int DecimalDigits(string currencyCode) {
			//Update the static database currency listing.
			GetData();

			//Check if the hashtable contains the specified field.
			if(currencytable.ContainsKey(currencyCode)) {
				//Typecast our hash result to a currency.
				Currency temp = (Currency)currencytable[currencyCode];

				//Return the correct decimal place value from within the currency object.
				return temp.DecimalDigits;
			}
			// -1 means the code is unknown or not in use, and is kept apart from a valid zero.
			return -1;
		}//Procedure_End:DecimalDigits

		/// <summary>
		/// Determines the standard number of decimal digits for this currency, 
		/// which is mostly countable from dollars and cents versions of currency.
		/// </summary>
		/// <param name="currencyCode">Code of the currency to get the decimal information for.</param>
		/// <param name="sql_connIn">Database to use for this operation.</param>
		/// <returns>An integer containing the number of decimal places for this currency type.</returns>
		public static int DecimalDigits(string currencyCode, SqlConnection sql_connIn) {
			//Override the default database.
			SQL_conn = sql_connIn;

			//Update the static database currency listing.
			GetData();

			//Check if the hashtable contains the specified field.
			if(currencytable.ContainsKey(currencyCode)) {
				//Typecast our hash result to a currency.
				Currency temp = (Currency)currencytable[currencyCode];

				//Return the correct decimal place value from within the currency object.
				return temp.DecimalDigits;
			}
			// -1 means the code is unknown or not in use, and is kept apart from a valid zero.
			return -1;
		}//Procedure_End:DecimalDigits
	}//Class_Currencies
}//Namespace_Zenvedex.Data.Types
