/*
 * Builds diagnostic text by joining caller-supplied message fragments and, in Exception, adding
 * newline-separated details taken from an exception. Neither method keeps state, so calls can come
 * in any order.
 */
using System;
using System.Text;

namespace Zenvedex.nTier.VOps.Client.Runtime
{
    [Obsolete("This class should not be used. Please raise and handle Zenvedex Custom Exceptions only.")]
    public static class CustomMessage
    {
        [Obsolete("This class should not be used. Please raise and handle Zenvedex Custom Exceptions only.")]
        static public string Exception(string[] messageStrings, Exception ex)
        {
            StringBuilder info = new StringBuilder();
            // A null array adds nothing, and fragments are joined with no separator: {"Load ",
            // "failed"} gives "Load failed".
            if (messageStrings != null)
            {
                for (int i = 0; i < messageStrings.Length; i++)
                {
                    info.Append(messageStrings[i]);
                }
            }

            if (ex != null)
            {
                // Six details follow the fragments in a fixed order, each ending in a newline; a
                // null TargetSite leaves its own line and the next two lines empty.
                info.Append("\n");
                info.Append(ex.TargetSite);
                info.Append("\n");
                if (ex.TargetSite != null)
                {
                    info.Append(ex.TargetSite.DeclaringType);
                }
                info.Append("\n");
                if (ex.TargetSite != null)
                {
                    info.Append(ex.TargetSite.MemberType);
                }
                info.Append("\n");
                info.Append(ex.Message);
                info.Append("\n");
                info.Append(ex.Source);
                info.Append("\n");
            }
            return info.ToString();
        }

        [Obsolete("This class should not be used. Please raise and handle Zenvedex Custom Exceptions only.")]
        static public string Message(string[] messageStrings)
        {
            // Returns the same text Exception gives for a null exception.
            StringBuilder info = new StringBuilder();
            if (messageStrings != null)
            {
                for (int i = 0; i < messageStrings.Length; i++)
                {
                    info.Append(messageStrings[i]);
                }
            }
            return info.ToString();
        }
    }
}
