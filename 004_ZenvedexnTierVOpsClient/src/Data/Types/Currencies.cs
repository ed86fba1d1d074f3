using System.Collections;
using System.Data;
using System.Data.SqlClient;

using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using Zenvedex.nTier.VOps.Client.Runtime;
using ApplicationRoles = Zenvedex.Database.Tools.ApplicationRoles;
using SecurityContextManager = Zenvedex.Database.Tools.SecurityContextManager;

namespace Zenvedex.nTier.VOps.Client.Data.Types
	{
	/// <summary>
	/// This class is used to retrieve the decimal precision of a given currency code.
	/// </summary>
	public static class Currencies
		{
		private static System.Data.SqlClient.SqlConnection sql_conn = null;
		static bool instanced = false;
		private static Hashtable currencytable = new Hashtable();
		private static SqlConnection SQL_conn
			{
			// Falls back to the logon connection until a caller supplies its own.
			get { return (sql_conn == null ? Logon.SqlConnection : sql_conn); }
			set { sql_conn = value; }
			}

		private static void GetData()
			{
			// The table is loaded once per process; later calls, including those passing another
			// connection, reuse it.
			if (!instanced)
				{
				SqlConnection SQL_conn = Currencies.SQL_conn; 
					
				// Create command and open DB connection
				SqlCommand cmd = new SqlCommand("SELECT Code, DecPlaces FROM Currency WHERE InUse = 1", SQL_conn);
				SqlConnection SQL_cur = cmd.Connection;
				SqlDataReader lvReader = null;
				bool openedHere = false;
				try
					{
					if (SQL_cur.State != ConnectionState.Open)
						{
						SQL_cur.Open();
						openedHere = true;
						}
					// The security context is set on the opened connection before any query runs
					// on it.
					SecurityContextManager.SetSecurityContext(SQL_cur, Logon.SecurityContext);
					using (ApplicationRoles Mode = new ApplicationRoles(SQL_cur))
						{
						// Execute the command
						lvReader = cmd.ExecuteReader();

						// Iterate through the results, and ...
						currencytable.Clear();

						if (lvReader.HasRows)
							{
							while (lvReader.Read())
								{
								Currency currency = new Currency();
								currency.Code = lvReader.GetString(lvReader.GetOrdinal("Code"));
								object key = currency.Code;
								if (!lvReader.IsDBNull(lvReader.GetOrdinal("DecPlaces")))
									{
									// A null DecPlaces leaves the Currency default for
									// DecimalDigits.
									currency.DecimalDigits = lvReader.GetByte(lvReader.GetOrdinal("DecPlaces"));
									}
								// Hashtable.Add throws on a repeated Code, which would abort the
								// whole load.
								currencytable.Add(key, currency);
								}
							}
						}
					}
				finally
					{
					// Closed even when reading fails, if opened here; instanced then stays false, so
					// the next call retries.
					if (lvReader != null)
						lvReader.Close();
					if (openedHere)
						cmd.Connection.Close();
					}
				}
			instanced = true;
			}

		/// <summary>
		/// DecimalDigits(currencyCode) returns the number of digits after the decimal place supported by the given currency.
		/// </summary>
		/// <param name="currencyCode">The International Standards Org currency code e.g. "USD", "GBP"</param>
		/// <returns>number of digits after the decimal place, -1 if the currency is not found.</returns>
		public static int DecimalDigits(string currencyCode)
			{
			GetData();
			if (currencytable.ContainsKey(currencyCode))
				{
				Currency currency = ((Currency)currencytable[currencyCode]);
				return currency.DecimalDigits;
				}
			// An unknown or not-in-use code gives -1.
			return -1;
			}

		/// <summary>
		/// DecimalDigits(currencyCode, sql_connIn) returns the number of digits after the decimal place supported by the given currency, 
		/// using the given SqlConnection to read the reference data.
		/// </summary>
		/// <param name="currencyCode">The International Standards Org currency code e.g. "USD", "GBP"</param>
		/// <param name="sql_connIn">The SqlConnection used to read the data.</param>
		/// <returns>number of digits after the decimal place, -1 if the currency is not found.</returns>
		public static int DecimalDigits(string currencyCode, System.Data.SqlClient.SqlConnection sql_connIn)
			{
			// The supplied connection is kept for every later call that has no connection of its
			// own.
			Currencies.sql_conn = sql_connIn;
			GetData();
			if (currencytable.ContainsKey(currencyCode))
				{
				Currency currency = ((Currency)currencytable[currencyCode]);
				return currency.DecimalDigits;
				}
			return -1;
			}
		} // Currencies class

	}
