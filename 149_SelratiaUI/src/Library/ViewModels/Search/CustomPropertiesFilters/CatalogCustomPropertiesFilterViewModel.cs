/*
 * Custom-property filter for catalogs. InitCustomPropertyViews passes the Catalog key to the
 * shared base setup, which shows that entry's search properties, or none when the dictionary lacks
 * the key.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public class CatalogCustomPropertiesFilterViewModel : CustomPropertiesFilterViewModel
{
    public CatalogCustomPropertiesFilterViewModel(IObjectFactory objectFactory)
        : base(objectFactory)
    {
    }

    public override void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        InitCustomPropertyViews(searchCustomProperties, CustomPropertyEntityTypeEnum.Catalog);
    }
}
