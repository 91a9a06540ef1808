/*
 * Base for view models that edit search post-processing settings. The configuration starts as a
 * new default instance, so it is not null before Init. Init replaces it with the caller's object,
 * which may be null.
 */
using Selratia.Domain.Search;

namespace Selratia.Ui.Library.ViewModels.Search.PostProcessing;

public abstract class SearchPostProcessingBaseViewModel : LibrarySearchConfigViewModel
{
    #region Properties

    #region SearchPostProcessingConfiguration

    private SearchPostProcessingConfiguration searchPostProcessingConfiguration = new SearchPostProcessingConfiguration();

    public SearchPostProcessingConfiguration SearchPostProcessingConfiguration
    {
        get => searchPostProcessingConfiguration;
        private set => SetValue(ref searchPostProcessingConfiguration, value);
    }

    #endregion SearchPostProcessingConfiguration

    #endregion Properties

    #region Methods

    public void Init(SearchPostProcessingConfiguration searchPostProcessingConfig)
    {
        SearchPostProcessingConfiguration = searchPostProcessingConfig;
    }

    #endregion Methods


}
