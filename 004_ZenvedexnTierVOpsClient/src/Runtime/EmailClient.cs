/*
 * Stores the chosen mail client kind; sending a message is not supported here, so the base method
 * always throws NotSupportedException.
 */
namespace Zenvedex.nTier.VOps.Client.Runtime
{
  using System;
  using System.Net.Mail;

  public class EmailClient
  {
    private Client client;

    public enum Client
    {
      Outlook12,
    }

    public EmailClient(Client clt)
    {
      this.client = clt;
    }

    public virtual void SendMessage(MailMessage msg, bool modal)
    {
      throw new NotSupportedException();
    }
  }
}
