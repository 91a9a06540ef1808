/*
 * Immutable record of a claims identity with its issue and expiry times, stored exactly as passed
 * in without any validation.
 */
using System;
using System.Security.Claims;

namespace Selratia.Domain.Tuples;

public class ColibriSession
{
    public ColibriSession(ClaimsIdentity identity, DateTimeOffset issuedUtc, DateTime expiresUtc)
    {
        Identity = identity;
        IssuedUtc = issuedUtc;
        ExpiresUtc = expiresUtc;
    }

    public ClaimsIdentity Identity { get; }

    public DateTimeOffset IssuedUtc { get; }

    public DateTime ExpiresUtc { get; }
}
