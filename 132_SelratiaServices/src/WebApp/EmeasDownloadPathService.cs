/*
 * Builds the download address for the measurement application from the spectro server settings, as
 * authority/path/file. Each part falls back to a default when its setting is blank. Slashes at the
 * edges are trimmed so that the joins produce exactly one '/' between parts. Example: authority
 * "srv/", path "/a/b/" and a blank file name give "srv/a/b/Setup.exe".
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.WebApp;

public class EmeasDownloadPathService : IEmeasDownloadPathService
{
    private readonly IApplicationHelper applicationHelper;
    private readonly ILocalServiceSettingsReadService localServiceSettingsReadService;

    public EmeasDownloadPathService(IApplicationHelper applicationHelper,
        ILocalServiceSettingsReadService localServiceSettingsReadService)
    {
        this.applicationHelper = applicationHelper;
        this.localServiceSettingsReadService = localServiceSettingsReadService;
    }

    public async Task<string> MeasurementApplicationDownloadFullPathAsync(CancellationToken ct = default)
    {
        // The helpers accept a null dto through ?. and then treat every part as blank, so every
        // default applies.
        SpectroServerSettingsDto dto = await localServiceSettingsReadService.GetSpectroServerSettingsAsync(ct);

        return MeasurementApplicationDownloadPathAuthority(dto) +
               "/" +
               MeasurementApplicationDownloadAbsolutePath(dto) +
               "/" +
               MeasurementApplicationDownloadFileName(dto);
    }

    private string MeasurementApplicationDownloadPathAuthority(SpectroServerSettingsDto? dto)
    {
        var setting = dto?.EMeasDownloadPathAuthority ?? "";
        // Only trailing slashes are stripped, because the authority starts the result. A blank
        // value falls back to the fixed default authority.
        return !string.IsNullOrWhiteSpace(setting) ? setting.TrimEnd('/') : "https://downloads.example";
    }

    private string MeasurementApplicationDownloadAbsolutePath(SpectroServerSettingsDto? dto)
    {
        var setting = dto?.EMeasDownloadAbsolutePath ?? "";
        return !string.IsNullOrWhiteSpace(setting)
            ? setting.TrimStart('/').TrimEnd('/')
            : DefaultMeasurementApplicationName();
    }

    private string MeasurementApplicationDownloadFileName(SpectroServerSettingsDto? dto)
    {
        var setting = dto?.EMeasDownloadFileName ?? "";
        return !string.IsNullOrWhiteSpace(setting) ? setting.TrimStart('/').TrimEnd('/') : "Setup.exe";
    }

    private string DefaultMeasurementApplicationName()
    {
        return applicationHelper.MeasurementApplicationName.ToLowerInvariant();
    }
}
