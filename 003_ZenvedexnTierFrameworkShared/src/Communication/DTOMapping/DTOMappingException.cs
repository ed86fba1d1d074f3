/*
 * Exception type that only forwards its message string to ExceptionBase's constructor.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public class DTOMappingException : ExceptionBase
    {
        public DTOMappingException(String msg)
            : base(msg)
        {
        }
    }
}
