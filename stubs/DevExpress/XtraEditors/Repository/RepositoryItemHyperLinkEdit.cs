// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a HyperLinkEdit.</summary>
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        private static readonly object openLink = new object();

        public RepositoryItemHyperLinkEdit()
        {
            Buttons.Clear();
        }

        /// <summary>Raised (with the editor as sender) when the link is activated.</summary>
        public event OpenLinkEventHandler OpenLink
        {
            add { Events.AddHandler(openLink, value); }
            remove { Events.RemoveHandler(openLink, value); }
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
