/*
 * Declares reading and writing string settings at three scopes (system, per user and global), each
 * found by an application name, a value name and an optional path of sub-categories, plus a raw
 * read of a registry value.
 */
using System.Windows.Forms;

namespace Zenvedex.nTier.VOps.Client.Config
{
    public interface IConfigWrapper
    {
        string GetSystemSetting(string sAppName, string valueName, params string[] subCategories);
        void SetSystemSetting(string sAppName, string valueName, string value, params string[] subCategories);

        string GetUserSetting(string sAppName, string username, string valueName, params string[] subCategories);
        void SetUserSetting(string sAppName, string username, string valueName, string value, params string[] subCategories);

        string GetGlobalSetting(string sAppName, string valueName, params string[] subCategories);
        void SetGlobalSetting(string appName, string valueName, string value, params string[] subCategories);

        object ReadRegistryConfigSetting(string key, string valuename);
    }
}
