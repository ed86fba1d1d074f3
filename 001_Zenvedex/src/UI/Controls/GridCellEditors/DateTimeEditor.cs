using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

namespace Zenvedex.UI.Controls.GridCellEditors {
  /// <summary>
  /// A DateTimeEdit that reports this editor's registered name, so the grid pairs it with
  /// RepositoryItemDateTimeEditor.
  /// </summary>
  public class DateTimeEditor : DateTimeEdit 
  {
    #region Constructor

    /// <summary>
    /// Initializes the new instance of DateTimeEditor class
    /// </summary>
    public DateTimeEditor() 
      : base() 
    {      
    }

    #endregion    
    

    /// <summary>
    /// Returns editor type name
    /// </summary>
    public override string EditorTypeName 
    {
      get { return RepositoryItemDateTimeEditor.EditorName; }
    }
  }
}
