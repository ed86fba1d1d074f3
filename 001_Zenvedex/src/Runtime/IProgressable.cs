/*
 * Progress contract: add the expected steps, advance one at a time, then finish.
 */
namespace Zenvedex.Runtime
{
    public interface IProgressable
    {
        void Step();
        void Finish();
        void AddSteps(int steps);
    }
}
