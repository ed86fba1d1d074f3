
/*
 * Pairs a column name with a .NET composite format string for displaying that column's total. Both
 * values are fixed at construction and read-only afterwards.
 */
namespace Zenvedex.nTier.Framework.Client.Common
{
    public class TotalColumnFormat
    {
        private string columnName;
        private string columnFormat;

        public TotalColumnFormat(string columnName)
        {
            this.columnName = columnName;
            // This shows a number with group separators and two decimals, e.g. 1234.5 as 1,234.50
            // in an English culture.
            this.columnFormat = "{0:n2}"; // default
        }

        public TotalColumnFormat(string columnName, string columnFormat)
        {
            this.columnName = columnName;
            this.columnFormat = columnFormat;
        }

        public string ColumnName
        {
            get
            {
                return columnName;
            }
        }

        public string ColumnFormat
        {
            get
            {
                return columnFormat;
            }
        }
    }
}
