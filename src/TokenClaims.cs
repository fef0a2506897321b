/*
 * Holds five claim strings, user ID, network ID, subject, issuer and audience, as settable
 * properties.
 */
namespace Telverel.VUE.API.Security
{
    public class TokenClaims
    {
        public string UserId { get; set; }
        public string NetworkId { get; set; }
        public string Subject { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
    }
}
