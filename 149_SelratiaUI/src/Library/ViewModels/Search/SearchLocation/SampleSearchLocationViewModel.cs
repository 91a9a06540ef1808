/*
 * Search location view model for samples, with no members beyond its base.
 */
namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation
{
    public class SampleSearchLocationViewModel : SearchLocationBaseViewModel
    {
        #region Constructor

        public SampleSearchLocationViewModel()
        { }

        #endregion Constructor
    }
}
