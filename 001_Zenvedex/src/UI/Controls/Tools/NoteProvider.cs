/*
 * Shows an information note icon beside controls through one ErrorProvider shared by the process.
 * It works like MandatoryProvider: the static SetError creates an instance on first use, and that
 * instance builds the provider once. This provider uses a different embedded icon and places it at
 * the bottom right. Combo boxes get a larger inward padding than other controls.
 */
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace Zenvedex.UI.Controls.Tools {
    public class NoteProvider {

        static NoteProvider self = null;

        static ErrorProvider provider = null;

        //-----------------------------------------------------------------------------
        private void Initialise() {

            if (provider == null) {
                provider = new ErrorProvider();
                provider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                // The icon is read from the assembly that contains MandatoryProvider.
                Assembly assembly = Assembly.GetAssembly(typeof(MandatoryProvider));
                string ns_root = assembly.GetName().Name;

                // The assembly-name-prefixed resource name is tried first, then the bare name. If
                // neither exists, the provider keeps its default icon.
                Stream iconStream = assembly.GetManifestResourceStream(ns_root + ".Zenvedex.UI.Controls.Resources.Information.ico");
                if (iconStream == null)
                    iconStream = assembly.GetManifestResourceStream("Zenvedex.UI.Controls.Resources.Information.ico");
                if (iconStream != null)
                    provider.Icon = new Icon(iconStream);

            }

        }

        public NoteProvider() {
            Initialise();
        }

        public static void SetError(Control control, string message) {
            if (self == null)
                self = new NoteProvider();

            provider.SetIconAlignment(control, ErrorIconAlignment.BottomRight);
            // Combo boxes get -32 and all other controls -18, so the icon sits further inside a
            // combo box.
            if (control is ComboBox) // sizing of icon
                provider.SetIconPadding(control, -32);
            else
                provider.SetIconPadding(control, -18);

            // Passing an empty message removes the note icon from the control.
            provider.SetError(control, message);
        }

    }
}
