// Stand-in for the ActiveX interop assembly AxATViewerXControl (a licensed document viewer), written
// from this project's callers; not that control's code. The viewer needs a licence key that this
// stand-in cannot verify, so Open always refuses and the viewer shows nothing.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxATViewerXControl
{
    public class AxATViewerX : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public bool CtlVisible { get; set; }
        public string LicenseKey { get; set; }

        public void Open(string fileName)
        {
            throw new InvalidOperationException("The viewer's licence key could not be verified.");
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
