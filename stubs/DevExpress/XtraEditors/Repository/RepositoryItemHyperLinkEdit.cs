// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a HyperLinkEdit.</summary>
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        /// <summary>
        /// This stub declares no public OpenLink event, so handlers reach this key only when Assign
        /// copies them from another item, while DevExpress exposes OpenLink for subscribing.
        /// </summary>
        private static readonly object openLink = new object();

        public RepositoryItemHyperLinkEdit()
        {
            Buttons.Clear();
        }

        public override string EditorTypeName
        {
            get { return "HyperLinkEdit"; }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemHyperLinkEdit source = item as RepositoryItemHyperLinkEdit;
                if (source != null)
                {
                    Events.AddHandler(openLink, source.Events[openLink]);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        internal void RaiseOpenLink(OpenLinkEventArgs e)
        {
            OpenLinkEventHandler handler = (OpenLinkEventHandler)Events[openLink];
            if (handler != null)
            {
                handler(OwnerEdit != null ? (object)OwnerEdit : this, e);
            }
        }
    }
}
