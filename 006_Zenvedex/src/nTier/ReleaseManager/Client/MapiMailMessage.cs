using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;

namespace Zenvedex.nTier.ReleaseManager.Client
{
    /// <summary>
    /// An e-mail handed to the desktop's mail program to compose and send: on these machines through
    /// xdg-email, with its subject, body, recipients and attached files.
    /// </summary>
    public class MapiMailMessage
    {
        private readonly string subject;
        private readonly string body;

        public MapiMailMessage(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
            Recipients = new List<string>();
            Files = new List<string>();
        }

        public List<string> Recipients { get; private set; }

        public List<string> Files { get; private set; }

        /// <summary>
        /// Opens the mail program's compose window with the message.
        /// </summary>
        public void ShowDialog()
        {
            List<string> arguments = new List<string> { "--utf8", "--subject", subject, "--body", body };
            foreach (string file in Files)
            {
                arguments.Add("--attach");
                arguments.Add(file);
            }
            arguments.AddRange(Recipients.Where(r => !string.IsNullOrEmpty(r)));
            try
            {
                Process.Start(new ProcessStartInfo("xdg-email", string.Join(" ", arguments.Select(Quote))) { UseShellExecute = false });
            }
            catch (Win32Exception)
            {
                UserInteractionDialogs.ShowMessageDialog("No e-mail program is installed (xdg-email was not found).", "E-mail", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
