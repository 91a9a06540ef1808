using System.Collections.Generic;
using System.IO;

namespace ObriLin.Core.Configuration.Reader
{
	public abstract class ConfigurationReaderRule : IReadConfiguration
	{
		protected readonly string Path;
		protected ConfigurationReaderRule NextRule;

		protected ConfigurationReaderRule()
		{
		}

		protected ConfigurationReaderRule(string configFile)
		{
			Path = $"{Directory.GetCurrentDirectory()}{System.IO.Path.DirectorySeparatorChar}{configFile}";
		}

		public ConfigurationReaderRule Next(ConfigurationReaderRule rule)
		{
			NextRule = rule;
			return this;
		}

		/// <summary>
		/// A reader whose file is missing is skipped, but the chain still goes on to the next rule.
		/// A reader without a file (environment, Azure settings) always reads.
		/// </summary>
		public virtual Dictionary<string, string> ReadConfiguration(Dictionary<string, string>? config = null)
		{
			if (config == null)
				config = new Dictionary<string, string>();

			if (Path == null || File.Exists(Path))
				config = ProcessConfiguration(config);

			if (NextRule == null)
				return config;
			// The rules are walked recursively in the order they were linked.
			return NextRule.ReadConfiguration(config);
		}

		protected abstract Dictionary<string, string> ProcessConfiguration(Dictionary<string, string> config);
	}
}
