/*
 * Exposes an ASP.NET MembershipUser as an IUser by forwarding UserName and Email to the wrapped
 * object. MembershipProviderAdapter creates these for each user it returns.
 */
using System.Web.Security;
using TalroTor.Common;
using TalroTor.Security;

namespace TalroTor.Authentication.Membership
{
    /// <summary>
    /// Encapsulates an <code>MembershipUser</code>
    /// </summary>
    public class MembershipUserAdapter : AdapterBase<MembershipUser>, IUser
    {
        #region Constructors
        public MembershipUserAdapter(MembershipUser wrappedObject) : base(wrappedObject)
        { }
        #endregion

        #region IEhrUser Members

        string IUser.UserName
        {
            get { return this.WrappedObject.UserName; }
        }

        string IUser.Email
        {
            get { return this.WrappedObject.Email; }
            // Changes only the wrapped MembershipUser in memory; this adapter saves nothing to the
            // provider.
            set { this.WrappedObject.Email = value; }
        }
        #endregion
    }
}
