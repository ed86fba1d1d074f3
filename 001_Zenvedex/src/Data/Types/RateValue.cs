using System;

namespace Zenvedex.Data.Types {
	/// <summary>
	/// Stores a nullable <see cref="System.Decimal"/> value and an associated unit.
	/// </summary>
	public class RateValue {
		/// <summary>
		/// Null means no rate, which is shown as an empty string.
		/// </summary>
		private decimal? rate;
		private string unit;
		private string cachedValueString;
		/// <summary>
		/// The cache is keyed on the value, so setting Value invalidates it with no extra flag.
		/// </summary>
		private decimal? cachedValueStringValue = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="RateValue"/> class.
		/// </summary>
		/// <param name="r">The nullable <see cref="System.Decimal"/> of this rate value.</param>
		/// <param name="u">The string unit of this rate value.</param>
		public RateValue(System.Nullable<decimal> r, string u) {
			rate = r;
			unit = u;
		}

		/// <summary>
		/// Gets or sets the value of the nullable <see cref="System.Decimal"/> for this rate.
		/// </summary>
		public decimal? Value {
			get { return rate; }
			set { rate = value; }
		}

		/// <summary>
		/// Gets or sets the unit associated with this rate value.
		/// </summary>
		public string Unit {
			get { return unit; }
			set { unit = value; }
		}
		/// <summary>
		/// Returns a string representation of this <see cref="RateValue"/> in the format: [VALUE] [UNIT].
		/// </summary>
		/// <returns>The string representation of this object.</returns>
		public override string ToString() {
			// A null Value gives a leading space before the unit.
			return GetValueString() + " " + Unit;
		}
		/// <summary>
		/// Formats the value of this instance as currency and returns the number without the leading and trailing symbols.
		/// </summary>
		/// <returns>The nullable decimal rate expressed as text.</returns>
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

				// The "c" format follows the current culture; the digit trimming below removes the
				// symbol and sign, and a negative value gets a plain minus back. Example:
				// "($1,234.50)" becomes "-1,234.50".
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
			if(!(obj is RateValue)) {
				return false;
			}

			RateValue oTemp = (RateValue)obj;
			if(this.Value != oTemp.Value) {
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
			return Value.GetHashCode() ^ (Unit ?? "").GetHashCode();
		}
	}//Class_RateValue

	/// <summary>
	/// Represents a rate value with a fixed format to serve as the Freight Index.
	/// </summary>
	public class FreightIndexValue : RateValue {
		/// <summary>
		/// Initializes a new instance of the <see cref="FreightIndexValue"/> class.
		/// </summary>
		/// <param name="v">The nullable <see cref="System.Decimal"/> of this rate value.</param>
		/// <param name="u">The string unit of this rate value.</param>
		public FreightIndexValue(System.Nullable<decimal> v, string u) : base(v, u) {}

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns>The string representation of this instance.</returns>
        public override string ToString() {
            // This reverses the base order, putting the unit first, and uses the plain decimal
            // text without currency formatting.
            return Unit + " " + Value;
        }
	}//Class_FreightIndexValue
}//Namespace_Zenvedex.Data.Types
