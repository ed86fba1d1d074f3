namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
    /// <summary>
    /// This interface is used in the DataFieldSet in order to enable dynamic population of the dataset
    /// </summary>
    public interface IDeltaField
    {
        /// <summary>
        /// FieldId can be reassigned, while FieldSize is read-only.
        /// </summary>
        int FieldId { get; set; }
        int FieldSize { get; }//Used to size a lookup upon instantiation
    }
}
