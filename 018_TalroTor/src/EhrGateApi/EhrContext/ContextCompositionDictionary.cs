/*
 * Keeps a bindable list of ContextComposition wrappers, one per VersionedComposition in a
 * VersionedCompositionList. It also exposes that list as a dictionary from uid string to the
 * wrapped composition data. The wrappers are never updated one by one: whenever the source list
 * raises ListChanged, the current wrappers are cleared away and the whole list is rebuilt in
 * source order. Lookups by uid use a property-descriptor search on ObjectId, and the string-keyed
 * members build a HierObjectId from the key and reuse that search. SetVersionedCompositions can
 * point the object at a different source list, moving its single ListChanged subscription along.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;
using System.Collections;
using TalroTor.OpenEhrV1.Support.Identification;
using System.Windows.Forms;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// Context level object to get access to the underlying Versioned Composition.
    /// Once this objects initialized, the Composition UID is fixed.
    /// </summary>
    public class ContextCompositionDictionary : 
        BindingListView<ContextComposition>,
        IList,
        ITypedList,
        IDictionary<string, IComposition>
    {
        #region private fields
        /// <summary>
        /// Source list that the wrappers mirror. It is replaced only through
        /// SetVersionedCompositions.
        /// </summary>
        VersionedCompositionList versionedCompositionList;
        /// <summary>
        /// Created on the first SetVersionedCompositions call. After that it is non-null, which is
        /// how later calls know there is an old subscription to remove.
        /// </summary>
        ListChangedEventHandler listChangedEventhandler;
        #endregion

        #region constructors and finalizer

        internal ContextCompositionDictionary(VersionedCompositionList versionedCompositionList)
        {
            SetVersionedCompositions(versionedCompositionList);
        }

        #endregion

        #region internal interfaces

        /// <summary>
        /// Steps run in order: detach from the previous source if there is one, attach to the new
        /// one, then clear and repopulate. Clearing first matters because
        /// PopulateContextCompositions only appends; without it, the old wrappers would stay
        /// alongside the new ones.
        /// </summary>
        internal void SetVersionedCompositions(VersionedCompositionList versionedCompositionList)
        {
            Check.Require(versionedCompositionList != null, "versionedCompositionList must not be null");

            // remove old one if it already exists
            if (listChangedEventhandler != null)
                this.versionedCompositionList.ListChanged -= listChangedEventhandler;
            else
                // create it if it doesn't exist
                listChangedEventhandler = new ListChangedEventHandler(versionedCompositionList_ListChanged);

            this.versionedCompositionList = versionedCompositionList;
            this.versionedCompositionList.ListChanged += listChangedEventhandler;

            this.Clear();
            PopulateContextCompositions();
        }
        #endregion

        #region private stuff
        /// <summary>
        /// Every change kind, even a single ItemChanged, triggers a full rebuild. For example, a
        /// source of 3 compositions with one edited gives 3 wrappers cleared and 3 new wrappers
        /// added.
        /// </summary>
        void versionedCompositionList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // clear the data and recreate it
            this.Clear();
            PopulateContextCompositions();
        }

        /// <summary>
        /// Appends one wrapper per source entry in enumeration order. Right after a rebuild, index
        /// i here therefore matches entry i of the source list.
        /// </summary>
        void PopulateContextCompositions()
        {
            // treat each VersionedComposition as an ordinary object
            foreach(VersionedComposition versionedComposition in versionedCompositionList)
            {
                this.Add(new ContextComposition(versionedComposition));
            }
        }

        /// <summary>
        /// The wrappers cleared away stop listening to their versioned compositions.
        /// </summary>
        protected override void ClearItems()
        {
            // Release runs while the wrappers can still be reached by enumeration. After
            // base.ClearItems they could no longer be found to unsubscribe them.
            foreach (ContextComposition contextComposition in this)
                contextComposition.Release();
            base.ClearItems();
        }

        #endregion


        #region public interfaces


        /// <summary>
        /// Looks up the ObjectId column among the list's item properties by name, ignoring case,
        /// and passes it to FindCore with the uid. The result is the index of the matching wrapper;
        /// Contains treats any negative result as not found.
        /// </summary>
        public int Find(HierObjectId uid)
        {
            Check.Require(uid != null, "uid must not be null");

            // find the index of supplied UID.  This search can be very time consuming.

            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(this);
            PropertyDescriptor prop = props.Find("ObjectId", true);
            int index = FindCore(prop, uid);
            return index;

        }

        /// <summary>
        /// Precondition: the string is not null or empty. It is turned into a HierObjectId, so the
        /// search compares ids rather than raw strings.
        /// </summary>
        public bool Contains(string idValue)
        {
            Check.Require(!string.IsNullOrEmpty(idValue), "ID value must not be null or empty");

            HierObjectId uid = new HierObjectId(idValue);
            return Contains(uid);
        }

        public bool Contains(HierObjectId uid)
        {
            int index = Find(uid);
            if (index < 0)
                return false;
            else
                return true;
        }

        #endregion



        /// <summary>
        /// When a DataRow in DataView is changed
        /// </summary>
        /// <param name="index"></param>
        internal void RowViewChanged(int index)
        {
            // Reports the row at index as changed without altering any item, so bound controls
            // redraw that row.
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }


        #region IList interface

        /// <summary>
        /// A ContextComposition item is looked up directly. Any other value that is not a
        /// HierObjectId becomes null and then fails the uid precondition in Find.
        /// </summary>
        bool IList.Contains(object value)
        {
            Check.Require(value != null, "value must not be null");

            ContextComposition composition = value as ContextComposition;
            if (composition != null)
                return base.Contains(composition);

            HierObjectId objectId = value as HierObjectId;
            return Contains(objectId);
        }
        #endregion

        #region ITypedList interface

        /// <summary>
        /// With no accessors the columns are those of ContextComposition (read from its type
        /// descriptor: Mono's ListBindingHelper describes a Type given to it as System.Type).
        /// Otherwise only the first accessor is used, giving the item properties of its property type.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (listAccessors == null)
                return TypeDescriptor.GetProperties(typeof(ContextComposition));
            else
                return ListBindingHelper.GetListItemProperties(listAccessors[0].PropertyType);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "ContextComposition";
        }
        #endregion

        #region IDictionary<string, IComposition> Members

        void IDictionary<string, IComposition>.Add(string key, IComposition value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Goes through Contains(string), so a null or empty key fails that precondition instead of
        /// returning false.
        /// </summary>
        bool IDictionary<string, IComposition>.ContainsKey(string key)
        {
            return this.Contains(key);
        }

        ICollection<string> IDictionary<string, IComposition>.Keys
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        bool IDictionary<string, IComposition>.Remove(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Any exception thrown while building the id, locating it or reading the item becomes a
        /// false result, with value set to null.
        /// </summary>
        bool IDictionary<string, IComposition>.TryGetValue(string key, out IComposition value)
        {
            try
            {
                int index = Find(new HierObjectId(key));
                value = this[index].Data;
                return true;
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
        }

        ICollection<IComposition> IDictionary<string, IComposition>.Values
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Finds the wrapper whose ObjectId matches the key and returns its Data, which is the
        /// latest composition of the wrapped VersionedComposition.
        /// </summary>
        public IComposition this[string key]
        {
            get
            {
                int index = this.Find(new HierObjectId(key));
                return this[index].Data;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        #region ICollection<KeyValuePair<string,IComposition>> Members

        void ICollection<KeyValuePair<string, IComposition>>.Add(KeyValuePair<string, IComposition> item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void ICollection<KeyValuePair<string, IComposition>>.Clear()
        {
            // Routes to the list's Clear, which clears away the wrappers; the source
            // VersionedCompositionList itself is not touched.
            this.Clear();
        }

        bool ICollection<KeyValuePair<string, IComposition>>.Contains(KeyValuePair<string, IComposition> item)
        {
            // Only the key is compared; the value in the pair is ignored.
            return this.Contains(item.Key);
        }

        void ICollection<KeyValuePair<string, IComposition>>.CopyTo(KeyValuePair<string, IComposition>[] array, int arrayIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        int ICollection<KeyValuePair<string, IComposition>>.Count
        {
            get { return this.Count; }
        }

        bool ICollection<KeyValuePair<string, IComposition>>.IsReadOnly
        {
            get { return this.Items.IsReadOnly; }
        }

        /// <summary>
        /// Removes just the wrapper at the found index. The VersionedComposition stays in the
        /// source list, so the next rebuild triggered by the source brings it back.
        /// </summary>
        bool ICollection<KeyValuePair<string, IComposition>>.Remove(KeyValuePair<string, IComposition> item)
        {
            int index = Find(new HierObjectId(item.Key));
            if (index >= 0)
            {
                this.RemoveItem(index);
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,IComposition>> Members

        IEnumerator<KeyValuePair<string, IComposition>> IEnumerable<KeyValuePair<string, IComposition>>.GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
