namespace Zenvedex.nTier.VOps.Client.UI.Data
{
	/// <summary>
	/// The members that subclasses override to read the edited object into their controls and
	/// write it back; the base versions throw.
	/// </summary>
	public partial class ZenvedexDataControl
	{
		protected internal virtual System.Type EditValueObjectType { get { throw new System.NotSupportedException("EditValueObjectType must be overridden."); } }

		protected virtual void ReadValues(object obj) { throw new System.NotSupportedException("ReadValues must be overridden."); }
		protected virtual void WriteValues(object obj) { throw new System.NotSupportedException("WriteValues must be overridden."); }
	}
}
