using Microsoft.Extensions.Configuration;

namespace Selratia.SettingsServer.Client.CustomConfiguration
{
    /// <summary>
    /// Reads the "CustomSettings" section, a list of { PlatformId, Entries: [{ SettingsId, Value }] },
    /// e.g. --CustomSettings:0:PlatformId=local --CustomSettings:0:Entries:0:SettingsId=X
    /// --CustomSettings:0:Entries:0:Value=Y on a command line.
    /// </summary>
    public class CustomSettingsConfigReader
    {
        public const string SectionName = "CustomSettings";

        public IReadOnlyCollection<CustomSettingsConfig> ReadSettingsFromConfig(IConfiguration? configuration)
        {
            var configs = configuration?.GetSection(SectionName).Get<List<CustomSettingsConfig>>();
            return configs ?? new List<CustomSettingsConfig>();
        }
    }
}
