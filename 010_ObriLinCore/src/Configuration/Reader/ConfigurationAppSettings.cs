/*
 * Lazily wraps ConfigurationManager.AppSettings in one shared instance created on the first call.
 * The path argument is not consulted, so every call returns that same instance and collection.
 */
using System.Collections.Specialized;
using System.Configuration;
using Microsoft.Extensions.Configuration;

namespace ObriLin.Core.Configuration.Reader
{
	internal class ConfigurationAppSettings
	{
		public System.Collections.Specialized.NameValueCollection AppSettings { get; private set; }

		protected ConfigurationAppSettings(System.Collections.Specialized.NameValueCollection appSettings)
		{
			AppSettings = appSettings;
		}

		private static ConfigurationAppSettings? instance;

		public static ConfigurationAppSettings GetInstanceByPath(string path)
		{
			if (instance == null)
			{
				instance = new ConfigurationAppSettings(System.Configuration.ConfigurationManager.AppSettings);
			}

			return instance;
		}
	}
}
