/*
 * Int-keyed object cache contract: single or dictionary-batch add, remove, single or list get,
 * clear and get-all.
 */
using System.Collections.Generic;

namespace Zenvedex.nTier.Framework.Shared.Runtime
{
    public interface IObjectCache
    {
        void Add(object obj, int key);

        void Add(Dictionary<int, object> data);

        void Remove(int key);

        object Get(int key);

        List<object> Get(List<int> keys);

        void Clear();


        List<object> GetAll();

    }
}
