using System.Data.SqlClient;

using Zenvedex.Database.Logon;

namespace Zenvedex.Data.Types {
	/// <summary>
	/// Stores information about a currency object.  
	/// </summary>
	public class Currency {
		/// <summary>
		/// The code is the key Currencies uses in its lookup table.
		/// </summary>
		string code;
		string description;
		/// <summary>
		/// Zero unless set; Currencies leaves it at zero when DecPlaces is NULL.
		/// </summary>
		int decimalDigits;

		string clientCode;
		/// <summary>
		/// Only currencies with InUse = 1 are loaded, and this field is never assigned here.
		/// </summary>
		int inUse;

		/// <summary>
		/// Constructs a new instance of the Currency class.
		/// </summary>
		public Currency() { }

		/// <summary>
		/// Gets or sets the code for this object.
		/// </summary>
		public string Code {
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// Gets or sets the description for this object.
		/// </summary>
		public string Description {
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Gets or sets the number of decimal places considered to be applicable for this currency.
		/// </summary>
		public int DecimalDigits {
			get { return decimalDigits; }
			set { decimalDigits = value; }
		}

		/// <summary>
		/// Gets the client code for this object.
		/// </summary>
		public string ClientCode { 
			get { return clientCode; }
		}

		/// <summary>
		/// Gets the IN_USE flag for this currency type.
		/// </summary>
		public int InUse {
			get { return inUse; }
		}
	}//Class_Currency
}//Namespace_Zenvedex.Data.Types
