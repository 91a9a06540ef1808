/*
 * Custom-property filter for brands. It builds the inner custom-properties view from the Brand
 * entry of the search data. It also supplies a title and a tooltip, each formed by inserting the
 * customized brand term into a localized format string.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public class BrandCustomPropertiesFilterViewModel : CustomPropertiesFilterViewModel
{
    public BrandCustomPropertiesFilterViewModel(IObjectFactory objectFactory)
        : base(objectFactory)
    {
    }

    public override void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        InitCustomPropertyViews(searchCustomProperties, CustomPropertyEntityTypeEnum.Brand);
    }

    #region Labels

    /// <summary>
    /// Recomputed on every read, so it follows the current customized brand term and the current
    /// localized literals.
    /// </summary>
    public string Title
    {
        get
        {
            return string.Format(LiteralsResx.Z0CustomProperties,
                                 CustomizedLiterals.Brand);
        }
    }

    public string Tooltip
    {
        get
        {
            return string.Format(LiteralsResx.ShowHideNotSelected0CpFilter,
                                 CustomizedLiterals.Brand);
        }
    }

    #endregion Labels
}
