using System;
using System.Text;

namespace Zenvedex.Data.Types {
    /// <summary>
    /// Stores the values for Laytime where the Type is SHINC, SHEX H, etc.
    /// </summary>
    public class LaytimeShincShexValue {
        private string _Type;
        private string _TimeFrom;
        private string _DayFrom;
        private string _TimeTo;
        private string _DayTo;

        /// <summary>
        /// Initializes a new instance of the <see cref="LaytimeShincShexValue"/> class.
        /// </summary>
        public LaytimeShincShexValue() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LaytimeShincShexValue"/> class.
        /// </summary>
        /// <param name="v">The value to copy.</param>
        public LaytimeShincShexValue(LaytimeShincShexValue v) {
            // Copies only the five string fields.
            DayFrom = v.DayFrom;
            DayTo = v.DayTo;
            TimeFrom = v.TimeFrom;
            TimeTo = v.TimeTo;
            Type = v.Type;
        }

        /// <summary>
        /// Gets and sets the Type value.
        /// </summary>
        public string Type {
            get {
                return _Type;
            }
            set {
                this._Type = value;
            }
        }

        /// <summary>
        /// Gets and sets the TimeFrom value.
        /// </summary>
        public string TimeFrom {
            get {
                return _TimeFrom;
            }
            set {
                this._TimeFrom = value;
            }
        }

        /// <summary>
        /// Gets and sets the DayFrom value.
        /// </summary>
        public string DayFrom {
            get {
                return _DayFrom;
            }
            set {
                this._DayFrom = value;
            }
        }

        /// <summary>
        /// Gets and sets the TimeTo value.
        /// </summary>
        public string TimeTo {
            get {
                return _TimeTo;
            }
            set {
                this._TimeTo = value;
            }
        }

        /// <summary>
        /// Gets and sets the DayTo value.
        /// </summary>
        public string DayTo {
            get {
                return _DayTo;
            }
            set {
                this._DayTo = value;
            }
        }

        /// <summary>
        /// Provides a string representation of this object.
        /// </summary>
        /// <returns>A textual description of this object.</returns>
        public override string ToString() {
            StringBuilder s = new StringBuilder();
            // Null parts are skipped; a day with no time gets " 00:00". Example: Type "SHEX",
            // DayFrom "FRI", TimeFrom "17:00", DayTo "MON" gives "SHEX FRI 17:00 to MON 00:00".
            if(Type != null)
                s.Append(Type);
            if(DayFrom != null)
                s.Append(" " + DayFrom);
            if(TimeFrom != null)
                s.Append(" " + TimeFrom);

            if(TimeFrom == null && DayFrom != null)
                s.Append(" 00:00");

            // An empty DayTo or TimeTo is skipped like a null one.
            if(!string.IsNullOrEmpty(DayTo) || !string.IsNullOrEmpty(TimeTo))
                s.Append(" to");

            if(!string.IsNullOrEmpty(DayTo))
                s.Append(" " + DayTo);
            if(!string.IsNullOrEmpty(TimeTo))
                s.Append(" " + TimeTo);
            if(string.IsNullOrEmpty(TimeTo) && !string.IsNullOrEmpty(DayTo))
                s.Append(" 00:00");

            return s.ToString();
        }

        /// <summary>
        /// Determines whether this object is equal to the given object instance.
        /// </summary>
        /// <param name="obj">Object to compare to this object.</param>
        /// <returns>Whether or not these objects are considered equal.</returns>
        public override bool Equals(object obj) {
            if(!(obj is LaytimeShincShexValue)) return false;
            LaytimeShincShexValue v = (LaytimeShincShexValue)obj;
            // All five fields are compared ignoring case, and null equals only null.
            if(string.Compare(DayFrom, v.DayFrom, true) != 0) return false;
            if(string.Compare(DayTo, v.DayTo, true) != 0) return false;
            if(string.Compare(TimeFrom, v.TimeFrom, true) != 0) return false;
            if(string.Compare(TimeTo, v.TimeTo, true) != 0) return false;
            if(string.Compare(Type, v.Type, true) != 0) return false;
            return true;
        }

        /// <summary>
        /// Determines the hash code for this object.
        /// </summary>
        /// <returns>Integer value representing this object's hash code.</returns>
        public override int GetHashCode() {
            // Upper-cased, as Equals ignores case.
            return (DayFrom + "|" + DayTo + "|" + TimeFrom + "|" + TimeTo + "|" + Type).ToUpper().GetHashCode();
        }
    }//Class_LaytimeShincShexValue
}//Namespace_Zenvedex.Data.Types
