/*
 * A display text paired with a value, for use in lists. ToString returns the text, and Equals and
 * GetHashCode look only at the value. Two items with different text but equal values therefore
 * count as equal, and their hash codes match.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Tools
{
    using System;
    using Zenvedex;
    using Zenvedex.nTier.VOps;
    using Zenvedex.nTier.VOps.Client;
    using Zenvedex.nTier.VOps.Client.Runtime;

    public class ListItem
    {
        private string text;
        private object val;

        public ListItem(string s)
        {
            this.val = s;
            this.text = s;
        }

        public ListItem(object v)
        {
            this.val = v;
            // The text is v.ToString(), so a null v throws here.
            this.text = v.ToString();
        }

        public ListItem(string s, object v) {
            this.val = v;
            this.text = s;
        }

        public override string ToString()
        {
            return this.text;
        }

        public object Value
        {
            get { return this.val; }
            set 
            {
                // A null value is rejected with the project's own ArgumentException.
                if (value == null)
                {
                    throw new Zenvedex.nTier.VOps.Client.Runtime.ArgumentException("value", "Argument cannot be null"); 
                }

                this.val = value;  
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ListItem))
            {
                return false;
            }

            ListItem li = (ListItem)obj;

            // object.Equals treats two null values as equal, and otherwise uses the value's own
            // Equals.
            if (!object.Equals(this.val, li.val))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Hashes only the value, consistent with Equals. A null value hashes to 0.
            return val == null ? 0 : val.GetHashCode();
        }
    }
}
