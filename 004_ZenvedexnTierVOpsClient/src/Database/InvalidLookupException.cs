/*
 * An exception that records the table a lookup failed in, builds its message from that table name,
 * and in Handle shows that message in a modal error dialog with an OK button.
 */
using System.Windows.Forms;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Logging;

namespace Zenvedex.nTier.VOps.Client.Database
{
    public class InvalidLookupException : ZenvedexException
    {
        string tableName;
        public InvalidLookupException(string sTableName)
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

        override public void Handle()
        {
            MessageBox.Show(this.Message, "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


    }
}
