/*
 * Search location view model for recipes, with no members beyond its base.
 */
namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation
{
    public class RecipeSearchLocationViewModel : SearchLocationBaseViewModel
    {
        #region Constructor

        public RecipeSearchLocationViewModel()
        { }

        #endregion Constructor
    }
}
