/*
 * Custom-property filter for job measurements. InitCustomPropertyViews passes the JobMeasurement
 * key to the shared base setup, which shows that entry's properties, or none when the key is
 * absent.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public class JobMeasurementCustomPropertiesFilterViewModel : CustomPropertiesFilterViewModel
{
    public JobMeasurementCustomPropertiesFilterViewModel(IObjectFactory objectFactory)
        : base(objectFactory)
    {
    }

    public override void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        InitCustomPropertyViews(searchCustomProperties, CustomPropertyEntityTypeEnum.JobMeasurement);
    }
}
