using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;

namespace Zenvedex.nTier.VOps.Client.Logging
{
  /// <summary>
  /// Define the User's parameters for the Report on the Log Dialog.
  /// This dialog is purely designed as an API between the programmer and the user for 
  /// the purpose of creating LogReportDialog's.
  /// </summary>
  public partial class DefaultLogReportConfigDialog : ZenvedexDialogBase
  {
    #region Methods

#region Constructor / Destructor    

    /// <summary>
    /// Constructor
    /// </summary>
    public DefaultLogReportConfigDialog ()
    {
      this.InitializeComponent();      
    }
    #endregion

#region Event Handler Methods

    /// <summary>
    /// Event called when the "Show All" checkbox is clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void checkEditAllLogs_CheckedChanged ( object sender, EventArgs e )
    {
      // The date editors are only editable while "Show all logs" is unchecked.
      if( this.checkEditAllLogs.Checked == true ) {
        dateTimeEditFrom.Enabled = false;
        dateTimeEditTo.Enabled = false;
      }
      else {
        dateTimeEditFrom.Enabled = true;
        dateTimeEditTo.Enabled = true;        
      }
    }

    /// <summary>
    /// Bits are Debug 1, Errors 4, Warnings 8; bit 2 is never set here. Debug plus Warnings gives
    /// 9, and nothing checked gives 0.
    /// </summary>
    public uint LogTypeFlags
    {
      get
      {
        uint retVal = 0;
        if( this.cb_LogDebug.Checked == true ) {
          retVal |= 1u;
        }
        if( this.cb_LogErrors.Checked == true ) {
          retVal |= 4u;
        }
        if( this.cb_LogWarnings.Checked == true ) {
          retVal |= 8u;
        }
        return retVal;
      }
    }

    private void DefaultLogReportDialog_Load ( object sender, EventArgs e )
    {
      // The dialog opens with all logs selected, so the handler disables both date editors until
      // the user unchecks it.
      this.checkEditAllLogs.Checked = true;
    }
#endregion

#region Overriden Methods

    /// <summary>
    /// Configuration's dialog's OK button overriden behavior.  Checks to see
    /// if the selected dates are in order.
    /// </summary>
    protected override void OnOkButtonClick ()
    {
      // Basic input validation to ensure 'from' dates are before 'to' dates.
      if( dateTimeEditTo.DateTime < dateTimeEditFrom.DateTime ) {
        UI.Dialogs.UserInteractionDialogs.ShowMessageDialog( "Your from date is after the to date", "Invalid dates specified", MessageBoxButtons.OK, MessageBoxIcon.Error );
        // Setting DialogResult to None keeps the dialog open so the user can correct the dates
        // instead of closing with OK.
        DialogResult = DialogResult.None;
      }
      else
      {
        base.OnOkButtonClick();
      }
    }
#endregion

#endregion

  }
}
