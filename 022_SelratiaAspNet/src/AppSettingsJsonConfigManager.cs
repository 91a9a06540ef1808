/*
 * Reads named settings from the injected Microsoft.Extensions.Configuration source; GetSetting
 * hands the name straight to the configuration indexer.
 */
using Selratia.Domain.Interfaces.Services;
using Microsoft.Extensions.Configuration;

namespace Selratia.AspNet {
  public class AppSettingsJsonConfigManager : Selratia.Domain.Interfaces.Services.IConfigurationManager {

    public AppSettingsJsonConfigManager(IConfiguration configuration) {
      this.configuration = configuration;
    }
    public string GetSetting(string name) {
      return GetConfig(name);
    }

    private string GetConfig(string key) {
      // The indexer returns null for a key it cannot find; nested keys are written with colon
      // separators.
      var value = configuration[key];
      return value;
    }

    private readonly IConfiguration configuration;
  }
}
