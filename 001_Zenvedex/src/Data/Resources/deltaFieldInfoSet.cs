using System.Data;

namespace Zenvedex.Data.Resources
{
    /// <summary>
    /// The field metadata ("delta fields") of the program: table "deltaField", one row a field
    /// (size, decimals, lookup, type, mandatory and disabled flags as 0 or 1, notes).
    /// </summary>
    public class deltaFieldInfoSet : DataSet
    {
        public deltaFieldInfoSet()
        {
            DataSetName = "deltaFieldInfoSet";
            DataTable deltaField = Tables.Add("deltaField");
            DataColumn id = deltaField.Columns.Add("id", typeof(int));
            foreach (string column in new[] { "size", "decimals", "lookup", "type", "systemMandatory", "userMandatory", "systemDisabled", "userDisabled" })
            {
                deltaField.Columns.Add(column, typeof(int));
            }
            deltaField.Columns.Add("notes", typeof(string));
            deltaField.PrimaryKey = new[] { id };
        }
    }
}
