using System;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Raised when a pool cannot be added. It has only the message and parameterless constructors,
    /// so no inner exception can be attached.
    /// </summary>
    public class PoolAddException : Exception
    {
        /// <summary>
        /// Constructor for exception class
        /// </summary>
        /// <param name="message">String</param>
        public PoolAddException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor for exception class
        /// </summary>
        public PoolAddException()
            : base()
        {
        }
    }
}
