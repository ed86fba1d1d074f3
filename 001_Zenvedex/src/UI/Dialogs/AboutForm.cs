using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zenvedex.UI.Dialogs
{
    /// <summary>
    /// The about box: the program's name, version and copyright, with an OK button.
    /// </summary>
    public class AboutForm : ZenvedexDialogBase
    {
        public AboutForm()
        {
            AppName = "About";
            AutoSaveLoadPosition = false;
            ShowButtons = ButtonsToShow.OK;
            Text = "About " + Application.ProductName;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 150);

            // GetEntryAssembly is null when the process was started by unmanaged code, so the
            // assembly holding this code is used instead.
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(program, typeof(AssemblyCopyrightAttribute));
            LabelControl about = new LabelControl();
            about.Text = string.Format("{0}\nVersion {1}\n{2}", Application.ProductName, Application.ProductVersion, copyright == null ? string.Empty : copyright.Copyright);
            about.Location = new Point(20, 20);
            about.AutoSize = true;
            Controls.Add(about);
        }
    }
}
