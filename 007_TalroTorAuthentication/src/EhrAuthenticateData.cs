#region

using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Stores the configuration information to create an <see cref="IEhrAuthenticator"/>.
    /// </summary>
    public class EhrAuthenticateData : NameTypeConfigurationElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EhrAuthenticateData"/> class with default values.
        /// </summary>
        public EhrAuthenticateData() : base("Don't care", typeof (IEhrAuthenticator))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EhrAuthenticateData"/> class with a name and the <see cref="IEhrAuthenticator"/> it represents.
        /// </summary>
        /// <param name="name">Name to reference the authenticator by.</param>
        /// <param name="type"><see cref="IEhrAuthenticator"/> the authenticator represents.</param>
        public EhrAuthenticateData(string name, Type type) : base(name, type)
        {
        }
    }
}
