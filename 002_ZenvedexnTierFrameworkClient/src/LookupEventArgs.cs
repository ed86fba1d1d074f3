/*
 * Event data and a matching handler signature for lookups, carrying a cell's text and the pressed
 * key.
 */
using System;
using System.Windows.Forms;

namespace Zenvedex.nTier.Framework.Client
{
    public class LookupEventArgs : EventArgs
    {
        public string CellValue { get; set; }
        public Keys KeyCode { get; set; }
    }

    public delegate void LookupEventHandler(object sender, LookupEventArgs e);
}
