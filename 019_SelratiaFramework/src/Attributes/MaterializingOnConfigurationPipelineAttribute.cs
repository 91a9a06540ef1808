using System;

namespace Selratia.Framework.Attributes;

/// <summary>
/// Marks a command that is materialized (created) on the configuration pipeline; the flag tells
/// whether that creation counts as running on a Colibri thread.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class MaterializingOnConfigurationPipelineAttribute : Attribute
{
    public MaterializingOnConfigurationPipelineAttribute(bool treatAsColibriThread)
    {
        TreatAsColibriThread = treatAsColibriThread;
    }

    public bool TreatAsColibriThread { get; }
}
