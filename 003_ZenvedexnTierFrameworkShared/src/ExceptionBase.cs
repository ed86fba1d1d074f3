using System;

namespace Zenvedex.nTier.Framework.Shared
{
    /// <summary>
    /// Base exception class for exceptions.
    /// </summary>
    public class ExceptionBase : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExceptionBase() : base() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">The exception message</param>
        public ExceptionBase(string msg) : base(msg) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">The exception message</param>
        /// <param name="innerException">The inner exception</param>
        public ExceptionBase(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
