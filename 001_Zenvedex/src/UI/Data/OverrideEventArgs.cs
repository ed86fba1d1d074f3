using System;

namespace Zenvedex.UI.Data {
    /// <summary>
    /// Argements used in override events.
    /// </summary>
    public class OverrideEventArgs : EventArgs {

        /// <summary>
        /// determines if we are to override the value.
        /// </summary>
        public bool Override { get; set; }

        /// <summary>
        /// Determines if we need to cancel all overrides. If set to true other events after this are aborted.
        /// </summary>
        public bool CancelOverride { get; set; }
    }
}
