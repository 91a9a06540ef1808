using System.Collections.Generic;
using System.Security.Principal;

using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;


namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Windows sign-in that maps a Windows identity to Selratia user groups on top of the general
    /// authentication contract.
    /// </summary>
    public interface IWindowsAuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Returns group ids with their names for the identity, matched against the given external
        /// link names.
        /// </summary>
        IDictionary<System.Guid, string> GetSelratiaUserGroupIDs(ISet<string> externalLinkNameList, WindowsIdentity windowsIdentity, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// Same lookup using an LDAP configuration; each tuple pairs a group dictionary with a
        /// string.
        /// </summary>
        IList<System.Tuple<IDictionary<System.Guid, string>, string>> GetCustomUserGroups(ISet<string> externalLinkNameList, WindowsIdentity windowsIdentity, LdapConfigDto ldapConfig, System.Threading.CancellationToken cancellationToken);
    }
}
