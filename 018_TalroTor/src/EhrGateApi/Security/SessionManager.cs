using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using DesignByContract;

namespace TalroTor.EhrGateApi.Security
{
    /// <summary>
    /// Class that manages OpenEHR Gate sessions by caching them on the
    /// server for later use.
    /// </summary>
    internal class SessionManager
    {
        /// <summary>
        /// singleton instance
        /// </summary>
        private static volatile SessionManager instance;
        
        /// <summary>
        /// object for synchronization
        /// </summary>
        private static volatile object sessionManagerLock = new object();

        /// <summary>
        /// Session cache manager
        /// </summary>
        private CacheManager sessionCacheManager;

		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		/// <value>The instance.</value>
		public static SessionManager Instance
        {
            [DebuggerStepThrough()]
            get
            {
                // This is double-checked locking. The volatile field makes sure a thread that
                // reads a non-null instance sees it fully constructed.
                if (instance == null)
                {
                    lock (sessionManagerLock)
                    {
                        // The check is repeated under the lock so that two threads racing past the
                        // first check create only one manager.
                        if (instance == null)
                        {
                            instance = new SessionManager();
                        }
                    }
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Initialises a new instance of the <see cref="SessionManager"/> class.
        /// </summary>
        private SessionManager()
        {
        	// A cache manager with this name must be configured in the Enterprise Library caching
        	// settings, or GetCacheManager throws.
        	sessionCacheManager = CacheFactory.GetCacheManager("Session Cache Manager");
        }
        
		/// <summary>
		/// Removes a session.
		/// </summary>
		/// <param name="ticket">The ticket.</param>
		internal void RemoveSession(string ticket)
		{
		    // Removing a ticket that is unknown or has expired fails this contract.
		    Check.Require(IsValidTicket(ticket), "Session ticket is not valid");
			sessionCacheManager.Remove(ticket);
		}
        
        /// <summary>
        /// Determines whether the sessionTicket is valid.
        /// </summary>
        /// <param name="sessionTicket">The session ticket.</param>
        /// <returns>
        /// <c>true</c> if the session ticket is valid; otherwise, <c>false</c>.
        /// </returns>
        [DebuggerStepThrough()]
        public bool IsValidTicket(string sessionTicket)
        {
            Check.Require(!String.IsNullOrEmpty(sessionTicket), "session ticket must not be null or empty");
            // A ticket is valid only while its session is still cached. Once the sliding timeout
            // passes, it is no longer valid.
            return sessionCacheManager.Contains(sessionTicket);
        }

        /// <summary>
        /// Gets the <see cref="Session"/> with the specified session ticket.
        /// </summary>
        internal Session this[string sessionTicket]
        {
            [DebuggerStepThrough()]
            get
            {
                Check.Require(IsValidTicket(sessionTicket), "Session ticket is not valid");
                // The item can expire between the check and this read, so the result can be null.
                Session session = sessionCacheManager.GetData(sessionTicket) as Session;
                return session;
            }
        }

		/// <summary>
		/// Gets the session count.
		/// </summary>
		/// <value>The session count.</value>
		public int SessionCount
		{
			get { return sessionCacheManager.Count; }
		}

		/// <summary>
		/// Caches the session.
		/// </summary>
		/// <param name="session">The session.</param>
		internal void CacheSession(Session session)
		{
		    Check.Require(session != null, "Session must not be null");
		    Check.Require(!string.IsNullOrEmpty(session.SessionTicket), "Session ticket must not be null");
		    // Each call restarts the sliding expiration. With the 30-minute default, a session
		    // that is not re-cached for 30 minutes drops out. Low priority puts sessions among the
		    // first items removed when the cache scavenges.
		    sessionCacheManager.Add(session.SessionTicket, session, CacheItemPriority.Low, 
		        null, new SlidingTime(session.TimeoutDuration));
		}
    }
}
