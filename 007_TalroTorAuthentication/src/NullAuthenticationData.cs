using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.Authentication
{
    /// <summary>
    /// Stores the configuration information for an <see cref="NullAuthentication"/>.
    /// </summary>
    // Assign the assembler to read configuration
    [Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder.Assembler(typeof(NullAuthenticationAssembler))]
    public class NullAuthenticationData : EhrAuthenticateData
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="NullAuthenticationData"/> with default value.
        /// </summary>
        public NullAuthenticationData() : base("NullAuthentication", typeof(NullAuthentication)) { }
    }
}
