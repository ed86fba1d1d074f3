namespace Zenvedex.nTier.VOps.Client.Runtime
{
  /// <summary>
  /// Carries only a message; handling comes from the ZenvedexException base.
  /// </summary>
  public class IllegalOperationException : ZenvedexException
  {
    public IllegalOperationException (string msg) : base (msg)
    {

    }
  }
}
