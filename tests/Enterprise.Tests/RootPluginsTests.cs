/*
 * Checks that PluginBinderFactory builds binders from a semicolon-separated setting of
 * assembly|type pairs. A minimal IConfigurationManager serves the list under one key, and the test
 * counts which entries became binders.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Root.Custom.Interfaces;
using Selratia.Root.Plugins;
using Xunit;

namespace Enterprise.Tests
{
    public class RootPluginsTests
    {
        public class ListedBinder : IPluginBinder
        {
            public void ExtendBinding(IContainer diContainer) { }
        }

        private class Settings : IConfigurationManager
        {
            private readonly Dictionary<string, string> values;
            public Settings(Dictionary<string, string> values) { this.values = values; }
            public string GetSetting(string name) => values.TryGetValue(name, out var v) ? v : null;
        }

        [Fact]
        public void PluginListKeepsWellFormedEntriesInOrderAndSkipsMalformedOnes()
        {
            // "assembly|type" entries separated by ';'; an entry without exactly one '|' and a type
            // that is no IPluginBinder are skipped, an unknown assembly is caught, the rest load.
            var binder = typeof(ListedBinder).FullName;
            // typeof(...).FullName of a nested class has the form Namespace.Outer+Inner, so the
            // entries name the nested types the way reflection lists them. The first and last
            // entries are identical, and both are expected to load.
            var list = $"Enterprise.Tests|{binder};no-pipe;a|b|c;Enterprise.Tests|{typeof(Settings).FullName};Missing.Assembly|X;Enterprise.Tests|{binder}";
            var settings = new Settings(new Dictionary<string, string> { [RootPluginsConstants.CustomPluginBinderList] = list });

            var binders = PluginBinderFactory.CreatePluginBinderList(RootPluginsConstants.CustomPluginBinderList, settings);

            Assert.Equal(2, binders.Count);
            Assert.All(binders, b => Assert.IsType<ListedBinder>(b));
            Assert.Null(PluginBinderFactory.CreatePluginBinder(settings));
        }
    }
}
