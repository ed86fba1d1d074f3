/*
 * Internal contract listing the parent and child types of a relational object.
 */
using System;

namespace Zenvedex.Database.Tools
{
    internal interface ISqlRelational
    {
        Type[] Parents {get;}
        Type[] Children {get;}
    }
}
