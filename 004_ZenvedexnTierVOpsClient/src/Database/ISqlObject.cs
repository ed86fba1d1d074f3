/*
 * Declares a table-backed object that can commit, delete or reload itself and reports its table
 * name, whether it is new, and its changed properties.
 */
using System.Data.Common;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using ChangedPropertyCollection = Zenvedex.Database.Tools.ChangedPropertyCollection;

namespace Zenvedex.nTier.VOps.Client.Database
{
    public interface ISqlObject
    {
        void Commit(DbCommand cmdOrNull);
        void Delete(DbCommand cmdOrNull);
        void ReloadAllData();

        string TableName { get; }
        bool NewObject { get; }

        ChangedPropertyCollection ChangedProperties { get; }
    }
}
