/*
 * Setting keys for plugin-binder configuration; the first two match the literals
 * PluginBinderFactory reads.
 */
namespace Selratia.Root.Plugins;

public class RootPluginsConstants
{
    public const string CustomAssembly = "CustomAssembly";
    public const string CustomPluginBinder = "CustomPluginBinder";
    public const string CustomPluginBinderList = "CustomPluginBinderList";
}
