/*
 * Describes one preview widget: its type, display position and a settings string; values are fixed
 * at construction, and the public constructor uses Guid.Empty as the id.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public class TemplatePreviewWidgetDefinition : DomainEntity<Guid>
{
    public WidgetTypeEnum WidgetType { get; private set; }
    public int DisplayIndex { get; private set; }
    public string Settings { get; private set; }

    private TemplatePreviewWidgetDefinition(Guid id, WidgetTypeEnum widgetType, int displayIndex, string settings) : base(id)
    {
        WidgetType = widgetType;
        DisplayIndex = displayIndex;
        Settings = settings;
    }

    /// <summary>
    /// Chains to the private constructor with Guid.Empty, so no id is generated here.
    /// </summary>
    public TemplatePreviewWidgetDefinition(WidgetTypeEnum widgetType, int displayIndex, string settings)
     : this(Guid.Empty, widgetType, displayIndex, settings)
    {
    }
}
