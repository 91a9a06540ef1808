/*
 * Custom-property filter for standards. It builds the inner custom-properties view from the
 * Standard entry of the search data. It also supplies a title and a tooltip, each formed by
 * inserting the customized standard term into a localized format string.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public class StandardCustomPropertiesFilterViewModel : CustomPropertiesFilterViewModel
{
    public StandardCustomPropertiesFilterViewModel(IObjectFactory objectFactory)
        : base(objectFactory)
    { }

    public override void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        InitCustomPropertyViews(searchCustomProperties, CustomPropertyEntityTypeEnum.Standard);
    }

    #region Labels

    /// <summary>
    /// Recomputed on every read, so it follows the current customized standard term and the current
    /// localized literals.
    /// </summary>
    public string Title
    {
        get
        {
            return string.Format(LiteralsResx.Z0CustomProperties,
                                 CustomizedLiterals.Standard);
        }
    }

    public string Tooltip
    {
        get
        {
            return string.Format(LiteralsResx.ShowHideNotSelected0CpFilter,
                                 CustomizedLiterals.Standard);
        }
    }

    #endregion Labels
}
