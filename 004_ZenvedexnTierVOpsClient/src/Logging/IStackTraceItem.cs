/*
 * Declares one stack frame: its file, method and line number.
 */
namespace Zenvedex.nTier.VOps.Client.Logging
{
    public interface IStackTraceItem
    {
        string FileName { get; set; }
        string MethodName { get; set; }
        int LineNumber { get; set; }
    }
}
