/*
 * Search location view model for predictions; all of its behavior comes from the base class.
 */
namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation
{
    public class PredictionSearchLocationViewModel : SearchLocationBaseViewModel
    {
        #region Constructor

        public PredictionSearchLocationViewModel()
        {
        }

        #endregion Constructor
    }
}
