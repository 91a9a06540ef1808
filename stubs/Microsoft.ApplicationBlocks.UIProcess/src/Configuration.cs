// Stand-in written for this project for Microsoft's UI Process Application Block: the task
// definitions, read from the application's configuration file or added in code.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Microsoft.ApplicationBlocks.UIProcess;

/// <summary>
/// The tasks the application knows. Read once from the config section "uipConfiguration":
/// <code>
/// &lt;section name="uipConfiguration" type="Microsoft.ApplicationBlocks.UIProcess.UIPConfigurationHandler, Microsoft.ApplicationBlocks.UIProcess"/&gt;
/// &lt;uipConfiguration&gt;
///   &lt;task name="T" controller="Ns.Controller, Asm" startView="A" statePersistence="Ns.Persistence, Asm"&gt;
///     &lt;view name="A" type="Ns.ViewA, Asm"/&gt;
///     &lt;view name="B" type="Ns.DialogB, Asm" openModal="true"/&gt;
///   &lt;/task&gt;
/// &lt;/uipConfiguration&gt;
/// </code>
/// </summary>
public sealed class UIPConfiguration
{
    private static UIPConfiguration current;
    private readonly Dictionary<string, TaskConfiguration> tasks = new Dictionary<string, TaskConfiguration>(StringComparer.Ordinal);

    public static UIPConfiguration Current => current ??= Load(ConfigurationManager.GetSection("uipConfiguration") as XmlNode);

    public void AddTask(TaskConfiguration task)
    {
        tasks[task.Name] = task;
    }

    public TaskConfiguration GetTask(string name)
    {
        if (!tasks.TryGetValue(name, out var task))
            throw new ConfigurationErrorsException($"No UIP task named '{name}' is configured.");
        return task;
    }

    private static UIPConfiguration Load(XmlNode section)
    {
        var configuration = new UIPConfiguration();
        if (section == null)
            return configuration;
        foreach (XmlElement t in section.SelectNodes("task"))
        {
            var task = new TaskConfiguration(t.GetAttribute("name"), TypeOf(t, "controller"), t.GetAttribute("startView"))
            {
                StatePersistenceType = t.HasAttribute("statePersistence") ? TypeOf(t, "statePersistence") : null,
                StartHidden = string.Equals(t.GetAttribute("startHidden"), "true", StringComparison.OrdinalIgnoreCase),
            };
            foreach (XmlElement v in t.SelectNodes("view"))
            {
                task.AddView(v.GetAttribute("name"), TypeOf(v, "type"));
                task.Views[v.GetAttribute("name")].OpenModal = string.Equals(v.GetAttribute("openModal"), "true", StringComparison.OrdinalIgnoreCase);
            }
            configuration.AddTask(task);
        }
        return configuration;
    }

    private static Type TypeOf(XmlElement e, string attribute) => Type.GetType(e.GetAttribute(attribute), throwOnError: true);
}

/// <summary>One task: its controller, its views by name and the view it starts with.</summary>
public sealed class TaskConfiguration
{
    public TaskConfiguration(string name, Type controllerType, string startView)
    {
        Name = name;
        ControllerType = controllerType;
        StartView = startView;
    }

    public string Name { get; }

    public Type ControllerType { get; }

    public string StartView { get; }

    public Type StatePersistenceType { get; set; }

    /// <summary>The task's start view is made (and joined to the task) but not shown: startHidden="true".</summary>
    public bool StartHidden { get; set; }

    public Dictionary<string, ViewSettings> Views { get; } = new Dictionary<string, ViewSettings>(StringComparer.Ordinal);

    public TaskConfiguration AddView(string name, Type viewType)
    {
        Views[name] = new ViewSettings(name, viewType);
        return this;
    }
}

/// <summary>Hands the "uipConfiguration" section to <see cref="UIPConfiguration"/> as XML.</summary>
public sealed class UIPConfigurationHandler : IConfigurationSectionHandler
{
    public object Create(object parent, object configContext, XmlNode section) => section;
}
