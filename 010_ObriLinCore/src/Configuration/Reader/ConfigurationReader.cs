/*
 * Runs a chain of configuration rules, starting from an empty dictionary. The default chain reads
 * the .NET Core reader, App.Config, Web.config and then environment variables, in that order.
 */
using System.Collections.Generic;

namespace ObriLin.Core.Configuration.Reader
{
	public class ConfigurationReader
	{
		IReadConfiguration rc;

		public ConfigurationReader() 
			: this(
				new NetCoreConfigurationReader().Next( new AppConfigConfigurationReader().Next(
					new AppConfigConfigurationReader("Web.config").Next(new EnvironmentVariableConfigurationReader())))) {}

		public ConfigurationReader(ConfigurationReaderRule rules)
		{
			this.rc = rules;
		}

		public Dictionary<string, string> TryLoadConfiguration()
		{
			return rc.ReadConfiguration(null);
		}
	}
}
