using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using DesignByContract;
using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.Common.Caching;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// Manage different EhrContext Instances
    /// </summary>
    internal class EhrContextManager
    {
        #region private fields
        private Microsoft.Practices.EnterpriseLibrary.Caching.CacheManager ehrContextCacheManager;
        #endregion

        #region internal interfaces

        /// <summary>
        /// "Singleton" of EhrContextManager design pattern
        /// </summary>
        public static EhrContextManager Instance
        {
            // Double-checked locking; the volatile field ensures the second check sees a fully
            // constructed instance.
            get
            {
                if (instance == null)
                {
                    lock (ehrContextManagerLock)
                    {
                        if (instance == null)
                            instance = new EhrContextManager();
                    }
                }
                return instance;
            }
        }

        #endregion

        #region private constructs

        private EhrContextManager() 
        {
            // The name must match a cache manager configured for the application, or no manager
            // can be obtained.
            ehrContextCacheManager = CacheFactory.GetCacheManager("EhrContext Cache");
        }

        private static volatile EhrContextManager instance;
        private static volatile object ehrContextManagerLock = new object();
        
        #endregion

        /// <summary>
        /// Removing an id that is not cached does nothing.
        /// </summary>
        internal void RemoveEhrContext(string ehrContextId)
        {
            if (ehrContextCacheManager.Contains(ehrContextId))
                ehrContextCacheManager.Remove(ehrContextId);
        }

        internal bool Has(string ehrContextId)
        {
            return ehrContextCacheManager.Contains(ehrContextId);
        }
 
        /// <summary>
        /// The key is built by EhrContext.EhrContextId, so the session and EHR ids must be the ones
        /// the context was cached under.
        /// </summary>
        internal bool Has(string sessionId, string ehrId)
        {
            return Has(EhrContext.EhrContextId(sessionId, ehrId));
        }

        /// <summary>
        /// Check whether given ehrContext exists within CacheManager
        /// </summary>
        /// <param name="ehrContext"></param>
        /// <returns>true if context exists, false other wise</returns>
        internal bool Has(EhrContext ehrContext)
        {
            return Has(ehrContext.Id);
        }
        
        /// <summary>Use sliding timespan to expire ehr Context </summary>
        /// <param name="ehrContext">EHR context to cache</param>
        /// <param name="timeout">
        /// Time from last right to expire the Ehr Context. 
        /// Each new reading of Ehr Context will prolong expiration time/></param>
        internal void CacheEhrContext(EhrContext ehrContext, TimeSpan timeout)
        {
            Check.Require(ehrContext != null, "EhrContext must not be null");
            Check.Require(timeout != null, "EhrContext timeout must not be null.");

            ehrContextCacheManager.Add(ehrContext.Id, ehrContext,
                CacheItemPriority.Normal, null, new SlidingTime(timeout));
        }


        /// <summary>
        /// Reads a snapshot of the whole cache and returns the EHR id of each context belonging to
        /// the session. The result is in no particular order and empty when the session has none.
        /// </summary>
        internal List<string> Contexts(string sessionId)
        {
            //Hashtable fails the GetKeys method
            Hashtable hash = CacheHelper.GetCurrentCacheState(ehrContextCacheManager);
            List<string> contexts = new List<string>();
            foreach (DictionaryEntry entry in hash)
            {
                Microsoft.Practices.EnterpriseLibrary.Caching.CacheItem item = entry.Value as Microsoft.Practices.EnterpriseLibrary.Caching.CacheItem;
                EhrContext context = item.Value as EhrContext;
                if (context.SessionId == sessionId)
                    contexts.Add(context.EhrIdValue);
            }
            return contexts;
        }

        #region public interfaces

        /// <summary>
        /// Get an EhrContext from cache.
        /// </summary>
        /// <param name="ehrContextId">
        /// The EhrContextID identify a <see>EhrContext</see> object
        /// </param>
        /// <returns>An EhrContext</returns>
        internal EhrContext this[string ehrContextId]
        {
            get
            {
                Check.Require(this.Has(ehrContextId), "The EhrContext " + ehrContextId + "does not exist.");

                // GetData counts as a read, so it prolongs the context's sliding expiration.
                return ehrContextCacheManager.GetData(ehrContextId) as EhrContext;
            }
        }

        #endregion
    }
}
