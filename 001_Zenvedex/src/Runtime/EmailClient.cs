using System;
using System.Security.Permissions;

namespace Zenvedex.Runtime {
  /// <summary>
  /// Wrapper for external SMTP Client applications, like Microsoft Outlook.
  /// </summary>
  public class EmailClient {

    /// <summary>
    /// The only client kind listed.
    /// </summary>
    public enum Client : int {
      Outlook12,
    };

    /// <summary>
    /// Type of Email Client in use (modelled as enum).
    /// </summary>
    Client client;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="clt">client type (enum)</param>
    public EmailClient(Client clt) {
      client = clt;
    }

    /// <summary>
    /// Sends a message through an external SMTP client; not supported by this base implementation.
    /// </summary>
    /// <param name="msg">message to send (System.Net.Mail.MailMessage based)</param>
    /// <param name="modal">indicate type of external display mode</param>
    public virtual void SendMessage(System.Net.Mail.MailMessage msg, bool modal) {
      // Derived classes must override this; the base class always throws.
      throw new NotSupportedException();
    }
  }
}
