namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    public delegate void RemovingItemHandler(object sender, RemovingItemEventArgs e);

}
