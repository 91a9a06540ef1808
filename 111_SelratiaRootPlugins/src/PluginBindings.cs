/*
 * A dependency-injection bindings module that lets plugin binders named in configuration add
 * registrations to the container.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Root.Custom.Interfaces;

namespace Selratia.Root.Plugins;

public class PluginBindings : ColibriDiBindings
{
    private readonly IConfigurationManager configurationManager;

    public PluginBindings(IConfigurationManager configurationManager)
    {
        ArgumentNullException.ThrowIfNull(configurationManager, nameof(configurationManager));

        this.configurationManager = configurationManager;
    }

    /// <summary>
    /// The single configured binder extends the container first, then each list binder in order. An
    /// exception from the single binder's ExtendBinding is not caught here, but one from a list
    /// binder is only logged.
    /// </summary>
    public override void Register(IContainer container)
    {
        PluginBinderFactory.CreatePluginBinder(configurationManager)?.ExtendBinding(container);
        var customPluginBinders = PluginBinderFactory.CreatePluginBinderList(RootPluginsConstants.CustomPluginBinderList, configurationManager);
        foreach (var pluginBinder in customPluginBinders)
        {
            try
            {
                if (null == pluginBinder)
                {
                    continue;
                }

                pluginBinder.ExtendBinding(container);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
