/*
 * Reports whether a directory service is configured, and supplies its domain and root.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IAdsConfigurationService
{
    bool IsAdsConfigured();

    string GetAdsDomain();

    string GetAdsRoot();
}
