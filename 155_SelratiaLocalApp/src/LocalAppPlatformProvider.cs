/*
 * Satisfies the platform provider interface, but reading or setting the platform id throws
 * NotImplementedException.
 */
using System;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.LocalApp
{
    public class LocalAppPlatformProvider : IColibriPlatformProvider
    {
        public string GetPlatformId()
        {
            throw new NotImplementedException();
        }
        public void SetPlatformId(string platformId)
        {
            throw new NotImplementedException();
        }
    }
}
