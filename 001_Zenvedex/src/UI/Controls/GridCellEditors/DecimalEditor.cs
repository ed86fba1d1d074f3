/*
 * Decimal cell editor whose static constructor registers its repository item, so the grid's editor
 * registry knows it before use.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Zenvedex.Data.Types;
using static Zenvedex.Data.Lookup;
using Zenvedex.Data;

namespace Zenvedex.UI.Controls.GridCellEditors {
  /// <summary>
  /// Decimal editor  
  /// </summary>
  public class DecimalEditor : Decimal {
    static DecimalEditor() {
      RepositoryItemDecimalEditor.Register();
    }
    public DecimalEditor() : base() { }

     
  }
}
