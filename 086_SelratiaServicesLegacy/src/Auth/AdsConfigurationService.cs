/*
 * Reads the "Domain" and "AdRoot" settings through the injected configuration manager and reports
 * whether the root setting is present.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Auth;

public class AdsConfigurationService : IAdsConfigurationService
{
    private IConfigurationManager configurationManager;

    public AdsConfigurationService(IConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
    }

    public bool IsAdsConfigured()
    {
        // Configured means "AdRoot" is neither null nor empty; "Domain" is not checked.
        return !string.IsNullOrEmpty(this.GetAdsRoot());
    }

    public string GetAdsDomain()
    {
        return this.configurationManager.GetSetting("Domain");
    }

    public string GetAdsRoot()
    {
        return this.configurationManager.GetSetting("AdRoot");
    }
}
