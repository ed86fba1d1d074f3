namespace Zenvedex.Gui
{
    /// <summary>
    /// Ids of the lookup lists (LookupRef) that the controls load by type.
    /// </summary>
    public static class LookupTypes
    {
        /// <summary>The currency codes (the id that Zenvedex.nTier.VOps.Client.UI.Controls.Initial.Money uses).</summary>
        public const int Currency = 146;
    }
}
