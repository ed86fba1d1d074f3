/*
 * Wraps a failed database transaction with the action, the table and an optional reason, and
 * handles it by rolling back and reporting to the user. Message uses the reason when one is given
 * and otherwise builds text from the action and table. Handle rolls back the stored transaction if
 * there is one, then shows the message in a yes/no dialog. On yes it opens an email dialog filled
 * with a log report from the base class's logger.
 */
using System.Data.Common;
using System.Windows.Forms;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using System;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;

namespace Zenvedex.nTier.VOps.Client.Database
{
  public class TransactionFailedException : ZenvedexException
  {	
    SqlObjectHandler.Type dbAction;
    string table;
    DbTransaction transaction;
    private string reason;
    
    public TransactionFailedException (DbTransaction trans, SqlObjectHandler.Type type, string tbl)
    {
      transaction = trans;
      table = tbl;
      dbAction = type;
      reason = "";
    }

    /// <summary>
    /// Chains to the first constructor, so reason is set to empty there and then replaced here.
    /// </summary>
    public TransactionFailedException (DbTransaction trans, SqlObjectHandler.Type type, string tbl, string sReason) : this (trans, type, tbl)
    {     
      this.reason = sReason;
    }

    public override string Message
    {
      get
      {          
        // With no reason, the message is built from the action and table, using "a" for every
        // action.
        if (string.IsNullOrEmpty (reason))            
          return "An error occurred while performing a " + dbAction.ToString() + " on " + table;                      
        else
          return reason;        
      }
    }

    public override void Handle()
    {
      if (transaction != null)
      {
        // The rollback comes before the dialog, so the transaction is undone whether or not the
        // user sends the report.
        transaction.Rollback();
      }

      DialogResult result = UserInteractionDialogs.ShowMessageDialog (Message + "\r\nDo you want to send this error message to Globex Support?", 
        "Database Error", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);

      if (result == DialogResult.Yes)
      {
        UnhandledExceptionEmailDialog dialog = new UnhandledExceptionEmailDialog(logger.CreateLogReport ());
        dialog.AppName = "TransactionFailedException";
        dialog.ShowDialog();
      }
    }
  }
}
