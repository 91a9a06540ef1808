/*
 * Search location view model for catalogs, adding nothing to its base.
 */
namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation;

public class CatalogSearchLocationViewModel : SearchLocationBaseViewModel
{
    #region Constructor

    public CatalogSearchLocationViewModel()
    { }

    #endregion Constructor
}
