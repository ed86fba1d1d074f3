/*
 * Declares the parent and child types related to an internal SQL object.
 */
using System;

namespace Zenvedex.nTier.VOps.Client.Database.Tools
{
    internal interface ISqlRelational
    {
        Type[] Parents { get; }
        Type[] Children { get; }
    }
}
