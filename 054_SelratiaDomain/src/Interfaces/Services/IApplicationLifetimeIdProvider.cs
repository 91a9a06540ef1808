/*
 * Returns a Guid that identifies the current application lifetime.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IApplicationLifetimeIdProvider
{
    Guid GetAppLifetimeId();
}
