using System.Security.Principal;

namespace TalroTor.Authentication
{
    /// <summary>
    /// Defines a HIS independent authentication interface,
    /// and hide HIS system specific implementations
    /// </summary>
    public interface IAuthentication : IEhrAuthenticator
    {
        /// <summary>
        /// These extend IEhrAuthenticator with lookups that map an authentication token to an
        /// identity or a principal.
        /// </summary>
        IIdentity GetIdentity(string authenticationToken);
        IPrincipal GetPrincipal(string authenticationToken);
    }

}
