/*
 * Immutable LDAP settings: a root, a group pattern, a domain prefix and a nullable
 * TokenAuthenticationOnly flag. ILdapWindowService.GetColibriUserGroups takes them alongside a
 * principal. Values are stored without validation.
 */
namespace Selratia.Auth.Abstractions.InternalApiV1.DataContracts
{
    public class LdapConfigDto
    {
        public LdapConfigDto(string root, string groupPattern, string domainPrefix, bool? tokenAuthenticationOnly)
        {
            Root = root;
            GroupPattern = groupPattern;
            DomainPrefix = domainPrefix;
            TokenAuthenticationOnly = tokenAuthenticationOnly;
        }

        public string Root { get; }
        public string GroupPattern { get; }
        public string DomainPrefix { get; }
        public bool? TokenAuthenticationOnly { get; }
    }
}
