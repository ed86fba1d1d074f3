using System.Collections.Generic;
using System.Linq;

namespace Zenvedex.nTier.Framework.Shared.Runtime
{
    /// <summary>
    /// Object cache keyed by int, held in memory; a later Add under the same key replaces the object.
    /// </summary>
    public class InMemoryObjectCache : IObjectCache
    {
        private readonly Dictionary<int, object> items = new Dictionary<int, object>();

        public void Add(object obj, int key)
        {
            items[key] = obj;
        }

        public void Add(Dictionary<int, object> data)
        {
            foreach (KeyValuePair<int, object> entry in data)
            {
                Add(entry.Value, entry.Key);
            }
        }

        public void Remove(int key)
        {
            items.Remove(key);
        }

        /// <summary>
        /// Null when the key is not cached.
        /// </summary>
        public object Get(int key)
        {
            object obj;
            return items.TryGetValue(key, out obj) ? obj : null;
        }

        /// <summary>
        /// The cached objects of the keys, skipping keys that are not cached.
        /// </summary>
        public List<object> Get(List<int> keys)
        {
            return keys.Where(items.ContainsKey).Select(key => items[key]).ToList();
        }

        public void Clear()
        {
            items.Clear();
        }

        public List<object> GetAll()
        {
            return items.Values.ToList();
        }
    }
}
