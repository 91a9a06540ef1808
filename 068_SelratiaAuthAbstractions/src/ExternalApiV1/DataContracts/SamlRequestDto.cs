/*
 * Immutable description of an outgoing SAML request: its id, its URL and a nullable
 * force-authentication flag, where null means unspecified.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class SamlRequestDto
    {
        public SamlRequestDto(string id, string url, bool? forceAuth)
        {
            Id = id;
            Url = url;
            ForceAuth = forceAuth;
        }

        public string Id { get; }
        public string Url { get; }
        public bool? ForceAuth { get; }
    }
}
