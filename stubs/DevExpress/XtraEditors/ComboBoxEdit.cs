// Stand-in for DevExpress (DevExpress.XtraEditors), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A combo box: Properties.Items are offered in a drop-down list; the selected item is the
    /// EditValue. SelectedIndex follows EditValue (typed text selects the item with that text).
    /// </summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        private const int NoIndex = -2;

        private int selectedIndex = -1;
        private int indexBeingSet = NoIndex;
        private bool autoCompletePending;

        public ComboBoxEdit()
        {
        }

        public event EventHandler SelectedIndexChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemComboBox Properties
        {
            get { return base.Properties as RepositoryItemComboBox; }
        }

        public override string EditorTypeName
        {
            get { return "ComboBoxEdit"; }
        }

        /// <summary>Index of the selected item in Properties.Items, -1 if none. Out-of-range values are ignored.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                ComboBoxItemCollection items = Items;
                if (value < -1 || items == null || value >= items.Count)
                {
                    return;
                }
                object item = value < 0 ? null : items[value];
                indexBeingSet = value;
                try
                {
                    EditValue = item;
                }
                finally
                {
                    indexBeingSet = NoIndex;
                }
                if (Equals(fEditValue, item))
                {
                    SetSelectedIndex(value);
                }
            }
        }

        /// <summary>The selected item; setting it sets EditValue.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedItem
        {
            get
            {
                ComboBoxItemCollection items = Items;
                return items != null && selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null;
            }
            set
            {
                EditValue = value;
                SetSelectedIndex(FindItemIndex(fEditValue));
            }
        }

        private ComboBoxItemCollection Items
        {
            get
            {
                RepositoryItemComboBox item = base.Properties as RepositoryItemComboBox;
                return item != null ? item.Items : null;
            }
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            EventHandler handler = SelectedIndexChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            autoCompletePending = !e.Handled && !char.IsControl(e.KeyChar);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || IsPopupOpen || e.Alt || e.Control)
            {
                return;
            }
            ComboBoxItemCollection items = Items;
            if (items == null || items.Count == 0 || base.Properties.ReadOnly)
            {
                return;
            }
            if (e.KeyCode == Keys.Down)
            {
                SelectedIndex = Math.Min(items.Count - 1, selectedIndex + 1);
                SelectAll();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                SelectedIndex = Math.Max(0, selectedIndex - 1);
                SelectAll();
                e.Handled = true;
            }
        }

        internal override PopupBaseForm CreatePopupForm()
        {
            return new ComboBoxPopupForm(this);
        }

        internal override void OnEditValueChanged()
        {
            int oldIndex = selectedIndex;
            selectedIndex = indexBeingSet != NoIndex ? indexBeingSet : FindItemIndex(fEditValue);
            base.OnEditValueChanged();
            if (selectedIndex != oldIndex)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
            }
            if (autoCompletePending)
            {
                autoCompletePending = false;
                if (IsTyping)
                {
                    AutoCompleteTypedText();
                }
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (MaskBoxControl != null)
            {
                OnItemsChanged();
            }
        }

        /// <summary>Called when Properties.Items changed: re-finds the selected item.</summary>
        internal void OnItemsChanged()
        {
            RepositoryItemComboBox item = base.Properties as RepositoryItemComboBox;
            if (item == null || item.IsLockUpdate)
            {
                return;
            }
            SetSelectedIndex(FindItemIndex(fEditValue));
            ComboBoxPopupForm popup = PopupForm as ComboBoxPopupForm;
            if (popup != null && popup.Visible)
            {
                popup.PreparePopup();
            }
        }

        /// <summary>Selects an item picked in the drop-down list.</summary>
        internal void SelectFromPopup(int index)
        {
            ClosePopup();
            SelectedIndex = index;
            if (CanFocus)
            {
                Focus();
            }
            SelectAll();
        }

        private void SetSelectedIndex(int index)
        {
            if (index != selectedIndex)
            {
                selectedIndex = index;
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        private int FindItemIndex(object value)
        {
            ComboBoxItemCollection items = Items;
            if (value == null || items == null)
            {
                return -1;
            }
            int index = items.IndexOf(value);
            if (index < 0 && value is string)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] != null && string.Equals(items[i].ToString(), (string)value, StringComparison.Ordinal))
                    {
                        return i;
                    }
                }
            }
            return index;
        }

        /// <summary>Completes typed text with the first item starting with it (Properties.AutoComplete).</summary>
        private void AutoCompleteTypedText()
        {
            RepositoryItemComboBox item = base.Properties as RepositoryItemComboBox;
            System.Windows.Forms.TextBox box = MaskBoxControl;
            if (item == null || !item.AutoComplete || !IsMaskBoxInUse || !AllowTyping)
            {
                return;
            }
            string typed = box.Text;
            if (typed.Length == 0 || box.SelectionStart != typed.Length)
            {
                return;
            }
            for (int i = 0; i < item.Items.Count; i++)
            {
                string text = item.Items[i] == null ? string.Empty : item.Items[i].ToString();
                if (text.Length > typed.Length && text.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase))
                {
                    BeginInvokeIfPossible(delegate
                    {
                        if (box.Text != typed)
                        {
                            return;
                        }
                        SelectedIndex = i;
                        box.Select(typed.Length, Math.Max(0, box.Text.Length - typed.Length));
                    });
                    return;
                }
            }
        }

        private void BeginInvokeIfPossible(MethodInvoker action)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>The drop-down list of a ComboBoxEdit.</summary>
        private sealed class ComboBoxPopupForm : PopupBaseForm
        {
            private const int MaxVisibleItems = 8;

            private readonly ComboBoxEdit edit;
            private readonly ListBox list;
            private readonly List<int> itemIndexes = new List<int>();

            public ComboBoxPopupForm(ComboBoxEdit edit)
                : base(edit)
            {
                this.edit = edit;
                list = new ListBox();
                list.Dock = DockStyle.Fill;
                list.IntegralHeight = false;
                list.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                list.MouseClick += (s, e) =>
                {
                    int row = list.IndexFromPoint(e.Location);
                    if (row >= 0)
                    {
                        Accept(row);
                    }
                };
                list.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter && list.SelectedIndex >= 0)
                    {
                        Accept(list.SelectedIndex);
                        e.Handled = true;
                    }
                };
                Controls.Add(list);
            }

            internal override void PreparePopup()
            {
                RepositoryItemComboBox item = edit.Properties;
                list.BeginUpdate();
                list.Items.Clear();
                itemIndexes.Clear();
                if (item != null)
                {
                    for (int i = 0; i < item.Items.Count; i++)
                    {
                        itemIndexes.Add(i);
                    }
                    if (item.Sorted)
                    {
                        itemIndexes.Sort((a, b) => string.Compare(Convert.ToString(item.Items[a]), Convert.ToString(item.Items[b]), StringComparison.CurrentCulture));
                    }
                    foreach (int index in itemIndexes)
                    {
                        list.Items.Add(Convert.ToString(item.Items[index]));
                    }
                }
                list.SelectedIndex = itemIndexes.IndexOf(edit.SelectedIndex);
                list.EndUpdate();
                list.Font = edit.Font;
                int rows = Math.Max(1, Math.Min(MaxVisibleItems, list.Items.Count));
                Height = rows * list.ItemHeight + 4;
            }

            internal override bool ProcessNavigationKey(Keys key)
            {
                int count = list.Items.Count;
                if (count == 0)
                {
                    return false;
                }
                int current = list.SelectedIndex;
                switch (key)
                {
                    case Keys.Down:
                        list.SelectedIndex = Math.Min(count - 1, current + 1);
                        return true;
                    case Keys.Up:
                        list.SelectedIndex = Math.Max(0, current - 1);
                        return true;
                    case Keys.PageDown:
                        list.SelectedIndex = Math.Min(count - 1, current + MaxVisibleItems);
                        return true;
                    case Keys.PageUp:
                        list.SelectedIndex = Math.Max(0, current - MaxVisibleItems);
                        return true;
                    case Keys.Enter:
                        if (current >= 0)
                        {
                            Accept(current);
                            return true;
                        }
                        return false;
                    default:
                        return false;
                }
            }

            private void Accept(int row)
            {
                if (row >= 0 && row < itemIndexes.Count)
                {
                    edit.SelectFromPopup(itemIndexes[row]);
                }
            }
        }
    }

    /// <summary>Used by this project's designer code as "DevExpress.XtraEditors.ComboBox": a ComboBoxEdit.</summary>
    public class ComboBox : ComboBoxEdit
    {
        public ComboBox()
        {
        }
    }
}
