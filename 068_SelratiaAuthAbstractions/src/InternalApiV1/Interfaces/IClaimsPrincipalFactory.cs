/*
 * Builds a ClaimsIdentity either from a ColibriUserDto or from loose parts. The loose parts are a
 * user name, a group map, a permission set, an optional user id, a createFromAd flag and extra
 * group maps paired with a string in tuples. Both overloads also take a time zone id.
 */
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IClaimsPrincipalFactory
    {
        ClaimsIdentity CreateClaimsIdentity(ColibriUserDto user, string timezoneId);
        ClaimsIdentity CreateClaimsIdentity(string username, IDictionary<Guid, string> userGroups, ISet<string> permissions, Guid? colibriUserOid, bool createFromAd, IList<Tuple<IDictionary<Guid, string>, string>> customUserGroups, string timezoneId);
    }
}
