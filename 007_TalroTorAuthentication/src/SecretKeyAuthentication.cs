#region

using System;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Represents an <see cref="IEhrAuthenticator"/> that authenticates
    /// if the key is the same as a preset value or hash value
    /// </summary>
    [ConfigurationElementType(typeof (SecretKeyAuthenticationData))]
    public class SecretKeyAuthentication : IEhrAuthenticator
    {
        #region Public Constants

        public const string SHA_1 = "SHA-1";

        #endregion

        #region Private Fields

        private string plainKey;
        private string hashKey;
        private string hashAlgorthim;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for a SecretKeyAuthentication with either a plain or a hashed secret key
        /// </summary>
        /// <param name="plainKey">plain secret key</param>
        /// <param name="hashAlgorthim">hash algorithm</param>
        /// <param name="hashKey">hashed secret key</param>
        public SecretKeyAuthentication(string plainKey, string hashAlgorthim, string hashKey)
        {
            DesignByContract.Check.Require(!string.IsNullOrEmpty(hashAlgorthim), "hashAlgorthim must not be null or empty");
            // Exactly one of the two keys must be set. Setting both, or neither, fails this XOR
            // check.
            DesignByContract.Check.Require(string.IsNullOrEmpty(hashKey) ^ string.IsNullOrEmpty(plainKey), "Either planKey or hashKey must not be null or empty");
            
            this.plainKey = plainKey;
            this.hashAlgorthim = hashAlgorthim;
            this.hashKey = hashKey;
        }
        #endregion

        #region IEhrAuthenticator Members

        public bool CreateUser(string userId, string password)
        {
            throw new System.NotSupportedException("CreateUser not supported in this authentication provider");
        }

        public bool ChangePassword(string userId, string oldPassword, string newPassword)
        {
            throw new NotSupportedException("ChangePassword not supported in this authentication provider");
        }

        /// <summary>
        /// Return hash(plainKey) if the key matches the preset key
        /// </summary>
        /// <param name="plainKey">key to check</param>
        /// <returns>hash string of the key, or null if the key does not match</returns>
        public string AuthenticateUser(string userId, string plainKey, out string failReason)
        {
            string ticket = null;
            failReason = null;

            // Only SHA-1 is implemented. Any other configured algorithm fails here at use, not at
            // construction.
            if (hashAlgorthim != SHA_1)
            {
                throw new NotSupportedException(hashAlgorthim + " hash algorithm not supported");
            }
            
            // Plain-key mode: the caller's key must equal the stored key, and the ticket is its
            // SHA-1 hex string.
            if (string.IsNullOrEmpty(this.hashKey))
            {
                if (this.plainKey == plainKey)
                {
                    ticket = Sha1Hash.ToHash(plainKey);
                    return ticket;
                }
                
                failReason = "Invalid key";
            }
            else
            {
                // Hash mode: the caller's key is hashed and compared with the stored hash, so a
                // successful ticket equals the configured hashKey.
                ticket = Sha1Hash.ToHash(plainKey);
                if (this.hashKey == ticket)
                {
                    return ticket;
                }
                failReason = "Invalid hash key";
            }
            return null;
        }
        /// <summary>
        /// Accepts only the ticket AuthenticateUser returns on success: the hash of the plain key,
        /// or the stored hash key.
        /// </summary>
        public bool IsValidToken(string hashKey)
        {
            if (hashAlgorthim != SHA_1)
            {
                throw new NotSupportedException(hashAlgorthim + " hash algorithm not supported");
            }
            // The parameter shadows the field, so this.hashKey is the configured value.
            if (!string.IsNullOrEmpty(this.plainKey))
            {
                string hash = Sha1Hash.ToHash(plainKey);
                return hashKey == hash;
            }
            else
            {
                return hashKey == this.hashKey;
            }
        }


        #endregion
    }
}
