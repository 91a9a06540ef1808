/*
 * Works out the name of the protocol handler application used for web measurements. A configured
 * non-blank name always wins. Otherwise the lower-cased measurement application name is used, with
 * a suffix for alpha or beta version types. The result is null when no name is available.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.WebApp;

public class WebMeasurementsService : IWebMeasurementsService
{
    private IApplicationHelper applicationHelper;
    private IVersionHelper versionHelper;
    private readonly ILocalServiceSettingsReadService localServiceSettingsReadService;

    public WebMeasurementsService(IApplicationHelper applicationHelper,
        IVersionHelper versionHelper,
        ILocalServiceSettingsReadService localServiceSettingsReadService)
    {
        this.applicationHelper                  = applicationHelper;
        this.versionHelper                      = versionHelper;
        this.localServiceSettingsReadService    = localServiceSettingsReadService;
    }

    public async Task<string?> GetProtocolHandlerApplicationNameAsync(CancellationToken ct = default)
    {
        var webMeasurementSettings = await localServiceSettingsReadService.GetWebMeasurementSettingsAsync(ct);

        // The ?. covers settings that are null as well as a name that is blank. In both cases the
        // derived name is used.
        if (!string.IsNullOrWhiteSpace(webMeasurementSettings?.ProtocolHandlerApplicationName))
        {
            return webMeasurementSettings.ProtocolHandlerApplicationName;
        }

        string? lowerName = applicationHelper.MeasurementApplicationName?.ToLowerInvariant();

        if (string.IsNullOrWhiteSpace(lowerName))
            return null;

        VersionType.VersionTypeEnum versionType = versionHelper.VersionType.Enum;

        // Only Alpha and Beta add a suffix. For example, "App" on a Beta build gives "appbeta",
        // and any other version type gives "app".
        string suffix = versionType switch
        {
            VersionType.VersionTypeEnum.Alpha => "alpha",
            VersionType.VersionTypeEnum.Beta  => "beta",
            _                                 => string.Empty
        };

        return lowerName + suffix;
    }
}
