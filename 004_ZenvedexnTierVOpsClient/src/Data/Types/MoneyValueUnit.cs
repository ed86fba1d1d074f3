using System;

namespace Zenvedex.nTier.VOps.Client.Data.Types
	{
	/// <summary>
	/// A container for a MoneyValue + Unit, i.e. the price per unit.
	/// </summary>
	public class MoneyValueUnit
		{
		private MoneyValue money;
		private string unit;
		public MoneyValueUnit(MoneyValue mv, string u)
			{
			money = mv;
			unit = u;
			}
		/// <summary>
		/// The MoneyValue
		/// </summary>
		public MoneyValue MoneyValue
			{
			get { return money; }
			set { money = value; }
			}
		/// <summary>
		/// The unit for the money
		/// </summary>
		public string Unit
			{
			get { return unit; }
			set { unit = value; }
			}
		/// <summary>
		/// Equality test - the object is equal if the MoneyValue and the Unit are equal.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
			{
			if (obj == null)
				return false;
			if (!(obj is MoneyValueUnit))
				return false;
			MoneyValueUnit that = (MoneyValueUnit)obj;
			// Two null MoneyValues count as equal; a null here against a non-null there does not.
			if (this.MoneyValue == null && that.MoneyValue != null)
				return false;
			if (this.MoneyValue != null && !this.MoneyValue.Equals(that.MoneyValue))
				return false;
			// Unit uses ordinal string equality, so case and spacing matter.
			if (this.Unit != that.Unit)
				return false;
			return true;
			}

		public override int GetHashCode()
			{
			return (MoneyValue == null ? 0 : MoneyValue.GetHashCode()) ^ (Unit ?? "").GetHashCode();
			}
		/// <summary>
		/// Returns the object as MoneyValue " per " Unit, for example "10 USD per 5 oz".
		/// </summary>
		/// <returns></returns>
		public override string ToString()
			{
			if (money != null)
				{
				// With no unit only the money is shown, for example "10 USD" instead of "10 USD
				// per 5 oz".
				if (string.IsNullOrEmpty(Unit))
					return money.ToString();
				return money.ToString() + " per " + Unit;
				}
			return base.ToString();
			}
		}
	}
