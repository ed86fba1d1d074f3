/*
 * Reports a failed database action on a named table and, when handled, undoes the work. The
 * constructors record the transaction, the action type and the table name, plus an optional
 * reason. Message returns that reason when one is given, and otherwise builds a generic sentence.
 * Handle rolls the transaction back first, then asks the user whether to send a report.
 */
namespace Zenvedex.Database
{
    using System;
    using System.Data.Common;
    using Zenvedex.Database.Tools;
    using Zenvedex.Runtime;
    using Zenvedex.Runtime.Tools;
    using Zenvedex.UI.Dialogs;
    using System.Windows.Forms;
    using Tools;

    public class TransactionFailedException : ZenvedexException
    {
        private SqlObjectHandler.Type dbAction;
        private string table;
        private System.Data.Common.DbTransaction transaction;
        private string reason;
        

        public TransactionFailedException(DbTransaction trans, SqlObjectHandler.Type type, string tbl)
        {
            this.transaction = trans;
            this.table = tbl;
            this.dbAction = type;
            this.reason = "";
        }

        public TransactionFailedException(DbTransaction trans, SqlObjectHandler.Type type, string tbl, string sReason)
            : this(trans, type, tbl)
        {
            this.reason = sReason;
        }

        public override string Message
        {
            get
            {
                // A null or empty reason, including the empty string set by the shorter
                // constructor, selects the generic text built from the action and the table.
                if (String.IsNullOrEmpty(this.reason))
                {

                    // Every action gets "a", e.g. "a Delete on Orders".
                    return "An error occurred while performing a " + dbAction + " on " + this.table;
                }
                else
                {
                    return this.reason;
                }
            }
        }

        public override void Handle()
        {
            // The rollback runs before the dialog, so the work is undone whether or not the user
            // sends a report; a null transaction skips it.
            if (this.transaction != null)
            {
                this.transaction.Rollback();
            }
            DialogResult result = UserInteractionDialogs.ShowMessageDialog(Message + "\r\nDo you want to send this error message to Contoso Support?",
                "Database Error",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Error);
            if (result == DialogResult.Yes)
            {
                UnhandledExceptionEmailDialog report = new UnhandledExceptionEmailDialog(this.logger.CreateLogReport());
                report.AppName = "TransactionFailedException";
                report.ShowDialog();
            }
        }
    }
}
