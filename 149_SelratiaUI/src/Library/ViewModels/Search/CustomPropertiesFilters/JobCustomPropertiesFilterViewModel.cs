/*
 * Custom-property filter for jobs. InitCustomPropertyViews passes the Job key to the shared base
 * setup, so only that entry of the search data is shown, or none if the key is missing.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public class JobCustomPropertiesFilterViewModel : CustomPropertiesFilterViewModel
{
    public JobCustomPropertiesFilterViewModel(IObjectFactory objectFactory)
        : base(objectFactory)
    {
    }

    public override void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        InitCustomPropertyViews(searchCustomProperties, CustomPropertyEntityTypeEnum.Job);
    }
}
