/*
 * Stands between data-bound controls and an IBindingList that can be swapped at run time. Members
 * of IBindingList, IList, ICollection, IEnumerable and ITypedList are forwarded to the current
 * subject, so callers see its contents and capabilities. The proxy subscribes one stored handler
 * to the subject's ListChanged and re-raises each event to its own listeners, with itself as
 * sender. Replacing the subject through the internal Subject property moves that subscription to
 * the new list and raises a Reset. Bound controls can therefore keep one data source while the
 * list behind it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using DesignByContract;
using System.Windows.Forms;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// Forwards IBindingList, IList and ITypedList calls to a subject list 
    /// that can be replaced, and re-raises the subject's ListChanged events.
    /// </summary>
    public class BindingListProxy: 
        IBindingList,
        IList,
        ICollection,
        IEnumerable,
        ITypedList
    {
        /// <summary>
        /// The list that members are forwarded to. It is never null: the constructor and the
        /// Subject setter both require a non-null value.
        /// </summary>
        IBindingList subject;
        /// <summary>
        /// Listeners registered through IBindingList.ListChanged. OnListChanged invokes them.
        /// </summary>
        ListChangedEventHandler onListChanged;
        /// <summary>
        /// Kept so the Subject setter can detach this exact handler from the old list before
        /// attaching it to the new one.
        /// </summary>
        ListChangedEventHandler subjectChangedHandler;
        /// <summary>
        /// Shared Reset event with index -1, raised after each subject swap. It carries no per-call
        /// data, so one instance is reused.
        /// </summary>
        ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

        #region constructor

        /// <summary>
        /// Precondition: list is not null. The subscription made here is the one the Subject setter
        /// later moves to a new list.
        /// </summary>
        public BindingListProxy(IBindingList list)
        {
            Check.Require(list != null, "list must not be null");

            this.subject = list;
            this.subjectChangedHandler = 
                new ListChangedEventHandler(
                subject_ListChanged);
            this.subject.ListChanged += subjectChangedHandler;
        }

        #endregion


        #region subject ListChanged handler

        /// <summary>
        /// Re-raises through OnListChanged, so the event reaches the proxy's listeners with the
        /// proxy as sender, not the subject.
        /// </summary>
        void subject_ListChanged(object sender, ListChangedEventArgs e)
        {
            // forward the event
            this.OnListChanged(e);
        }

        #endregion

        #region internal interfaces

        internal IBindingList Subject
        {
            get { return this.subject; }
            // Order matters here. The handler is removed from the old subject before the field is
            // overwritten; otherwise the old list would keep feeding events into the proxy. The
            // Reset afterwards tells bound controls to drop their positions and re-read
            // everything, since the new list may hold different rows.
            set
            {
                Check.Require(value != null, "value must not be null");

                // change my subject
                subject.ListChanged -= this.subjectChangedHandler;
                this.subject = value;
                subject.ListChanged += this.subjectChangedHandler;

                // raise change event
                OnListChanged(resetEvent);
            }
        }

        #endregion


        #region IBindingList Implementation

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            subject.AddIndex(property);
        }

        object IBindingList.AddNew()
        {
            return subject.AddNew();
        }

        bool IBindingList.AllowEdit
        {
            get { return subject.AllowEdit; }
        }

        bool IBindingList.AllowNew
        {
            get { return subject.AllowNew; }
        }

        bool IBindingList.AllowRemove
        {
            get { return subject.AllowRemove; }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            subject.ApplySort(property, direction);
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return subject.Find(property, key);
        }

        bool IBindingList.IsSorted
        {
            get { return subject.IsSorted; }
        }

        /// <summary>
        /// Listeners attach to the proxy rather than the subject, so their subscriptions survive a
        /// subject swap.
        /// </summary>
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add { onListChanged += value; }
            remove { onListChanged -= value; }
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            subject.RemoveIndex(property);
        }

        void IBindingList.RemoveSort()
        {
            subject.RemoveSort();
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return subject.SortDirection; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return subject.SortProperty; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return subject.SupportsChangeNotification; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return subject.SupportsSearching; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return subject.SupportsSorting; }
        }

        /// <summary>
        /// Passes this as sender. With no listeners attached, the event is dropped.
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs ev)
        {
            if (onListChanged != null)
                onListChanged(this, ev);
        }

        #endregion



        #region IList Implementation

        int IList.Add(object value)
        {
            return subject.Add(value);
        }

        /// <summary>
        /// Public rather than explicit, so it can also be called through the proxy type. For a
        /// DataView, the rows are removed from the view's underlying table, which also removes any
        /// rows the view's filter hides.
        /// </summary>
        public void Clear()
        {
            // clear the whole underlying DataTable 
            // and generate only ONE ListChanged event if subject is a DataView.
            // This is neccessary sometimes to make the grid display cleared
            DataView dv = subject as DataView;
            if (dv != null)
            {
                dv.Table.Rows.Clear();
            }
            else
                // otherwise clearing the whole subject is done
                subject.Clear();
        }

        bool IList.Contains(object value)
        {
            return subject.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return subject.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            subject.Insert(index, value);
        }

        bool IList.IsFixedSize
        {
            get { return subject.IsFixedSize; }
        }

        bool IList.IsReadOnly
        {
            get { return subject.IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            subject.Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            subject.RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return subject[index];
            }
            set
            {
                subject[index] = value;
            }
        }

        
        #endregion


        #region ICollection Implementation

        void ICollection.CopyTo(Array array, int index)
        {
            subject.CopyTo(array, index);
        }

        int ICollection.Count
        {
            get { return subject.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return subject.IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return subject.SyncRoot; }
        }
        #endregion

        #region IEnumerable Implementation

        IEnumerator IEnumerable.GetEnumerator()
        {
            return subject.GetEnumerator();
        }

        #endregion


        #region ITypedList Implementation

        /// <summary>
        /// Item properties come from whichever list is the subject now, so the columns change when
        /// the subject is replaced.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // presumably a property trace as 
            // [Property1, Property2, Property3...]
            // is passed in
            return ListBindingHelper.GetListItemProperties(this.subject, listAccessors);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            // return the subject list name if listAccessors is null.
            // Otherwise try to find a list indicated by listAccessors
            return ListBindingHelper.GetListName(this.subject, listAccessors);
        }

        #endregion
    }
}
