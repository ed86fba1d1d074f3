// Stand-in for DevExpress (DevExpress.Accessibility), written from this project's callers; not DevExpress code.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Accessibility
{
    /// <summary>Accessibility type of a button editor registration (the project only names the type).</summary>
    public class ButtonEditAccessible
    {
        public ButtonEditAccessible(RepositoryItem item)
        {
            Item = item;
        }

        public RepositoryItem Item { get; private set; }
    }

    /// <summary>Accessibility type of a popup editor registration (the project only names the type).</summary>
    public class PopupEditAccessible : ButtonEditAccessible
    {
        public PopupEditAccessible(RepositoryItem item)
            : base(item)
        {
        }
    }
}
