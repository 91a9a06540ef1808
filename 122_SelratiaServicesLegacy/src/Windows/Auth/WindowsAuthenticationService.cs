using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Legacy.Auth;

namespace Selratia.Services.Legacy.Windows.Auth;

/// <summary>
/// Windows sign-in: the directory group names and the groups in the Windows token are matched
/// against the user groups' external link names.
/// </summary>
public class WindowsAuthenticationService : AuthenticationService, IWindowsAuthenticationService
{
    public WindowsAuthenticationService(IColibriUserGroupRepository colibriUserGroupRepository, IRoleRepository roleRepository)
        : base(colibriUserGroupRepository, roleRepository)
    {
    }

    public IDictionary<Guid, string> GetSelratiaUserGroupIDs(ISet<string> externalLinkNameList, WindowsIdentity windowsIdentity, CancellationToken cancellationToken)
    {
        ISet<string> names = new HashSet<string>(externalLinkNameList, StringComparer.OrdinalIgnoreCase);
        if (windowsIdentity?.Groups != null)
        {
            foreach (var group in windowsIdentity.Groups)
            {
                try
                {
                    var account = group.Translate(typeof(NTAccount)).Value;
                    names.Add(account);
                    var backslash = account.IndexOf('\\');
                    if (backslash >= 0)
                    {
                        names.Add(account.Substring(backslash + 1));
                    }
                }
                catch (IdentityNotMappedException)
                {
                    // a group that has no account name cannot match an external link name
                }
            }
        }

        return GetUserGroupIDs(names, cancellationToken);
    }

    /// <summary>
    /// No group kinds beyond the user groups are kept for Windows sign-in, so no custom groups are added.
    /// </summary>
    public IList<Tuple<IDictionary<Guid, string>, string>> GetCustomUserGroups(ISet<string> externalLinkNameList, WindowsIdentity windowsIdentity, LdapConfigDto ldapConfig, CancellationToken cancellationToken)
    {
        return new List<Tuple<IDictionary<Guid, string>, string>>();
    }
}
