using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenvedex.nTier.Framework.Shared.Runtime
{
    /// <summary>
    /// Class <see cref="ObjectCacheManager"/> provides means of caching objects. 
    /// </summary>
    public class ObjectCacheManager
    {
        /// <summary>
        /// One InMemoryObjectCache per exact runtime type. Keys only need to be unique within a
        /// type, so key 1 of two different types can coexist.
        /// </summary>
        private Dictionary<Type, InMemoryObjectCache> caches;

        /// <summary>
        /// Default constructor which initializes member variables and sets up the caches
        /// </summary>
        public ObjectCacheManager()
        {
            // Instantiate dictionary of caches
            caches = new Dictionary<Type, InMemoryObjectCache>();
        }
        /// <summary>
        /// Add an object to the cache accessable using the provided key
        /// </summary>
        /// <param name="o">Object to be cached</param>
        /// <param name="key">Key to use to access the cached object</param>
        public void Add(object o, int key)
        {
            // Objects are filed under their runtime type. An instance of a subclass is stored
            // under the subclass, so Get<Base> with the same key will not find it. A null o throws
            // here.
            Type theType = o.GetType();

            // The first object of a type creates that type's cache, so callers never register
            // types up front.
            if (!caches.ContainsKey(theType))
            {
                // Create a cache for the new Type
                caches.Add(theType, new InMemoryObjectCache());
            }

            caches[theType].Add(o, key);
        }

        /// <summary>
        /// Add a dictionary of objects to the cache. The key is the key to access the cached object later on.
        /// </summary>
        /// <param name="data">Dictionary of items to add to the cache with key being the key used to access the object and value the actual object </param>
        public void Add(Dictionary<int, object> data)
        {
            // Iterate through the keys
            foreach (int key in data.Keys)
            {
                // Each entry goes through the single-object Add, so mixed types in one dictionary
                // land in separate per-type caches.
                Add(data[key], key);
            }
        }

        /// <summary>
        /// Remove an item from the cache
        /// </summary>
        /// <typeparam name="T">Type of the object to remove</typeparam>
        /// <param name="key">Key of the object to remove</param>
        public void Remove<T>(int key)
        {
            Type theType = typeof(T);

            // Removing from a type that was never cached does nothing.
            if (caches.ContainsKey(theType))
            {
                caches[theType].Remove(key);
            }
        }

        /// <summary>
        /// Get a single item from the cache
        /// </summary>
        /// <typeparam name="T">Type of the object to fetch from the cache</typeparam>
        /// <param name="key">Cache key of the object to fetch from the cache</param>
        /// <returns>The requested object, null if not found</returns>
        public T Get<T>(int key)
        {
            Type theType = typeof(T);

            if (caches.ContainsKey(theType))
            {
                return (T)(caches[theType].Get(key) ?? default(T));
            }

            // An unknown type or key gives null for reference types and the default value, such as
            // 0, for value types.
            return default(T);
        }

        /// <summary>
        /// Returns every object cached under exactly T, or an empty list when T has no cache. The
        /// list is a new copy each call.
        /// </summary>
        public IList<T> GetAll<T>()
        {
            Type theType = typeof(T);
            List<T> ret = new List<T>();

            if (caches.ContainsKey(theType))
            {
                IObjectCache strategy = caches[theType];
                List<object> objects = strategy.GetAll();
                // The foreach casts each element to T. Entries were filed under typeof(T) by
                // runtime type, so they are of type T.
                foreach (T obj in objects)
                {
                    ret.Add(obj);
                }
            }

            return ret;
        }

        /// <summary>
        /// Get a list of objects from the cache
        /// </summary>
        /// <typeparam name="T">Type of the objects to fetch from the cache</typeparam>
        /// <param name="keys">List of cache keys of the object to fetch from the cache</param>
        /// <returns>The requested objects, an empty list if not found</returns>
        public IList<T> Get<T>(List<int> keys)
        {
            Type theType = typeof(T);
            IList<T> ret = new List<T>();

            if (caches.ContainsKey(theType))
            {
                // Keys missing from the cache are handled by InMemoryObjectCache; this method only
                // copies what it returns.
                List<object> objects = caches[theType].Get(keys);

                foreach (T obj in objects)
                {
                    ret.Add(obj);
                }
            }

            return ret;
        }

        /// <summary>
        /// Flush the cache
        /// </summary>
        public void Clear()
        {
            // Drops every per-type cache. The next Add of a type starts a fresh one.
            caches.Clear();
        }
    }
}
