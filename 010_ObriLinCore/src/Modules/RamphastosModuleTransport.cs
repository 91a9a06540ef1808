/*
 * Collects the HTML templates of a module's views into a dictionary keyed by template URL, then
 * serializes that transport for the client. The JSON is cached once for each pair of module type
 * and locale. A template that fails to load is logged and skipped, so the transport can be
 * partial. Within one transport, the first view to claim a URL supplies its content.
 */
using System;
using System.Collections.Concurrent;
using ObriLin.Core.Logging;
using ObriLin.Core.Files;
using ObriLin.Core.HotReloading;
using ObriLin.Core.MethodHandling;
using ObriLin.Core.Reflection;
using ObriLin.Core.Serialization;
using ObriLin.Core.Utils;

namespace ObriLin.Core.Modules;

public class RamphastosModuleTransport
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosModuleTransport>();

    private readonly System.Collections.Generic.Dictionary<string, string> templates = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// This public dictionary is the content that SerializeForClient turns into the JSON sent to
    /// the client.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> Templates => templates;

	    private void AddTemplate(RamphastosView ramphastosView, string locale)
    {
        if (templates.ContainsKey(ramphastosView.TemplateUrl))
            return;

        var content = RamphastosResourceGetter.GetResourceString(ramphastosView.Template, locale);
        // Records which resource file backs this URL, for hot reloading; it runs only when the URL
        // is added, after the content has loaded.
        ResourceHotReloadingTool.CollectFileMapping(ramphastosView.Template.ResourceNamespace + "." + ramphastosView.Template.File, ramphastosView.TemplateUrl);

        templates[ramphastosView.TemplateUrl] = content;
    }

    private void AddTemplate(string templateUrl, string assembly, string file, string locale)
    {
        if (templates.ContainsKey(templateUrl))
            return;

        var content = RamphastosResourceGetter.GetResourceString(assembly, file, locale);

        templates[templateUrl] = content;
    }

    public RamphastosModuleTransport(RamphastosModule ramphastosModule, string locale)
    {
        foreach (RamphastosView view in ramphastosModule.DataTemplateManager.Views)
        {
            try
            {
                AddTemplate(view, locale);
            }
            catch (System.Exception error)
            {
                // One failing view does not stop the others from being collected.
                Logger.Error("Exception while attempting to add template", error);
            }
        }
    }
}

public static class RamphastosModuleTransportStorage
{
    /// <summary>
    /// The cache is private and never cleared, so later changes to a module's views do not reach
    /// the cached JSON.
    /// </summary>
    private static System.Collections.Concurrent.ConcurrentDictionary<MemberKey, string> moduleTransports = new System.Collections.Concurrent.ConcurrentDictionary<MemberKey, string>();

    public static string GetModuleTemplatesJson(RamphastosWindowModel windowModel, string locale)
    {
        // The module is looked up by the runtime type of the window model.
        RamphastosModule module = RamphastosModuleStorage.GetModule(windowModel.GetType());
        return GetModuleTemplatesJson(module, locale);
    }

    public static string GetModuleTemplatesJson(RamphastosModule module, string locale)
    {
        MemberKey key = new MemberKey(module.GetType(), locale);
        // Two threads may both miss and both build the JSON; TryAdd keeps the first entry, and
        // each caller returns the string it built itself.
        if (!moduleTransports.TryGetValue(key, out string? transportJson))
        {
            transportJson = RamphastosSerializer.SerializeForClient(new RamphastosModuleTransport(module, locale));
            moduleTransports.TryAdd(key, transportJson);
        }
        return transportJson;
    }
}
