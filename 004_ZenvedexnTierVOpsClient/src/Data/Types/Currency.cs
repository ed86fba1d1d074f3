/*
 * Holds a currency's code, description and decimal-digit count as settable properties. ClientCode
 * and InUse are read-only and nothing in the class assigns them, so they keep string.Empty and 0.
 */
namespace Zenvedex.nTier.VOps.Client.Data.Types
{
	public class Currency
	{
		private string code;
		private string description;
		private int decimalDigits;
		private int inUse;
		private string clientCode = string.Empty;

		#region Public Properties

		public string Code
		{
			get { return this.code; }
			set { this.code = value; }
		}

		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		public int DecimalDigits
		{
			get { return this.decimalDigits; }
			set { this.decimalDigits = value; }
		}

		public string ClientCode
		{
			get { return this.clientCode; }
		}

		public int InUse
		{
			get { return this.inUse; }
		}

		#endregion
	}
}
