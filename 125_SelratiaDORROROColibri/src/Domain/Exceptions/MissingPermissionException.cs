/*
 * User-friendly exception whose Reason lists the missing permission names, each followed by a
 * pipe. For example, Read and Write give "Missing Permissions: Read|Write|". The collection is
 * null-checked first.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Architecture;
using Selratia.Permissions;

namespace Selratia.DORRORO.Colibri.Domain.Exceptions;

public class MissingPermissionException : UserFriendlyException
{
    public MissingPermissionException(IReadOnlyCollection<Permission> missingPermissions)
    {
        Check.ArgumentNullCheck(missingPermissions, nameof(missingPermissions));
        Reason = $"Missing Permissions: " +
                 string.Concat(missingPermissions.Select(i => i.Name + "|"));
    }

    public override string Reason { get; }
}
