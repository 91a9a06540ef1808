using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.JobAggregate;

public class JobPreviewWidgetDefinition : DomainEntity<Guid>
{
    /// <summary>
    /// The Type of the widget.
    /// </summary>
    public WidgetTypeEnum WidgetType { get; private set; }

    /// <summary>
    /// The Display Order of the widget. 0 based index.
    /// </summary>
    public int DisplayIndex { get; private set; }

    /// <summary>
    /// Settings is a JSON string that allows for extra data for a widget.
    /// This allows for flexibility in the future to add more addition without breaking changes.
    /// </summary>
    public string Settings { get; private set; }

    /// <summary>
    /// Every constructor ends up here, so all three properties are assigned exactly once at
    /// creation and can't be changed afterwards.
    /// </summary>
    private JobPreviewWidgetDefinition(Guid id, WidgetTypeEnum widgetType, int displayIndex, string settings)
        : base(id)
    {
        WidgetType = widgetType;
        DisplayIndex = displayIndex;
        Settings = settings;
    }

    /// <summary>
    /// Public construction gives the entity an empty Guid, which means the real identity has to be
    /// assigned later rather than by the caller.
    /// </summary>
    public JobPreviewWidgetDefinition(WidgetTypeEnum widgetType, int displayIndex, string settings)
        : this(Guid.Empty, widgetType, displayIndex, settings)
    {
    }
}
