/*
 * Marks controls as mandatory through one ErrorProvider shared by the whole process. On first use,
 * the static SetError creates an instance. Its constructor builds the provider once, sets it never
 * to blink, and loads an embedded icon when one is found. Each call then places the icon at the
 * control's top left before setting the message.
 */
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace Zenvedex.UI.Controls.Tools {
    public class MandatoryProvider {

        static MandatoryProvider self = null;

        static ErrorProvider provider = null;

        //-----------------------------------------------------------------------------
        private void Initialise() {

            // The null check keeps a single provider; later instances reuse it.
            if (provider == null) {
                provider = new ErrorProvider();
                provider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                Assembly assembly = Assembly.GetAssembly(typeof(MandatoryProvider));
                string ns_root = assembly.GetName().Name;

                // The resource name is prefixed with the assembly's name. If the stream is
                // missing, the provider keeps its default icon.
                Stream iconStream = assembly.GetManifestResourceStream(ns_root + ".Zenvedex.Resources.mandatory.ico");
                if (iconStream != null)
                    provider.Icon = new Icon(iconStream);

            }

        }

        public MandatoryProvider() {
            Initialise();
        }

        public static void SetError(Control control, string message) {
            if (self == null)
                self = new MandatoryProvider();

            provider.SetIconAlignment(control, ErrorIconAlignment.TopLeft);
            // Negative padding moves the icon 13 pixels toward the control, so it overlaps the
            // control's top-left corner.
            provider.SetIconPadding(control, -13);

            // The message becomes the icon's tooltip; ErrorProvider shows no icon when the message
            // is empty.
            provider.SetError(control, message);
        }

    }
}
