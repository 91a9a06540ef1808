/*
 * Declares getters for the platform, connection string and platform services URL settings.
 */
namespace Selvera.Evaluation.Domain.Interfaces.Providers;
public interface ISettingsServiceProvider
{
    public string GetPlatform();
    public string GetConnectionString();
    string GetPlatformServicesUrl();
}
