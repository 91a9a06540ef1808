/*
 * Base for the search location view models. Init stores the search configuration that the view
 * binds to, and that configuration stays null until Init is called. SearchColorByStandardLabel
 * builds its text on every read by inserting the customized term for standards into a localized
 * format string.
 */
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation;

public abstract class SearchLocationBaseViewModel : LibrarySearchConfigViewModel
{
    #region Constructor

    protected SearchLocationBaseViewModel()
    {
    }

    #endregion Constructor

    #region Properties

    #region SearchConfiguration

    private SearchConfiguration searchConfiguration;
    public SearchConfiguration SearchConfiguration
    {
        get => searchConfiguration;
        private set => SetValue(ref searchConfiguration, value);
    }

    #endregion SearchConfiguration

    #region SearchColorByStandardLabel
    public string SearchColorByStandardLabel
    {
        get
        {
            return string.Format(LiteralsResx.SearchColorBy0,
                                 CustomizedLiterals.Standard);
        }
    }
    #endregion SearchColorByStandardLabel

    #endregion Properties

    #region Methods

    /// <summary>
    /// Each call replaces the stored configuration object, including with null.
    /// </summary>
    public void Init(SearchConfiguration searchConfigurationInstance)
    {
        SearchConfiguration = searchConfigurationInstance;
    }

    #endregion Methods
}
