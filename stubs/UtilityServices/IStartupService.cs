// Stand-in for the UtilityServices module's start-up service contract, written from this project's
// callers; not that module's code. The client hands it to IApplicationStarter.StartApplication; no
// member of it is called.
namespace Zenvedex.nTier.UtilityServices.Service.Startup
{
    public interface IStartupService
    {
    }
}
