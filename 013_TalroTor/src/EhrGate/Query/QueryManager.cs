/*
 * Keeps a registry of query statements keyed by ID in an Enterprise Library cache, and builds
 * Query objects from them. Callers use the one shared instance, register each statement once, then
 * create queries by ID, with preconditions checked through Check.Require.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using DesignByContract;

namespace TalroTor.EhrGate.Query
{
    public class QueryManager
    {
        /// <summary>
        /// Created on the first read of Instance, not when the type loads.
        /// </summary>
        private static QueryManager instance = null;
        private static CacheManager queryCacheManager;

        public static QueryManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QueryManager();
                }
                return instance;
            }
        }

        private QueryManager()
        {
            // init query cache
            if (queryCacheManager == null)
            {
                // Resolves the cache by its configured name; the static field keeps it for reuse.
                queryCacheManager = CacheFactory.GetCacheManager("Query Cache Manager");
            }
        }

        public void RegisterQuery(string queryId, string queryStatement)
        {
            Check.Require(!string.IsNullOrEmpty(queryId), "Query ID cannot be null or empty.");
            Check.Require(!string.IsNullOrEmpty(queryStatement), "Query statement cannot be null or empty.");
            // Duplicate IDs are rejected, so a registered statement cannot be replaced.
            Check.Require(!queryCacheManager.Contains(queryId), "query already registered with queryId: " + queryId);

            queryCacheManager.Add(queryId, queryStatement);
        }

        public Query CreateQuery(string queryId)
        {
            Check.Require(!string.IsNullOrEmpty(queryId), "Query ID cannot be null or empty.");
            Check.Require(HasQuery(queryId), "Query ID must exist in query registry");

            string obj = queryCacheManager.GetData(queryId) as string;
            // Each call returns a fresh Query, so editing it leaves the registry unchanged.
            Query outputObj = new Query(queryId);
            outputObj.QueryStatement = obj;

            return outputObj;
        }

        public bool HasQuery(string queryId)
        {
            Check.Require(!string.IsNullOrEmpty(queryId), "Query ID cannot be null or empty in HasQuery method.");

            return queryCacheManager.Contains(queryId);
        }
    }
}
