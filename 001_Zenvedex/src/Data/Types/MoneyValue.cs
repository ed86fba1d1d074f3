using System;

namespace Zenvedex.Data.Types {
	/// <summary>
	/// Stores a nullable <see cref="System.Decimal"/> value and a string value representing the currency.
	/// </summary>
	public class MoneyValue {
		private decimal? val;
		private string currency;
		/// <summary>
		/// The cache is keyed on the value, as in RateValue.
		/// </summary>
		private string cachedValueString = "";
		private decimal? cachedValueStringValue = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="MoneyValue"/> class.
		/// </summary>
		/// <param name="value">The nullable decimal value for this instance.</param>
		/// <param name="curr">The string currency for this instance.</param>
		public MoneyValue() {
		}
		public MoneyValue(System.Nullable<decimal> value, string curr) {
			val = value;
			currency = curr;
		}
		/// <summary>
		/// Returns a string representation of this <see cref="MoneyValue"/> in the format: [CURRENCY] [VALUE].
		/// </summary>
		/// <returns>The string representation of this object.</returns>
		public override string ToString() {
			// A null value yields the currency followed by a trailing space.
			return this.Currency + " " + GetValueString();
		}
		/// <summary>
		/// Gets the string representation of the <see cref="System.Nullable{Decimal}"/> value of this instance.
		/// </summary>
		/// <returns>The string representation of the <see cref="System.Nullable{Decimal}"/> value of this instance.</returns>
		public string GetValueString() {
			string Result;
			// Nullable comparison treats two nulls as equal, so this first check ensures a null
			// Value still returns the empty string.
			if(cachedValueStringValue != Value) {
				if(Value == null) {
					cachedValueStringValue = Value;
					cachedValueString = "";
					return ""; // We wouldn't need to parse so we'll just return blank string ourselves.
				}

				// The culture's currency symbol and any sign are trimmed off, and a negative amount
				// gets a plain minus back. Example: "-$12.00" becomes "-12.00".
				Result = Value.Value.ToString("c");
				if(Result.Length == 0)
					return "";

				int numberStart = 0, numberEnd = Result.Length - 1;
				for(; numberStart < Result.Length; ++numberStart)
					if(char.IsDigit(Result[numberStart]))
						break;
				for(; numberEnd >= 0; --numberEnd)
					if(char.IsDigit(Result[numberEnd]))
						break;

				cachedValueStringValue = Value;
				cachedValueString = (Value < 0 ? "-" : "") + Result.Substring(numberStart, numberEnd - numberStart + 1);
			}
			return cachedValueString;
		}
		/// <summary>
		/// Determines whether the specified object is equal to the specified object.
		/// </summary>
		/// <param name="obj">The object to compare to this object.</param>
		/// <returns>Whether or not this object and the input object are logically equal.</returns>
		public override bool Equals(object obj) {
			if(obj == null) {
				return false;
			}
			if(!(obj is MoneyValue)) {
				return false;
			}

			MoneyValue oTemp = (MoneyValue)obj;
			if(oTemp.Currency != this.Currency) {
				return false;
			}
			// Compares the raw decimals, not the formatted strings; 1.0 and 1.00 count as equal.
			if(oTemp.Value != this.Value) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Returns the hash code for this object.
		/// </summary>
		/// <returns>An integer value that specifies the hash code for this object.</returns>
		public override int GetHashCode() {
			return Value.GetHashCode() ^ (Currency ?? "").GetHashCode();
		}

		/// <summary>
		/// Gets or sets the value of this money object.
		/// </summary>
		public decimal? Value {
			get { return val; }
			set { val = value; }
		}

		/// <summary>
		/// Gets or sets the currency of this value.
		/// </summary>
		public string Currency {
			get { return currency; }
			set { currency = value; }
		}
	}//Class_MoneyValue

	/// <summary>
	/// Stores a <see cref="MoneyValue"/> and a string unit.
	/// </summary>
	public class MoneyValueUnit {
		private MoneyValue money;
		private string unit;

		/// <summary>
		/// Initializes a new instance of the <see cref="MoneyValueUnit"/> class.
		/// </summary>
		/// <param name="mv">The MoneyValue to use for this instance.</param>
		/// <param name="u">The string unit for this instance.</param>
		public MoneyValueUnit() {
		}
		public MoneyValueUnit(MoneyValue mv, string u) {
			this.money = mv;
			this.unit = u;
		}

		/// <summary>
		/// Gets or sets the MoneyValue of this instance.
		/// </summary>
		public MoneyValue MoneyValue {
			get { return money; }
			set { money = value; }
		}

		/// <summary>
		/// Gets or sets the string unit of this instance.
		/// </summary>
		public string Unit {
			get { return unit; }
			set { unit = value; }
		}

		/// <summary>
		/// Determines whether the specified object is equal to the specified object.
		/// </summary>
		/// <param name="obj">The object to compare to this object.</param>
		/// <returns>Whether or not this object and the input object are logically equal.</returns>
		public override bool Equals(object obj) {
			if(obj == null) {
				return false;
			}
			if(!(obj is MoneyValueUnit)) {
				return false;
			}

			MoneyValueUnit oTemp = (MoneyValueUnit)obj;
			// Two null money values compare equal; when only this side has one, MoneyValue.Equals
			// handles the null.
			if(this.MoneyValue == null && oTemp.MoneyValue != null) {
				return false;
			}
			if(this.MoneyValue != null && !(this.MoneyValue.Equals(oTemp.MoneyValue))) {
				return false;
			}
			if(this.Unit != oTemp.Unit) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the hash code for this object.
		/// </summary>
		/// <returns>An integer value that specifies the hash code for this object.</returns>
		public override int GetHashCode() {
			return (MoneyValue == null ? 0 : MoneyValue.GetHashCode()) ^ (Unit ?? "").GetHashCode();
		}
		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		/// <returns>The string representing this object.</returns>
		public override string ToString() {
			// Without a money value this falls back to the type name.
			if(this.money != null)
				if(string.IsNullOrEmpty(this.Unit))
					return money.ToString();
				else
					return money.ToString() + " per " + this.Unit;
			else
				return base.ToString();
		}
	}//Class_MoneyValueUnit
}//Namespace_Zenvedex.Data.Types
