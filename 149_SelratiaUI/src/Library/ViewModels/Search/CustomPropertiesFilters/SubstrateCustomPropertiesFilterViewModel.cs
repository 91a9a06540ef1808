/*
 * Custom-property filter for substrates. InitCustomPropertyViews passes the Substrate key to the
 * shared base setup, which shows that entry's properties, or none when the key is absent.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public class SubstrateCustomPropertiesFilterViewModel : CustomPropertiesFilterViewModel
{
    public SubstrateCustomPropertiesFilterViewModel(IObjectFactory objectFactory)
        : base(objectFactory)
    {
    }

    public override void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        InitCustomPropertyViews(searchCustomProperties, CustomPropertyEntityTypeEnum.Substrate);
    }
}
