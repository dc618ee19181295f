/*
 * Holds the key, hashKey and hashAlgorithm attributes of a SecretKeyAuthentication entry in the
 * ehrAuthenticateConfiguration section. Its Assembler attribute sends it to
 * SecretKeyAuthenticationAssembler, which hands the three values to the SecretKeyAuthentication
 * constructor.
 */
#region

using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Stores the configuration information for an <see cref="SecretKeyAuthentication"/>.
    /// </summary>
    // Assign the assembler to read configuration
    [Assembler(typeof(SecretKeyAuthenticationAssembler))]
    public class SecretKeyAuthenticationData : EhrAuthenticateData
    {
        /// <summary>
        /// The plain key is read from the attribute named key.
        /// </summary>
        private const string plainKeyProperty = "key";
        private const string hashKeyProperty = "hashKey";
        private const string hashAlgorithmProperty = "hashAlgorithm";
                           
        /// <summary>
        /// Initialize a new instance of the <see cref="SecretKeyAuthenticationData"/> with default value.
        /// </summary>
        public SecretKeyAuthenticationData() : base("SecretKeyAuthentication", typeof(SecretKeyAuthentication))
        {
            // At construction the value is still unset, so SHA-1 is filled in. SHA-1 is the only
            // algorithm SecretKeyAuthentication accepts when authenticating.
            if (string.IsNullOrEmpty(HashAlgorithm))
            {
                HashAlgorithm = SecretKeyAuthentication.SHA_1;
            }
        }

        /// <summary>
        /// Optional here, but SecretKeyAuthentication requires exactly one of PlainKey and HashKey
        /// to be non-empty.
        /// </summary>
        [ConfigurationProperty(plainKeyProperty, IsRequired = false)]
        public string PlainKey
        {
            get { return (string)base[plainKeyProperty]; }
            set { base[plainKeyProperty] = value; }
        }

        /// <summary>
        /// Compared with the Sha1Hash.ToHash result of the key presented at authentication.
        /// </summary>
        [ConfigurationProperty(hashKeyProperty, IsRequired = false)]
        public string HashKey
        {
            get { return (string)base[hashKeyProperty]; }
            set { base[hashKeyProperty] = value; }
        }

        [ConfigurationProperty(hashAlgorithmProperty, IsRequired=false)]
        public string HashAlgorithm
        {
            get { return (string)base[hashAlgorithmProperty]; }
            set { base[hashAlgorithmProperty] = value; }
        }
    }
}
