/*
 * Search location view model for jobs; all of its behavior comes from the base class.
 */
namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation
{
    public class JobSearchLocationViewModel : SearchLocationBaseViewModel
    {
        #region Constructor

        public JobSearchLocationViewModel()
        {
        }

        #endregion Constructor
    }
}
