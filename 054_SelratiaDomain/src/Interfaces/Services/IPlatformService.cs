/*
 * Returns the platform's display name as a string, attempted rather than guaranteed.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IPlatformService
{
    string TryGetPlatformDisplayName();
}
