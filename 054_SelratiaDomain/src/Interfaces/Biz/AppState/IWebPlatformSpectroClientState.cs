/*
 * Client state for a spectro platform connection, with InitAsync taking an optional token that
 * defaults to none. Each value is a nullable settable string, so any of them may be null until
 * set.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IWebPlatformSpectroClientState
{
    Task InitAsync(CancellationToken ct = default(CancellationToken));

    string? SpectroPlatform { get; set; }

    string? SpectroPlatformSecret { get; set; }

    string? SpectroServerToken { get; set; }

    string? SpectroServerRefreshToken { get; set; }

    string? SpectroServerUrl { get; set; }

    string? IotHubUri { get; set; }
}
