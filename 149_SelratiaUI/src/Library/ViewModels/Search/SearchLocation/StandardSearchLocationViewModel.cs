/*
 * Search location view model for standards, adding two labels for the view. Both labels are
 * recomputed on each read by inserting the customized term for standards into a localized format
 * string. One labels the show/hide toggle for unselected locations, and the other labels the
 * search location section.
 */
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Library.ViewModels.Search.SearchLocation
{
    public class StandardSearchLocationViewModel : SearchLocationBaseViewModel
    {
        #region Constructor

        public StandardSearchLocationViewModel()
        { }

        #endregion Constructor

        #region Properties

        #region ShowHideNotSelected0LocationsLabel
        public string ShowHideNotSelected0LocationsLabel
        {
            get
            {
                return string.Format(LiteralsResx.ShowHideNotSelected0Locations,
                                     CustomizedLiterals.Standard);
            }
        }
        #endregion ShowHideNotSelected0LocationsLabel

        #region StandardSearchLocationLabel
        public string StandardSearchLocationLabel
        {
            get
            {
                return string.Format(LiteralsResx.Z0SearchLocation,
                                     CustomizedLiterals.Standard);
            }
        }
        #endregion StandardSearchLocationLabel

        #endregion Properties
    }
}
