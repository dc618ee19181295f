/*
 * Presents an EhrContext as a bindable list of named IBindingList entries: index 0 is a proxy over
 * the context's VersionedCompositions, index 1 a ContextCompositionDictionary, and later entries
 * are proxies added for result sets. When bindable, the view listens to the context's ResultSets
 * changes and adds, re-points or removes those proxies, and listens to a Session's
 * CurrentEhrChanged event to switch to that session's context. A context switch re-points the two
 * fixed entries instead of replacing them, so bindings made to them survive. Dispose detaches the
 * handlers that were attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using DesignByContract;
using TalroTor.EhrGateApi.Security;

namespace TalroTor.EhrGateApi.EhrContext
{
    internal class EhrContextView : BindingListView<KeyValuePair<string, IBindingList>>, IDisposable
    {
        /// <summary>
        /// Both constructors end here. The two fixed entries are added in this order because the
        /// result-set handling assumes they sit at indices 0 and 1 and only touches entries from
        /// index 2 on. For a bindable view this subscribes to ResultSets but only creates the
        /// session handler; attaching it is left to the session constructor or SetSession. A
        /// non-bindable view leaves both handlers null.
        /// </summary>
        private EhrContextView(IConfigurationSource configSource, EhrContext ehrContext, bool bindable)
        {
            Check.Require(ehrContext != null, "ehrContext must not be null");
            Check.Require(configSource != null, "configSource must not be null");

            this.configSource = configSource;
            this.bindable = bindable;

            // cache key property on KeyValuePair
            PropertyDescriptorCollection props =
                TypeDescriptor.GetProperties(typeof(KeyValuePair<string, IBindingList>));
            // Cached so that Find can search entries by key through FindCore without looking up
            // the descriptor on every call.
            keyPropertyDescriptor = props.Find("Key", true);

            this.ehrContext = ehrContext;

            versionedCompositionsProxy = new BindingListProxy(this.ehrContext.VersionedCompositions);
            Add("VersionedCompositions", versionedCompositionsProxy);

            contextCompositions = new ContextCompositionDictionary(this.ehrContext.VersionedCompositions);
            Add("ContextCompositions", contextCompositions);

            if (this.bindable)
            {
                resultSetsChangedEventHandler =
                    new ListChangedEventHandler(ResultSets_ListChanged);
                this.ehrContext.ResultSets.ListChanged += resultSetsChangedEventHandler;
                currentEhrChangedEventHandler =
                    new SessionEventHandler(CurrentEhrChanged);
            }
        }

        // This constructor does not attach Session events (use for unbound lists)
        public EhrContextView(IConfigurationSource configSource, bool bindable)
            : this(configSource, new EhrContext(configSource), bindable)
        {
        }

        // This constructor attaches Session events for auto-binding 
        public EhrContextView(IConfigurationSource configSource,
                              Session session, bool bindable)
            : this(configSource, session.CurrentEhr, bindable)
        {
            // Only a bindable view subscribes and remembers the session. A non-bindable view keeps
            // currentSession null, so a later SetSession with this same session still counts as a
            // change and adopts its current EHR.
            if (bindable)
            {
                session.CurrentEhrChanged += currentEhrChangedEventHandler;
                currentSession = session;
            }
        }

        /// <summary>
        /// Does nothing when given the session already held. Otherwise it unsubscribes from the old
        /// session, adopts the new session's current EHR when it has one (keeping the present
        /// context if not) and subscribes. Passing null detaches and forgets the session but keeps
        /// the current context.
        /// </summary>
        public void SetSession(Session newSession)
        {
            if (!object.ReferenceEquals(newSession, currentSession))
            {
                if (bindable && currentSession != null)
                {
                    currentSession.CurrentEhrChanged -= currentEhrChangedEventHandler;
                }

                if (newSession != null)
                {
                    EhrContext ehrContext;
                    ehrContext = newSession.CurrentEhr;
                    if (ehrContext != null) SetEhrContext(ehrContext);

                    if (bindable)
                    {
                        newSession.CurrentEhrChanged +=
                            currentEhrChangedEventHandler;
                    }
                }
                currentSession = newSession;
            }
        }

        private void ResultSets_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // NewIndex refers to a position in ResultSets, so the new result set is read
                    // from the source list, not from this view.
                    IResultSet rs = ehrContext.ResultSets[e.NewIndex];
                    // A result set that is not an IBindingResultSet is treated as a ResultsTable
                    // and bound through its DefaultView.
                    IBindingList list = rs as IBindingResultSet;
                    if (list == null)
                    {
                        ResultsTable table = rs as ResultsTable;
                        list = table.DefaultView;
                    }

                    // An entry with the same name keeps its proxy and only gets a new Subject, so
                    // controls already bound to that entry stay attached.
                    if (Contains(rs.Name))
                    {
                        BindingListProxy proxy =
                            this[rs.Name] as BindingListProxy;
                        proxy.Subject = list;
                    }
                    else
                    {
                        Add(rs.Name,
                            new BindingListProxy(list));
                    }
                    break;
                // Removes every result-set entry while keeping the two fixed ones; for example,
                // with Count 5 the entry at index 2 is cleared and removed three times. Each proxy
                // is cleared before it leaves the view.
                case ListChangedType.Reset:
                    while (this.Count > 2)
                    {
                        KeyValuePair<string, IBindingList> kvp = this[2];
                        BindingListProxy proxy = kvp.Value as BindingListProxy;
                        proxy.Clear();
                        RemoveAt(2);
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    // Only the first entry whose name is no longer in ResultSets is cleared and
                    // removed from the view.
                    for (int i = 2; i < Count; i++)
                    {
                        KeyValuePair<string, IBindingList> kvp = this[i];
                        if (!ehrContext.ResultSets.Contains(kvp.Key))
                        {
                            BindingListProxy proxy = kvp.Value as BindingListProxy;
                            proxy.Clear();
                            // The loop stops after one removal, since one ItemDeleted notification
                            // reports one removed item.
                            RemoveAt(i);
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Ignores the context already held. The old ResultSets handler is detached before the
        /// field is replaced; otherwise it would stay on the old list. The fixed entries are
        /// re-pointed in place, and the Reset raised on this view tells bound controls to re-read
        /// it.
        /// </summary>
        public void SetEhrContext(EhrContext ehrContext)
        {
            Check.Require(ehrContext != null, "ehrContext must not be null");

            if (!object.ReferenceEquals(this.ehrContext, ehrContext))
            {
                if (bindable) this.ehrContext.ResultSets.ListChanged -= resultSetsChangedEventHandler;
                this.ehrContext = ehrContext;
                versionedCompositionsProxy.Subject = this.ehrContext.VersionedCompositions;
                contextCompositions.SetVersionedCompositions(
                    this.ehrContext.VersionedCompositions);
                if (bindable)
                {
                    this.ehrContext.ResultSets.ListChanged += resultSetsChangedEventHandler;
                    // notify data bindings that we've replaced the underlying data source
                    OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
            }
        }

        /// <summary>
        /// Wraps a name and list into the pair type the base list stores.
        /// </summary>
        private void Add(string name, IBindingList list)
        {
            Add(new KeyValuePair<string, IBindingList>(name, list));
        }

        /// <summary>
        /// Read through the current context, so the instance returned changes after SetEhrContext,
        /// unlike ContextCompositions, which keeps one dictionary and re-points it.
        /// </summary>
        public VersionedCompositionList ContextVersions
        {
            get
            {
                return ehrContext.VersionedCompositions;
            }
        }

        public ContextCompositionDictionary ContextCompositions
        {
            get
            {
                return contextCompositions;
            }
        }

        public ResultSetList ResultSets
        {
            get
            {
                return ehrContext.ResultSets;
            }
        }

        internal EhrContext Context
        {
            get
            {
                return ehrContext;
            }
        }

        /// <summary>
        /// Returns the index of an entry whose key equals name, or a negative value when there is
        /// none. The non-empty check applies to Contains, Remove and the indexer too, since they
        /// all call this.
        /// </summary>
        public int Find(string name)
        {
            Check.Require(!string.IsNullOrEmpty(name), "name must not be null or empty");
            return FindCore(keyPropertyDescriptor, name);
        }

        public bool Contains(string name)
        {
            int index = Find(name);
            return index >= 0;
        }

        public void Remove(string name)
        {
            int index = Find(name);
            // An unknown name is ignored rather than reported.
            if (index >= 0) RemoveItem(index);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// </summary>
        public IBindingList this[string name]
        {
            get
            {
                int index = Find(name);
                if (index < 0)
                {
                    return null;
                }
                return this[index].Value;
            }
        }

        Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configSource;
        EhrContext ehrContext;
        ContextCompositionDictionary contextCompositions;
        BindingListProxy versionedCompositionsProxy;
        ListChangedEventHandler resultSetsChangedEventHandler;
        SessionEventHandler currentEhrChangedEventHandler;
        PropertyDescriptor keyPropertyDescriptor;
        Session currentSession;

        /// <summary>
        /// Keeps the view on the session's current EHR. When the session has none, a fresh
        /// EhrContext built from the stored configuration source is used, so the view never holds a
        /// null context.
        /// </summary>
        public void CurrentEhrChanged(object sender, EventArgs args)
        {
            Session session = sender as Session;

            Check.Require(sender != null, "Sender must be type Session");


            EhrContext ehrContext;
            ehrContext = session.CurrentEhr;
            if (ehrContext != null)
            {
                SetEhrContext(ehrContext);
            }

            //If there was no session set yet, initialize it with
            //an empty state.
            else
            {
                SetEhrContext(new EhrContext(configSource));
            }
        }

        #region IDisposable implementation

        /// <summary>
        /// Set once by the constructor; it decides whether handlers are attached and therefore
        /// whether Dispose and SetSession detach them.
        /// </summary>
        bool bindable = true;

        /// <summary>
        /// Detaches the ResultSets handler from whichever context is current and the session
        /// handler from the remembered session. A non-bindable view attached nothing, so there is
        /// nothing to undo.
        /// </summary>
        public void Dispose()
        {
            if (bindable)
            {
                ehrContext.ResultSets.ListChanged -= resultSetsChangedEventHandler;
                if (currentSession != null)
                {
                    currentSession.CurrentEhrChanged -= currentEhrChangedEventHandler;
                    currentSession = null;
                }
            }
        }

        #endregion

    }


}
