using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zenvedex
{
    /// <summary>
    /// The key/value pairs of a command line (Zenvedex.Config and Zenvedex.nTier.VOps.Client.Config):
    /// a dictionary that can be serialized (a missing key throws KeyNotFoundException, which the
    /// callers catch).
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
