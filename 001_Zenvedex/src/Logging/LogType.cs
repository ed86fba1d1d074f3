/*
 * Log levels backed by uint, each a distinct bit so values combine.
 */
namespace Zenvedex.Logging
{
    public enum LogType : uint
    {
        Debug = 1,
        Error = 4,
        Warning = 8
    }
}
