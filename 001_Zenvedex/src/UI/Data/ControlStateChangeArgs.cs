using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenvedex.UI.Data {
    /// <summary>
    /// Argement for controls state change
    /// </summary>
    public class ControlStateChangeArgs : HandledEventArgs {

        private List<Control> ignoreControls;

        /// <summary>
        /// The list is created here and its setter is private, so handlers can always add to it
        /// without a null check.
        /// </summary>
        public ControlStateChangeArgs() {
            IgnoreControls = new List<Control>();
        }

        /// <summary>
        /// Enabled state applied to control
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// List of controls that are not to have the state applied to
        /// </summary>
        public List<Control> IgnoreControls {
            get { return ignoreControls; }
            private set { ignoreControls = value; }
        }
    }
}
