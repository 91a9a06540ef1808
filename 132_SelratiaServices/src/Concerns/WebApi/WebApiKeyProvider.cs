/*
 * Reads the WebApiDbAccessApiKey setting from the configuration manager on every access and logs
 * at debug level when the value is missing or blank.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Concerns.WebApi;

public class WebApiKeyProvider : IWebApiKeyProvider
{
    private readonly IConfigurationManager configurationManager;
    private readonly IColibriLoggerSingleton logger;

    public WebApiKeyProvider(IConfigurationManager configurationManager, IColibriLoggerSingleton logger)
    {
        this.configurationManager = configurationManager;
        this.logger = logger;
    }

    public string? WebApiKey
    {
        get
        {
            var result = configurationManager.GetSetting("WebApiDbAccessApiKey");

            if (string.IsNullOrWhiteSpace(result))
            {
                logger.Debug("No WebAPI DB access key defined.");
            }

            // A missing or blank key is still returned unchanged, as null or whitespace, so
            // callers must handle that case.
            return result;
        }
    }
}
