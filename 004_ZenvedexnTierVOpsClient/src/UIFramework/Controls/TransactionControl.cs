/*
 * Extends the framework TransactionControl so a wait cursor shows from construction until the Load
 * event, when the default cursor comes back. Both constructors set the cursor and subscribe the
 * handler; the second also passes a message controller to the base.
 */
using System;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Client.Controls;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
  public class TransactionControl : Zenvedex.nTier.Framework.Client.Controls.TransactionControl
  {

    public TransactionControl()
    {
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      this.Load += new EventHandler(TransactionControl_Load);
    }

    public TransactionControl(MessageController controller) : base (controller)
    {
      Cursor.Current = Cursors.WaitCursor;
      this.Load += new EventHandler(TransactionControl_Load);
    }

    void TransactionControl_Load(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.Default;
    }
  }
}
