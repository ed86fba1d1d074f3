// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor with a drop-down (popup) window.</summary>
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase()
        {
        }

        public override string EditorTypeName
        {
            get { return "PopupBaseEdit"; }
        }
    }

    /// <summary>Settings of a ComboBoxEdit: the list items, sorting and auto completion.</summary>
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        private readonly ComboBoxItemCollection items = new ComboBoxItemCollection();
        private bool sorted;

        public RepositoryItemComboBox()
        {
            Buttons.Clear();
            Buttons.AddDefaultButton(new EditorButton(ButtonPredefines.Combo));
            AutoComplete = true;
            items.Changed += (s, e) => OnItemsChanged();
        }

        public override string EditorTypeName
        {
            get { return "ComboBoxEdit"; }
        }

        public ComboBoxItemCollection Items
        {
            get { return items; }
        }

        /// <summary>Typing completes the text with the first matching item.</summary>
        public bool AutoComplete { get; set; }

        /// <summary>The drop-down list shows the items in alphabetical order.</summary>
        public bool Sorted
        {
            get { return sorted; }
            set
            {
                sorted = value;
                OnPropertiesChanged();
            }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemComboBox source = item as RepositoryItemComboBox;
                if (source != null)
                {
                    items.Assign(source.items);
                    AutoComplete = source.AutoComplete;
                    sorted = source.sorted;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        private void OnItemsChanged()
        {
            ComboBoxEdit owner = OwnerEdit as ComboBoxEdit;
            if (owner != null)
            {
                owner.OnItemsChanged();
            }
        }
    }
}
