/*
 * Exception for a lookup value that is missing from a named table; its Message names that table.
 */
using System.Windows.Forms;
using Zenvedex.Runtime;

namespace Zenvedex.Database
{
    public class InvalidLookupException : ZenvedexException
    {
        private string tableName;

        public InvalidLookupException(string sTableName)
            : base()
        {
            tableName = sTableName;
        }

        public override string Message
        {
            get
            {
                return "The given lookup value was not found in table " + tableName;
            }
        }

        public override void Handle()
        {
            // Handle shows that message in a modal error box with an OK button.
            MessageBox.Show(this.Message, "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
