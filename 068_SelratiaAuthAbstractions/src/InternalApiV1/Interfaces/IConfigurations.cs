/*
 * Exposes one nullable time span, JwtOptiosCacheTimeout, for JWT option caching.
 */
using System;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IConfigurations
    {
        public TimeSpan? JwtOptiosCacheTimeout { get; }
    }
}
