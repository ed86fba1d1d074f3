// Stand-in for DevExpress (DevExpress.XtraEditors.Controls), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The items of a combo box (any objects; shown with ToString()).</summary>
    public class ComboBoxItemCollection : IList
    {
        private readonly List<object> items = new List<object>();
        private int updateCount;

        /// <summary>Raised after the list changed (not inside BeginUpdate/EndUpdate).</summary>
        internal event EventHandler Changed;

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
            set
            {
                items[index] = value;
                OnChanged();
            }
        }

        public int Add(object item)
        {
            items.Add(item);
            OnChanged();
            return items.Count - 1;
        }

        public void Insert(int index, object item)
        {
            items.Insert(index, item);
            OnChanged();
        }

        public void Remove(object item)
        {
            if (items.Remove(item))
            {
                OnChanged();
            }
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            items.Clear();
            OnChanged();
        }

        public int IndexOf(object item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(object item)
        {
            return items.Contains(item);
        }

        public void Assign(ComboBoxItemCollection source)
        {
            if (source == null || source == this)
            {
                return;
            }
            items.Clear();
            items.AddRange(source.items);
            OnChanged();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        private void OnChanged()
        {
            if (updateCount > 0)
            {
                return;
            }
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
