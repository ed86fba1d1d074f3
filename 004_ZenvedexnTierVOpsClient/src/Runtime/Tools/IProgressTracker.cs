namespace Zenvedex.nTier.VOps.Client.Runtime.Tools
{
}
