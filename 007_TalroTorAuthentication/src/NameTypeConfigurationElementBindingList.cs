/*
 * Adapts the configuration collection of named, typed elements to IBindingList, so data-binding
 * consumers can list, add and replace entries. Additions made through the two BaseAdd overrides
 * raise ListChanged with ItemAdded and the element's index. AddNew creates and appends a fresh
 * element, and the IList and ICollection members forward to the underlying collection.
 * SupportsSorting and SupportsSearching report false, while SupportsChangeNotification reports
 * true.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Represents a collection of <see cref="NameTypeConfigurationElement"/> objects that are stored in <see cref="SerializableConfigurationSection"/>.
    /// </summary>
    public class NameTypeConfigurationElementBindingList<T> : NameTypeConfigurationElementCollection<T>, IBindingList where T : NameTypeConfigurationElement, new()
    {
        #region IBindingList Members
        private ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

        /// <summary>
        /// Adds first and looks the element up afterwards, so the ItemAdded index is where the
        /// collection actually placed it and listeners already find the element present.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            base.BaseAdd(element);
            int index = this.BaseIndexOf(element);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        /// <summary>
        /// Raises ItemAdded with the caller's index. The IList indexer setter also passes through
        /// here after removing the old element.
        /// </summary>
        protected override void BaseAdd(int index, ConfigurationElement element)
        {
            base.BaseAdd(index, element);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds the element through CreateNewElement, adds it and returns it, so a binding
        /// control can edit the new row.
        /// </summary>
        object IBindingList.AddNew()
        {
            T element = CreateNewElement() as T;
            this.Add(element);
            return element;
        }

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowNew
        {
            get { return true; }
        }

        bool IBindingList.AllowRemove
        {
            get { return true; }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IBindingList.IsSorted
        {
            get { return false; }
        }

        /// <summary>
        /// Backing delegate for the explicitly implemented ListChanged event. It stays null until a
        /// subscriber attaches, which is why OnListChanged checks it.
        /// </summary>
        private event ListChangedEventHandler onListChanged;
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add { onListChanged += value; }
            remove { onListChanged -= value; }
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IBindingList.RemoveSort()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }
        #endregion
        #region OnListChanged

        /// <summary>
        /// Raises ListChanged to the attached subscribers and does nothing when there are none.
        /// Subclasses can override it to change or extend the notification.
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs ev)
        {
            if (onListChanged != null)
            {
                onListChanged(this, ev);
            }
        }
        #endregion
        #region IList Members

        /// <summary>
        /// Returns Count - 1 on the basis that the new element is last: with two elements, adding a
        /// third returns 2. A value that is not a T reaches Add as null because of the as cast.
        /// </summary>
        int IList.Add(object value)
        {
            this.Add(value as T);
            return this.Count - 1;
        }

        void IList.Clear()
        {
            this.Clear();
        }

        bool IList.Contains(object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// A value that is not a T becomes null before BaseIndexOf is called.
        /// </summary>
        int IList.IndexOf(object value)
        {
            return this.BaseIndexOf(value as T);
        }

        void IList.Insert(int index, object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IList.IsFixedSize
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Reports the configuration element's own read-only state as kept by the configuration
        /// system.
        /// </summary>
        bool IList.IsReadOnly
        {
            get { return base.IsReadOnly(); }
        }

        void IList.Remove(object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IList.RemoveAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reading returns the element at index through Get. Writing removes the element at index
        /// and adds the new value at the same position, so listeners get an ItemAdded notification
        /// for that index and none for the removal.
        /// </summary>
        object IList.this[int index]
        {
            get { return this.Get(index); }
            set
            {
                this.BaseRemoveAt(index);
                this.BaseAdd(index, value as T);
            }
        }
        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies the caller's array into a temporary ConfigurationElement array, writes this
        /// collection into it starting at index, then copies the whole array back. Entries outside
        /// the written range keep their values. Items in array that are not ConfigurationElements
        /// make the first copy fail.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            ConfigurationElement[] elements = new ConfigurationElement[array.Length];
            array.CopyTo(elements, 0);
            this.CopyTo(elements, index);
            elements.CopyTo(array, 0);
        }

        int ICollection.Count
        {
            get { return this.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return base.IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return this.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Hands out the collection's own enumerator, so non-generic enumeration yields the same
        /// elements in the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
