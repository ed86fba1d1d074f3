/*
 * Carries an item that is about to be removed, plus a Cancel flag that starts false unless the
 * second constructor sets it; Cancel's public setter lets handlers change it afterwards.
 */
using System;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    public class RemovingItemEventArgs : EventArgs
    {
        public object Item { get; private set; }
        public bool Cancel { get; set; }

        public RemovingItemEventArgs(object item)
        {
            this.Item = item;
            this.Cancel = false;
        }

        public RemovingItemEventArgs(object item, bool cancel)
            : this(item)
        {
            this.Cancel = cancel;
        }
    }
    public delegate void RemovingItemHandler(object sender, RemovingItemEventArgs e);
}
