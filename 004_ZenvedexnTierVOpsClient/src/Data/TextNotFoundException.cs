namespace Zenvedex.nTier.VOps.Client.Data
{
	/// <summary>
	/// TextNotFoundException thrown when the programmer searched for something in the Text table that does not exist.
	/// </summary>
	class TextNotFoundException : Zenvedex.nTier.VOps.Client.Runtime.ZenvedexException
	{
		/// <summary>
		/// Raised when a lookup in the Text table finds no entry for the requested text.
		/// </summary>
		public TextNotFoundException() : base()
		{
		}

		public TextNotFoundException(string msg) : base(msg)
		{
		}
	}
}
