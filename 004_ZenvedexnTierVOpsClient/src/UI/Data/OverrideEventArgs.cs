/*
 * Carries two settable flags, Override and CancelOverride, to handlers whose signature is declared
 * by OverrideChangedDelegate.
 */
using System;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.UI.Controls;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    public class OverrideEventArgs : EventArgs
    {
        public bool Override { get; set; }
        public bool CancelOverride { get; set; }
    }
    public delegate void OverrideChangedDelegate(object sender, OverrideEventArgs e);
}
