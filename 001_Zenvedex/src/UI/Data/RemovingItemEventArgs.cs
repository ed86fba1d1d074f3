using System;
using System.Security.Permissions;

namespace Zenvedex.UI.Data {
    /// <summary>
    /// Envent args used when calling the RemovingItem event call.
    /// </summary>
    public class RemovingItemEventArgs : System.EventArgs {

        /// <summary>
        /// Gets the item that is attmepting to be removed.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets or sets the a value indicating whether the binding sourcse should try to cancel the remove.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Initializes and instance of the <see cref="RemovingItemEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item that is going to be removed.</param>
        public RemovingItemEventArgs(object item) {
            this.Item = item;
            this.Cancel = false;
        }

        /// <summary>
        /// Initializes and instance of the <see cref="RemovingItemEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item that is going to be remved.</param>
        /// <param name="cancel"><value>true</value> if the removal should be cancelled, otherwise <value>false</value></param>
        public RemovingItemEventArgs(object item, bool cancel)
            : this(item) {
            this.Cancel = cancel;
        }
    }
}
