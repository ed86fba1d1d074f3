using System;

namespace Zenvedex.UI.Tools
{
	/// <summary>
	/// ListItem allows the pairing of 'display' and 'actual' values
	/// as is required in some WinForms controls
	/// </summary>
	public class ListItem : System.Object
	{
		#region Member variables

		private String	text;
		private object	val;

		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a ListItem instance with the specified display string
		/// and value supplied to the Value property
		/// </summary>
		public ListItem(string s, object v)
		{
			// This constructor stores the value as given and does not check it, unlike the Value
			// setter.
			this.val = v;
			this.text = s;
		}
				
		/// <summary>
		/// Constructs a ListItem instance with a supplied value, which is
		/// assigned to the Value property and ToString() is used to set
		/// the display string that is returned by the ToString() method
		/// </summary>
		public ListItem(object v)
		{
			this.val = v;
			// v must not be null, because ToString is called on it here to build the display text.
			this.text = v.ToString();
		}

		/// <summary>
		/// Constructs a ListItem instance with a supplied string, which
		/// is used as the display string returned by ToString()
		/// and is also assigned to the Value property.
		/// </summary>
		public ListItem(string s)
		{
			this.val = s;
			this.text = s;
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Returns the display string set during instance construction
		/// </summary>
		public override string ToString()
		{
			// WinForms list controls show this text for the item.
			return text;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the value paired with the display string
		/// </summary>
		/// <exception cref="Zenvedex.Runtime.ArgumentException">if value is <value>null</value></exception>
		public object Value
		{
			get
			{
				return val;
			}

			set
			{
                // A null value is rejected here, so the setter never replaces a value with null.
                if (value == null)
                    throw new Zenvedex.Runtime.ArgumentException("value", "Argument cannot be null");
                val = value;
			}

		}
		#endregion

		#region Equality

		public override bool Equals(object obj)
		{
			// Equality compares only the values. Two items with different display text but equal
			// values count as equal.
			if (!(obj is ListItem))
				return false;

			ListItem li = (ListItem) obj;

			if (!object.Equals(this.val, li.val))
				return false;

			return true;
		}
		

		public override int GetHashCode()
		{
			return val == null ? 0 : val.GetHashCode();
		}
		#endregion
	}


}
