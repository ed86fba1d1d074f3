/*
 * Declares creating a new object of a given type for another object.
 */
using System;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    public interface IObjectCreator
    {
        object CreateNew(Type t, object forObject);
    }
}
