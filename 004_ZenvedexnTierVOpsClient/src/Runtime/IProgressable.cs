/*
 * Declares progress reporting: add steps, advance one step, and finish.
 */
namespace Zenvedex.nTier.VOps.Client.Runtime
{
    public interface IProgressable
    {
        void Step();
        void Finish();
        void AddSteps(int steps);
    }
}
