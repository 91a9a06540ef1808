/*
 * Declares two ways to build a ClaimsIdentity for an authentication schema. One takes a
 * ColibriUserDto and a time zone. The other takes raw user data: groups, permissions, language and
 * default group ids.
 */
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using System.Security.Claims;

namespace Selratia.Auth.Adapters.Facades;

public interface IClaimsIdentityFactory
{
    ClaimsIdentity CreateClaimsIdentity(
        ColibriUserDto user,
        string schema,
        string? timezoneId,
        CancellationToken ct = default);

    /// <summary>
    /// The default group ids for ink match and evaluation come after ct, so callers must pass them
    /// by name.
    /// </summary>
    ClaimsIdentity CreateClaimsIdentity(
        string username,
        string schema,
        IDictionary<Guid, string> userGroups,
        ISet<string> permissions,
        Guid? selratiaUserOid,
        bool createFromAd,
        IList<Tuple<IDictionary<Guid, string>, string>> customUserGroups,
        string? timezoneId,
        string? isoLanguageCode,
        Guid? folderAccessDefaultGroup,
        CancellationToken ct = default,
        Guid? inkMatchDefaultGroup = null,
        Guid? evaluationDefaultGroup = null);
}
