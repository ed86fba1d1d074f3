/*
 * Describes one stack frame of a log entry: file, method and line.
 */
namespace Zenvedex.Logging
{
    public interface IStackTraceItem
    {
        string FileName {get; set;}
        string MethodName {get; set;}
        int LineNumber {get; set;}
    }
}
