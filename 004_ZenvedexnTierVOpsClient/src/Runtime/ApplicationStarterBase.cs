using System.Windows.Forms;
using Zenvedex.nTier.Security.Service;
using Zenvedex.nTier.UtilityServices.Service.Startup;
using Zenvedex.nTier.VOps.Client.Config;

namespace Zenvedex.nTier.VOps.Client.Runtime
{
    /// <summary>
    /// Base of a VOps program's start-up: StartApplication runs the steps a program fills in, in
    /// order (before logon, after logon, user settings, validation), then runs the main window.
    /// The session is the one the caller put in LoginSessionID.
    /// </summary>
    public abstract class ApplicationStarterBase : IApplicationStarter
    {
        public string LoginSessionID { get; set; }

        public int LoginDepartmentID { get; set; }

        public int ExternalParentHandle { get; set; }

        /// <summary>Started by another program, which hands over its window on the command line.</summary>
        public bool ApplicationLaunchedExternally
        {
            get { return CommandLineManager.HasWindowHandle(); }
        }

        public void StartApplication(ISecurityUpdateService updateService, IStartupService startService)
        {
            DoInitializeBeforeLogon();
            DoInitializeAfterLogon();
            DoInitializeUserConfigSettings();
            DoValidateApplication();
            Form mainForm = DoConstructNewMainForm();
            if (mainForm != null)
            {
                Application.Run(mainForm);
            }
        }

        protected abstract void DoInitializeBeforeLogon();

        protected abstract void DoInitializeAfterLogon();

        protected abstract void DoInitializeUserConfigSettings();

        protected abstract void DoValidateApplication();

        protected abstract Form DoConstructNewMainForm();
    }
}
