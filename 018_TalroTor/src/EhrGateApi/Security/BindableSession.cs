using System;
using System.Runtime;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGate;

namespace TalroTor.EhrGateApi.Security
{
    /// <summary>
    /// Represents a session that can be stored on a client
    /// </summary>
    [global::System.Serializable]
    internal class BindableSession : TalroTor.EhrGateApi.Security.Session
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BindableSession"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="sessionId">The session id.</param>
        /// <param name="userId">The user id.</param>
        public BindableSession(VirtualEhrData settings, string sessionId, string userId) : base(settings, sessionId, userId)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BindableSession"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="sessionId">The session id.</param>
        /// <param name="userId">The user id.</param>
        public BindableSession(EhrGateData settings, string sessionId, string userId) : base(settings, sessionId, userId)
        {
        }

        /// <summary>
        /// Indicates whether this session is bindable. A bindable session can be serialised 
        /// and stored on a client device.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this session is bindable; otherwise, <c>false</c>.
        /// </value>
        public override bool IsBindable
        {
            get
            {
                // Always true. The server field is NonSerialized, so a deserialised copy
                // reconnects lazily through EhrServer.
                return true;
            }
        }
    }
}
