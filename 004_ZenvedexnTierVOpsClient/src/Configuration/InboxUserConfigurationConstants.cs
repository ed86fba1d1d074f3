/*
 * Holds the full type names of an inbox control and a user preference control as string constants.
 */
namespace Zenvedex.nTier.VOps.Client.Configuration
{
  public class InboxUserConfigurationConstants
  {
    public const string Inbox = "Zenvedex.nTier.Inbox.Client.Controls.Inbox";
    public const string UserPreference = "Zenvedex.nTier.Inbox.Client.Controls.UserPreference";   
  }
}
