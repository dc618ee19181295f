/*
 * Checks the authenticators built by EhrAuthenticateFactory. With no name it returns the
 * configured default, and with a name it returns the authenticator configured under that name.
 * Each test signs in, then checks the returned ticket and the out failure reason, which is null on
 * success.
 */
using TalroTor.Authentication;
using Xunit;

namespace TemplateTool.Tests
{
    public class AuthenticationTests
    {
        [Fact]
        public void DefaultAuthenticatorIsTheConfiguredNullAuthenticationAndIssuesATicket()
        {
            // With no argument the factory takes its default from configuration, which here
            // resolves to NullAuthentication.
            IEhrAuthenticator authenticator = EhrAuthenticateFactory.CreateEhrAuthenticate();

            string failReason;
            // The password is not checked by this authenticator: any value still gets a non-empty
            // ticket.
            string ticket = authenticator.AuthenticateUser("clinician", "anything", out failReason);

            Assert.IsType<NullAuthentication>(authenticator);
            Assert.False(string.IsNullOrEmpty(ticket));
            Assert.Null(failReason);
        }

        [Fact]
        public void SecretKeyAuthenticationAcceptsTheConfiguredKeyAndRefusesAnother()
        {
            IEhrAuthenticator authenticator = EhrAuthenticateFactory.CreateEhrAuthenticate("SecretKey");

            string failReason;
            string ticket = authenticator.AuthenticateUser("clinician", "secret", out failReason);
            Assert.IsType<SecretKeyAuthentication>(authenticator);
            Assert.Null(failReason);
            // The ticket just issued is accepted by the same authenticator's IsValidToken.
            Assert.True(authenticator.IsValidToken(ticket));

            // A wrong key gives a null ticket and sets the failure reason.
            Assert.Null(authenticator.AuthenticateUser("clinician", "guess", out failReason));
            Assert.Equal("Invalid key", failReason);
        }

        [Fact]
        public void SecretKeyAuthenticationWithAHashedKeyComparesTheHashOfTheGivenKey()
        {
            IEhrAuthenticator authenticator = EhrAuthenticateFactory.CreateEhrAuthenticate("HashedSecretKey");

            string failReason;
            string ticket = authenticator.AuthenticateUser("clinician", "secret", out failReason);
            // The ticket equals this fixed hash text rather than a generated value.
            Assert.Equal("E5E9FA1BA31ECD1AE84F75CAAA474F3A663F05F4", ticket);
            Assert.True(authenticator.IsValidToken(ticket));

            Assert.Null(authenticator.AuthenticateUser("clinician", "guess", out failReason));
            // This refusal uses a different failure reason from the plain-key authenticator's.
            Assert.Equal("Invalid hash key", failReason);
        }
    }
}
