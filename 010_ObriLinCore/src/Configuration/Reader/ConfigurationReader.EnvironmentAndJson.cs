/*
 * Two configuration rules fill a string dictionary: one copies prefixed environment variables, the
 * other flattens a JSON file through Microsoft.Extensions.Configuration, and both overwrite keys
 * already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;

namespace ObriLin.Core.Configuration.Reader
{
    /// <summary>
    /// Copies every environment variable whose name starts with the "Belvano_" prefix into the
    /// configuration, with the prefix removed.
    /// </summary>
    public class EnvironmentVariableConfigurationReader : ConfigurationReaderRule
    {
        private IDictionary Envars;

        public EnvironmentVariableConfigurationReader()
        {
            // Variables are read once here, so changes made after construction are not seen by
            // ProcessConfiguration.
            Envars = Environment.GetEnvironmentVariables();
        }

        protected override Dictionary<string, string> ProcessConfiguration(Dictionary<string, string> config)
        {
            foreach (DictionaryEntry entry in Envars)
            {
                string key = entry.Key.ToString();
                // The prefix match is case-sensitive; "Belvano_Db:Host" is stored under the key
                // "Db:Host".
                if (key.StartsWith("Belvano_"))
                {
                    config[key.Substring("Belvano_".Length)] = entry.Value.ToString();
                }
            }

            return config;
        }
    }

    public class NetCoreConfigurationReader : ConfigurationReaderRule
    {
        public NetCoreConfigurationReader()
            : this("appsettings.json")
        {
        }

        public NetCoreConfigurationReader(string configFile)
            : base(configFile)
        {
        }   

        protected override Dictionary<string, string> ProcessConfiguration(Dictionary<string, string> configDictionary)
        {
            // AsEnumerable flattens nested JSON into colon keys, so {"A":{"B":1}} gives "A:B" =
            // "1" plus an "A" entry with a null value; the file is not added as optional, so a
            // missing file throws.
            foreach (var kvp in new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddJsonFile(Path).Build().AsEnumerable())
            {
                configDictionary[kvp.Key] = kvp.Value;
            }

            return configDictionary;
        }

    }
}
