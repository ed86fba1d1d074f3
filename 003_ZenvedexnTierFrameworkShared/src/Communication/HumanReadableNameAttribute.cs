/*
 * Attribute that carries a display name, fixed at construction and readable through DisplayName.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication
{
	using System;

	public class HumanReadableNameAttribute : Attribute
	{

		public HumanReadableNameAttribute(string displayName)
		{
			this.DisplayName = displayName;
			
		}



		public string DisplayName
		{
			get;
			private set;
		}
	}
}
