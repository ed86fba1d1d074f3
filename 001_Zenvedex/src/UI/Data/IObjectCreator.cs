/*
 * Factory contract that creates an instance of a given Type for another object.
 */
using System;

namespace Zenvedex.UI.Data
{
    public interface IObjectCreator
    {
        object CreateNew(Type t, object forObject);
    }
}
