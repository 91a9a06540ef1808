/*
 * Chain rule that copies all keys of a supplied NameValueCollection into the config dictionary,
 * replacing earlier values for the same key.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace ObriLin.Core.Configuration.Reader
{
	public class AzureConfigurationReader : ConfigurationReaderRule
	{
		/// <summary>
		/// Built through the parameterless base constructor, so Path stays null and the base rule
		/// always runs this step.
		/// </summary>
		private readonly NameValueCollection azureConfig;

		public AzureConfigurationReader(NameValueCollection azureConfig)
		{
			this.azureConfig = azureConfig;
		}

		protected override Dictionary<string, string> ProcessConfiguration(Dictionary<string, string> config)
		{
			foreach (string key in azureConfig.AllKeys)
			{
				config[key] = azureConfig[key];
			}

			return config;
		}
	}
}
