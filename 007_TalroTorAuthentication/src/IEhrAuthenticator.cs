#region

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Defines a HIS independent authentication interface,
    /// and hide HIS system specific implementations.
    /// The authentication is done by using <b>AuthenticateUser</b>
    /// userId or extranetId, with extra credentials, and this method 
    /// return an authenticationToken that can be used later for user
    /// identification.
    /// 
    /// Since there are different ways/models, on how to authenticate user,
    /// it's impossible to one interface to abstract different authentication models,
    /// you should always use the same authentication model
    /// </summary>
    [CustomFactory(typeof(EhrAuthenticateCustomFactory))]
    [ConfigurationNameMapper(typeof(DefaultNameRetriever))]
    public interface IEhrAuthenticator
    {
        /// <summary>
        /// Providers that do not manage users throw NotSupportedException here and in
        /// ChangePassword.
        /// </summary>
        bool CreateUser(string userId, string password);
        bool ChangePassword(string userId, string oldPassword, string newPassword);
        /// <summary>
        /// Implementations here return null and set failReason when authentication fails. On
        /// success, the returned token is the value IsValidToken accepts.
        /// </summary>
        string AuthenticateUser(string userId, string password, out string failReason);
        bool IsValidToken(string authenticationToken);
    }
}
