/*
 * Holds one token configuration entry: header key, user and network IDs, subject, issuer,
 * audience, certificate thumbprint and store, an expiry value, and a separate client set.
 * TokenConfigurationHelper deserializes a list of these from the service's JSON.
 */
namespace Telverel.VUE.API.Security
{
    public class TokenAttrubutes
    {
        public int TokenConfigurationID { get; set; }
        public string SourceApplication { get; set; }
        public string SecurityHeaderKey { get; set; }
        public string UserId { get; set; }
        public string NetworkId { get; set; }
        public string Subject { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
        public string Thumbprint { get; set; }
        public string StoreName { get; set; }
        public int ExpiryTime { get; set; }

        public string ClientUserId { get; set; }
        public string ClientIssuer { get; set; }
        public string ClientAudience { get; set; }
        public string ClientThumbprint { get; set; }

    }
}
