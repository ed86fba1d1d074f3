// Stand-in for the Security module's update service contract, written from this project's callers;
// not that module's code. The client hands it to IApplicationStarter.StartApplication; no member of
// it is called.
namespace Zenvedex.nTier.Security.Service
{
    public interface ISecurityUpdateService
    {
    }
}
