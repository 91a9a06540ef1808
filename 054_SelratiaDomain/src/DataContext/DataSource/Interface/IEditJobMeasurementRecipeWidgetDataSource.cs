using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the recipe correction and lightbox widgets: the colorimetry of the selected
/// sequence with the default condition, job type and job settings.
/// </summary>
public interface IEditJobMeasurementRecipeWidgetDataSource : IHasColorimetryData,
    IHasDefaultJobCondition,
    IHasJobType,
    IHasJobSettings
{
}
