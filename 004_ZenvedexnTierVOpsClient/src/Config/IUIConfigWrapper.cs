/*
 * Declares saving and restoring a form's position for an application and user name.
 */
using System.Windows.Forms;

namespace Zenvedex.nTier.VOps.Client.Config
{
    public interface IUIConfigWrapper
    {
        void LoadFormPosition(Form form, string sAppName, string username);
        void SaveFormPosition(Form form, string sAppName, string username);
    }
}
