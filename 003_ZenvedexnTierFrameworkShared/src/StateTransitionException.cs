/*
 * Exception with no message or data, built through ExceptionBase's parameterless constructor.
 */
namespace Zenvedex.nTier.Framework.Shared
{
    public class StateTransitionException : ExceptionBase
    {
        public StateTransitionException()
        {

        }
    }
}
