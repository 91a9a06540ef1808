/*
 * Builds plugin binder objects by reflection from assembly and type names held in configuration.
 * The single-binder path reads two settings and hands them to the string overload. The list path
 * splits one setting into "assembly|type" entries and creates each one in turn. The string
 * overload loads the assembly, resolves the type and instantiates it, then rethrows any failure
 * wrapped with both names. Both configuration-driven callers catch that exception, write it to the
 * console and carry on, returning null or leaving the entry out.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Root.Custom.Interfaces;
using System.Reflection;

namespace Selratia.Root.Plugins;

public static class PluginBinderFactory
{
    /// <summary>
    /// Returns null when either setting is blank or creation throws, so a missing or broken setting
    /// never stops startup; the keys are the same strings as RootPluginsConstants.CustomAssembly
    /// and CustomPluginBinder.
    /// </summary>
    public static IPluginBinder? CreatePluginBinder(IConfigurationManager configurationManager)
    {
        try
        {
            var customAssembly = configurationManager.GetSetting("CustomAssembly");
            var customPluginBinder = configurationManager.GetSetting("CustomPluginBinder");

            if (string.IsNullOrWhiteSpace(customAssembly) || string.IsNullOrWhiteSpace(customPluginBinder))
            {
                return null;
            }

            return CreatePluginBinder(customAssembly, customPluginBinder);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            return null;
        }
    }

    /// <summary>
    /// Example: "AsmA|Ns.BinderA;;AsmB|Ns.BinderB" gives two binders in that order, because the
    /// empty segment between the semicolons is skipped.
    /// </summary>
    public static IReadOnlyCollection<IPluginBinder> CreatePluginBinderList(string customPluginBinderListConfigKey, IConfigurationManager configurationManager)
    {
        if (string.IsNullOrWhiteSpace(customPluginBinderListConfigKey))
        {
            return Array.Empty<IPluginBinder>();
        }

        var customPluginBinderList = configurationManager.GetSetting(customPluginBinderListConfigKey);
        if (string.IsNullOrWhiteSpace(customPluginBinderList))
        {
            return Array.Empty<IPluginBinder>();
        }

        var customPluginBinders = new Queue<IPluginBinder>();
        // Neither this split nor the one on '|' trims its pieces, so spaces around names stay part
        // of the names passed on.
        var customPluginBinderKeyValueCollection = customPluginBinderList.Split(';');

        foreach (var customPluginBinderKeyValue in customPluginBinderKeyValueCollection)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(customPluginBinderKeyValue))
                {
                    continue;
                }

                var customPluginBinderValueCollection = customPluginBinderKeyValue.Split('|');
                // Entries such as "AsmA" or "AsmA|X|Y" are silently skipped.
                if (customPluginBinderValueCollection.Length != 2)
                {
                    continue;
                }

                var customAssembly = customPluginBinderValueCollection[0];
                var customPluginBinder = customPluginBinderValueCollection[1];

                var pluginBinder = CreatePluginBinder(customAssembly, customPluginBinder);
                // Null here comes from a blank name, or from a created object that does not
                // implement IPluginBinder.
                if (null == pluginBinder)
                {
                    continue;
                }

                customPluginBinders.Enqueue(pluginBinder);
            }
            catch (Exception ex)
            {
                // A failure in one entry is only logged, so the remaining entries are still
                // processed.
                Console.WriteLine(ex);
            }
        }

        // The queue keeps the binders in configuration order.
        return customPluginBinders;
    }

    /// <summary>
    /// Blank names return null instead of throwing, and the list path treats that null as "skip".
    /// </summary>
    public static IPluginBinder? CreatePluginBinder(string customAssembly, string customPluginBinder)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(customAssembly))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(customPluginBinder))
            {
                return null;
            }

            Assembly assembly = Assembly.Load(customAssembly);
            if (null == assembly)
            {
                throw new Exception($"Could not load assembly '{customAssembly}' for plugin binding.");
            }

            // The name must be namespace-qualified, and Assembly.GetType returns null when no such
            // type exists.
            Type? customPluginBinderType = assembly?.GetType(customPluginBinder);
            if (null == customPluginBinderType)
            {
                throw new Exception($"Could not load plugin binder type '{customPluginBinder}'.");
            }

            // Activator.CreateInstance needs a public parameterless constructor, and the "as" cast
            // yields null for a type that does not implement IPluginBinder.
            return Activator.CreateInstance(customPluginBinderType) as IPluginBinder;
        }
        catch (Exception ex)
        {
            // Embeds the full inner exception text so that callers logging to the console see the
            // root cause.
            throw new Exception($"Could not create plugin for assembly '{customAssembly}' and plugin-binder '{customPluginBinder}'. Reason: '{ex}'.");
        }
    }
}
