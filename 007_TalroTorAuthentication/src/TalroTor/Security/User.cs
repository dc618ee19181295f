/*
 * Declares IUser, which carries a user's name and writable email, and IUserService, user
 * management that follows the ASP.NET membership API. MembershipProviderAdapter implements the
 * service over a MembershipProvider and hands out MembershipUserAdapter objects as IUser.
 */
using System.Collections.Generic;	// for IList
using System.Web.Security;		    // user

namespace TalroTor.Security
{
    public interface IUser
    {
        string UserName { get; }
        string Email { get; set; }
    }

    /// <summary>
    /// Defines an interface for user management
    /// based on asp .net 2.0 membership interface
    /// </summary>
    public interface IUserService
    {
        int MinRequiredPasswordLength
        {
            get;
        }
        bool ValidateUser(string userName, string password);

        IUser GetUser(string username, bool userIsOnline);

        /// <summary>
        /// Failure is reported through status, and in that case the membership adapter returns
        /// null.
        /// </summary>
        IUser CreateUser(
                    string username,
                    string password,
                    string email,
                    string passwordQuestion,
                    string passwordAnswer,
                    bool isApproved,
                    object providerUserKey,
                    out MembershipCreateStatus status);

        string ProviderName
        {
            get;
        }

        /// <summary>
        /// pageIndex and pageSize pick one page, and totalRecords counts all users.
        /// </summary>
        IList<IUser> GetAllUsers(int pageIndex, int pageSize, out int totalRecords);

        bool ChangePassword(string username, string oldPassword, string newPassword);
    }
}
