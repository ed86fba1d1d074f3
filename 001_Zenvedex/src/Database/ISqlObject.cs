using System.Data.Common;
using Zenvedex.Database.Tools;

namespace Zenvedex.Database
{
    /// <summary>
    /// A database record that can be committed, deleted or reloaded. TableName names the table it
    /// is stored in.
    /// </summary>
    public interface ISqlObject
    {
        /// <summary>
        /// Commits the record to the database, using cmdOrNull if supplied.
        /// </summary>
        void Commit(DbCommand cmdOrNull);

        /// <summary>
        /// Deletes the record from the database, using cmdOrNull if supplied.
        /// </summary>
        void Delete(DbCommand cmdOrNull);

        /// <summary>
        /// Reloads all the data from the database, losing any changes.
        /// </summary>
        void ReloadAllData();

        string TableName {get;}
        bool NewObject {get;}
        ChangedPropertyCollection ChangedProperties {get;}
    }
}
