/*
 * Exposes an ASP.NET MembershipProvider as an IUserService. Each member forwards to the provider
 * that AdapterBase holds as WrappedObject. Each MembershipUser the provider returns is wrapped in
 * a MembershipUserAdapter, so callers only ever see IUser. The IUserService members are explicit
 * interface implementations, so they can be reached only through an IUserService reference.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using DesignByContract;
using TalroTor.Common;
using TalroTor.Security;

namespace TalroTor.Authentication.Membership
{
    /// <summary>
    /// Encapsulates an <code>MemberShipProvider</code>
    /// </summary>
    public class MembershipProviderAdapter : AdapterBase<MembershipProvider>, IUserService
    {
        #region Constuctors
        public MembershipProviderAdapter(MembershipProvider wrappedObject) : base(wrappedObject)
        { }
        #endregion

        #region Private Methods
        /// <summary>
        /// Shared by IUserService.GetUser. When the provider returns null because there is no such
        /// user, null is passed on instead of being wrapped.
        /// </summary>
        private IUser GetUser(string username, bool userIsOnline)
        {
            MembershipUser user = this.WrappedObject.GetUser(username, userIsOnline);
            if (user != null)
            {
                return new MembershipUserAdapter(user);
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region IEhrMembershipProvider Members

        int IUserService.MinRequiredPasswordLength
        {
            get { return this.WrappedObject.MinRequiredPasswordLength; }
        }

        bool IUserService.ValidateUser(string userName, string password)
        {
            return this.WrappedObject.ValidateUser(userName, password);
        }

        IUser IUserService.GetUser(string username, bool userIsOnline)
        {
            return this.GetUser(username, userIsOnline);
        }

        string IUserService.ProviderName
        {
            get { return this.WrappedObject.Name; }
        }

        /// <summary>
        /// The provider reports success or the reason for failure through status. Only a non-null
        /// MembershipUser is wrapped, so a failed creation returns null and status says why.
        /// </summary>
        IUser IUserService.CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            MembershipUser user = this.WrappedObject.CreateUser(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, out status);
            if (user != null)
            {
                return new MembershipUserAdapter(user);
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Wraps each user of the requested page, in the order the provider gives them.
        /// totalRecords is the provider's full count, while the list holds only this page and is
        /// empty when the page has none.
        /// </summary>
        IList<IUser> IUserService.GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            MembershipUserCollection membershipUsers = this.WrappedObject.GetAllUsers(pageIndex, pageSize, out totalRecords);
            List<IUser> users = new List<IUser>();
            foreach(MembershipUser user in membershipUsers)
            {
                users.Add(new MembershipUserAdapter(user));
            }
            return users;
        }

        /// <summary>
        /// Turns expected failures into false: an unknown user, argument errors and password errors
        /// from the provider all return false, and other exceptions propagate. The Check.Require
        /// preconditions run outside the try block, so a null or empty argument is not turned into
        /// false.
        /// </summary>
        bool IUserService.ChangePassword(string username, string oldPassword, string newPassword)
        {
            Check.Require(!string.IsNullOrEmpty(username), "username must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(oldPassword), "oldPassword must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(newPassword), "newPassword must not be null or empty.");
            try
            {
                // userIsOnline is true, so under the membership API the lookup also updates the
                // user's last-activity time. A missing user is thrown as NotSupportedException
                // only so that it lands in the catch below and yields false.
                MembershipUser user = this.WrappedObject.GetUser(username, true);
                if (user == null)
                    throw new NotSupportedException("user not found!");
                return user.ChangePassword(oldPassword, newPassword);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (MembershipPasswordException) {
                return false;
            }
        }
        #endregion
    }
}
