using System.Data;

namespace Zenvedex.Data.Resources
{
    /// <summary>
    /// The lookups of the program: table "lookUpRef", one row a lookup (id, the table and columns
    /// it reads, its clause and order).
    /// </summary>
    public class lookUpInfoSet : DataSet
    {
        public lookUpInfoSet()
        {
            DataSetName = "lookUpInfoSet";
            DataTable lookUpRef = Tables.Add("lookUpRef");
            DataColumn id = lookUpRef.Columns.Add("id", typeof(int));
            lookUpRef.Columns.Add("tableName", typeof(string));
            lookUpRef.Columns.Add("columnName", typeof(string));
            lookUpRef.Columns.Add("deCodeColumnName", typeof(string));
            lookUpRef.Columns.Add("clause", typeof(string));
            lookUpRef.Columns.Add("orderBy", typeof(string));
            lookUpRef.PrimaryKey = new[] { id };
        }
    }
}
