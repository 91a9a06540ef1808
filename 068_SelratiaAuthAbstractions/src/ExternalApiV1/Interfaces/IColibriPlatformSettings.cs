/*
 * Exposes one read-only flag, UseLegacyPlatformGuessing, for implementations to consult.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IColibriPlatformSettings
    {
        bool UseLegacyPlatformGuessing { get; }
    }
}
