/*
 * Reads a configuration tree in which each top-level section is looked up by platform id and its
 * direct children hold string values. Callers can fetch a whole section as a dictionary, fetch a
 * single value, or find which sections define a given key.
 */
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.SettingsServer.Configuration
{
    public class NetCoreConfigurationReader
    {
        private readonly IConfiguration configuration;

        public NetCoreConfigurationReader(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public Dictionary<string, string> ProcessConfiguration(string platformId)
        {
            var sect = configuration.GetSection(platformId);
            // Only direct children are taken; a child that is itself a section maps to null. A
            // missing section yields an empty dictionary, not null.
            var dic = sect.GetChildren().ToDictionary(i => i.Key, i => i.Value);
            return dic;
        }

        public IEnumerable<string> GetSectionNamesContaining(string key)
        {
            // This query is lazy and is re-run against the current configuration on each
            // enumeration. A section matches only when the key holds a scalar value.
            var names = configuration.GetChildren()
                .Where(section => section.GetSection(key).Value != null)
                .Select(section => section.Key);
            return names;
        }

        public string ProcessConfiguration(string platformId, string key)
        {
            var section = configuration.GetSection(platformId);
            var item = section.GetSection(key);
            // Returns null when either the section or the key is absent.
            return item.Value;
        }
    }
}
