using System.Windows.Forms;

namespace Zenvedex.nTier.VOps.Client.Runtime
{
    /// <summary>
    /// Base of a VOps program's start-up: the steps a program fills in, in the order they run
    /// (before logon, after logon, user settings, validation, the main window).
    /// </summary>
    public abstract class ApplicationStarterBase
    {
        protected abstract void DoInitializeBeforeLogon();

        protected abstract void DoInitializeAfterLogon();

        protected abstract void DoInitializeUserConfigSettings();

        protected abstract void DoValidateApplication();

        protected abstract Form DoConstructNewMainForm();
    }
}
