/*
 * Chain rule that copies every appSettings entry into the shared config dictionary, replacing any
 * value an earlier rule set for the same key.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace ObriLin.Core.Configuration.Reader
{
	public class AppConfigConfigurationReader : ConfigurationReaderRule
	{
		public AppConfigConfigurationReader() : this("App.Config")
		{
		}

		public AppConfigConfigurationReader(string configFile) : base(configFile)
		{
		}

		protected override Dictionary<string, string> ProcessConfiguration(Dictionary<string, string> config)
		{
			// Path only decides, in the base rule, whether this step runs; the entries themselves
			// come from ConfigurationAppSettings.
			var appSettings = ConfigurationAppSettings.GetInstanceByPath(Path).AppSettings;
			foreach (var appSettingsKey in appSettings.AllKeys)
			{
				config[appSettingsKey] = appSettings[appSettingsKey];
			}

			return config;
		}
	}
}
