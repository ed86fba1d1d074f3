/*
 * Starts the Windows Forms client: it sets a global theme and mandatory-field colour, hosts
 * ReleaseSystemMain in a maximized BaseForm, and runs the message loop on that form.
 */
using System;
using System.Windows.Forms;
using Zenvedex.ReleaseManager.Client.Controls;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;
using Zenvedex.nTier.VOps.Client.UIFramework.Common;
using Zenvedex.ReleaseManager.Client.Properties;

namespace Zenvedex.ReleaseManager.Client
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // WinForms requires this call before the first window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs before any form is built, so the shared settings are already set when BaseForm
            // and ReleaseSystemMain are constructed.
            SetDefaultUIFrameworkSettings();
            BaseForm form = new BaseForm();
            form.AddControl(new ReleaseSystemMain());
            form.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            form.Text = "Release Manager";
            form.Icon = Resources.ReleaseManager;
            // Blocks until the form closes, then Main returns and the application exits.
            Application.Run(form);
        }

        private static void SetDefaultUIFrameworkSettings()
        {
            Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.AppTheme = "The Asphalt World";
            nTier.VOps.Client.UIFramework.Common.GlobalSettings.MandatoryFieldColor = System.Drawing.Color.FromName("Blue");
        }
    }
}
