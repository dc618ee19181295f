using System;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGate;

namespace TalroTor.EhrGateApi.Security
{
    /// <summary>
    /// Represents a session that cannot be stored on a client
    /// </summary>
    [global::System.Serializable]
    internal class NonBindableSession : TalroTor.EhrGateApi.Security.Session
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NonBindableSession"/> class.
        /// </summary>
        public NonBindableSession(VirtualEhrData settings, string sessionId, string userId) : base(settings, sessionId, userId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NonBindableSession"/> class.
        /// </summary>
        public NonBindableSession(EhrGateData settings, string sessionId, string userId) : base(settings, sessionId, userId)
        {
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is bindable.
        /// A bindable session can be serialised and stored on a client device.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is bindable; otherwise, <c>false</c>.
        /// </value>
        public override bool IsBindable
        {
            get
            {
                // Always false. Serializable is not inherited, so this class carries the attribute
                // itself. This flag alone marks the session as not to be stored on a client.
                return false;
            }
        }
    }
}
