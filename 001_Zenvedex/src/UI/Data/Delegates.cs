/*
 * Event handler signatures for control state changes, override changes and item removal, each
 * taking a sender and typed arguments.
 */
namespace Zenvedex.UI.Data
{
    public delegate void ControlStateChangeDelegate(object sender, ControlStateChangeArgs e);

    public delegate void OverrideChangedDelegate(object sender, OverrideEventArgs e);

    public delegate void RemovingItemHandler(object sender, RemovingItemEventArgs e);
}
