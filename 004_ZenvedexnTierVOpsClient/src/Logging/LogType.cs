/*
 * Each value is a single bit, so several types can be OR-ed into one filter mask. Bit 0x2 has no
 * member.
 */
namespace Zenvedex.nTier.VOps.Client.Logging
{
    public enum LogType : uint
    {
        Debug = 0x00000001,
        Error = 0x00000004,
        Warning = 0x00000008
    }
}
