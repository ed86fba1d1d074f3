using System.Windows.Forms;

namespace Zenvedex.Config
{
    /// <summary>
    /// Form positions are stored per application and per user, so each user gets their own layout
    /// back.
    /// </summary>
    public interface IUIConfigWrapper
    {
        /// <summary>
        /// Load the position of the specified form
        /// </summary>
        void LoadFormPosition(Form form, string sAppName, string username);

        /// <summary>
        /// Save the position of the specified form
        /// </summary>
        void SaveFormPosition(Form form, string sAppName, string username);
    }
}
