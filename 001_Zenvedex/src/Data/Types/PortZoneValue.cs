/*
 * Pairs a zone with a position string and compares instances by both fields.
 */
namespace Zenvedex.Data.Types
{
    public class PortZoneValue
    {
        private string zone;
        private string position;

        public PortZoneValue(string zone, string pos)
        {
            this.zone = zone;
            this.position = pos;
        }

        public string Zone
        {
            get { return zone; }
            set { zone = value; }
        }

        /// <summary>
        /// Reads and writes the position field; there is no separate port field.
        /// </summary>
        public string Port
        {
            get { return position; }
            set { position = value; }
        }

        public override bool Equals(object obj)
        {
            // A null argument also fails this test and returns false.
            if(!(obj is PortZoneValue))
            {
                return false;
            }
            PortZoneValue other = (PortZoneValue)obj;
            // Both comparisons are ordinal and case-sensitive; two null fields count as equal.
            if((this.position != other.position))
            {
                return (false);
            }
            if((this.zone != other.zone))
            {
                return (false);
            }
            return (true);
        }

        public override string ToString()
        {
            return Port + " " + Zone;
        }

        public override int GetHashCode()
        {
            // Equal fields always give the same "Port Zone" text, so hashing agrees with Equals.
            return ToString().GetHashCode();
        }
    }//Class_PortZoneValue
}//Namespace_Zenvedex.Data.Types
