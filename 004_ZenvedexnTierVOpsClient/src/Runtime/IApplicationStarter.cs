/*
 * Declares starting the application from security-update and startup services, carrying the login
 * session, the department and an external parent handle, and reporting whether it was launched
 * externally.
 */
using Zenvedex.nTier.UtilityServices.Service.Startup;
using Zenvedex.nTier.Security.Service;

namespace Zenvedex.nTier.VOps.Client.Runtime
{
    public interface IApplicationStarter
    {
        string LoginSessionID { get; set; }
        int LoginDepartmentID { get; set; }
        int ExternalParentHandle { get; set; }

        void StartApplication(ISecurityUpdateService updateService, IStartupService startService);
        bool ApplicationLaunchedExternally { get; }
    }
}
