/*
 * Wraps a System.ArgumentException built from an argument name and message, exposes its message
 * and parameter name, and handles itself by logging the message as an error.
 */
namespace Zenvedex.nTier.VOps.Client.Runtime
{
  public class ArgumentException : ZenvedexException
  {
    private System.ArgumentException ae;

    public ArgumentException (string argumentName, string msg)
    {
      // This exception is passed as the inner exception of the wrapped one.
      ae = new System.ArgumentException (msg, argumentName, this);
    }

    public override string Message
    {
      get
      {
        return ae.Message;
      }
    }

    public string ArgumentName
    {
      get
      {
        return ae.ParamName;
      }
    }

    public override void Handle()
    {
      logger.Log ("Zenvedex.nTier.VOps.Client.Runtime", this.Message, Zenvedex.nTier.VOps.Client.Logging.LogType.Error);
    }
  }
}
