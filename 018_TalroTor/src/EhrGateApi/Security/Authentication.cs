using System;
using System.Collections.Generic;
using DesignByContract;
using TalroTor.Authentication;

namespace TalroTor.EhrGateApi.Security
{
    /// <summary>
    /// Authenticates users against an authentication server.
    /// </summary>
    internal class Authentication
    {
        /// <summary>
        /// Name of the authentication server, or null for the default one.
        /// </summary>
        private string authenticationServerName;

        /// <summary>
        /// Reason of the last authentication failure.
        /// </summary>
        private string authenticationFailReason;

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        /// <param name="authenticationServerName">Name of the authentication server.</param>
        public Authentication(string authenticationServerName)
        {
            // A null or empty name selects the default authentication server, as the check below
            // shows.
            this.authenticationServerName = authenticationServerName;
        }

        /// <summary>
        /// Authenticates the user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="credentials">The credentials.</param>
        /// <returns>the authentication token</returns>
        public string AuthenticateUser(string userId, List<string> credentials)
        {
            Check.Require(!string.IsNullOrEmpty(userId), "userId must not be null or empty");
            Check.Require(credentials != null && credentials.Count > 0, "credentials must not be null or empty");

            // The previous reason is cleared first, so a failure that throws does not report a
            // reason left over from an earlier call.
            authenticationFailReason = null;
            // Only a single credential is accepted. Callers that pass more than one get an
            // exception.
            if (credentials.Count > 1)
                throw new NotImplementedException("Multiple creditials not yet supported");

            string credential = credentials[0];
            string authenticationToken;
            try
            {
                IEhrAuthenticator authenticator;
                if (string.IsNullOrEmpty(authenticationServerName))
                    authenticator = EhrAuthenticateFactory.CreateEhrAuthenticate();
                else
                    authenticator = EhrAuthenticateFactory.CreateEhrAuthenticate(authenticationServerName);

                // The authenticator sets the failure reason through the out parameter. It is read
                // later through AuthenticationFailReason.
                authenticationToken = authenticator.AuthenticateUser(userId, credential, out authenticationFailReason);
            }
            catch (Exception ex)
            {
                // Every failure, including a failure to create the authenticator, is wrapped in an
                // ApplicationException. The original exception is kept as the inner exception.
                throw new ApplicationException("Authentication error: " + ex.Message, ex);
            }
            return authenticationToken;
        }

        /// <summary>
        /// Authenticates the user with a password.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="password">The password.</param>
        /// <returns>the authentication token</returns>
        public string AuthenticateUser(string userId, string password)
        {
            // userId is checked by the overload called below. This overload only adds the password
            // check.
            Check.Require(!string.IsNullOrEmpty(password), "password must not be null or empty");
            List<string> credentials = new List<string>(1);
            credentials.Add(password);
            return AuthenticateUser(userId, credentials);
        }

        /// <summary>
        /// Gets the reason of the last authentication failure.
        /// </summary>
        public string AuthenticationFailReason
        {
            get { return authenticationFailReason; }
        }
    }
}
