/*
 * Immutable outcome of reading a SAML response: its own id, a success flag, the user name, the
 * group names and InResponseTo. In SAML, InResponseTo names the request being answered, such as a
 * SamlRequestDto.Id. The groups set is kept by reference.
 */
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class SamlResponseDto
    {
        public SamlResponseDto(string id, bool success, string userName, ISet<string> groups, string inResponseTo)
        {
            Id = id;
            Success = success;
            UserName = userName;
            Groups = groups;
            InResponseTo = inResponseTo;
        }

        public string Id { get; }
        public bool Success { get; }
        public string UserName { get; }
        public ISet<string> Groups { get; }
        public string InResponseTo { get; }
    }
}
