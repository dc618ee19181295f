using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace TalroTor.Authentication
{
    /// <summary>
    /// Represents an <see cref="IEhrAuthenticator"/> that always return 
    /// Hash of userId + key, where key is the current timestamp
    /// </summary>
    [ConfigurationElementType(typeof(NullAuthenticationData))]
    public class NullAuthentication : IEhrAuthenticator
    {
        #region IEhrAuthenticator Members

        /// <summary>
        /// User management is not available here. Only AuthenticateUser and IsValidToken return
        /// results.
        /// </summary>
        public bool CreateUser(string userId, string password)
        {
            throw new System.NotSupportedException("CreateUser not supported in this authentication provider");
        }

        public bool ChangePassword(string userId, string oldPassword, string newPassword)
        {
            throw new NotSupportedException("ChangePassword not supported in this authentication provider");
        }

        /// <summary>
        /// Returns a string made by hashing userid and the current timestamp
        /// </summary>
        public string AuthenticateUser(string userId, string password, out string failReason)
        {
            // Any exception while building the ticket comes back as failReason with a null ticket
            // instead of being thrown.
            string ticket = null;
            failReason = null;
            try
            {
                // Example: user "ann" gives "ann::" followed by the 18 timestamp digits, and that
                // string is then hashed.
                ticket = userId + "::" + DateTime.Now.ToString("yyyyMMddhhmmssffff");
                ticket = Sha1Hash.ToHash(ticket);
                return ticket;
            }
            catch (Exception e)
            {
                failReason = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Every token is accepted, so this provider does no checking.
        /// </summary>
        public bool IsValidToken(string token)
        {
            return true;
        }
        #endregion
    }
}
