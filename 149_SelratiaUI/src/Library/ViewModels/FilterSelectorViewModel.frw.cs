/*
 * Holds the search configuration that a filter selector view binds to, and exposes labels built
 * from resource format strings. The constructor starts with an empty configuration, so bindings
 * have an object before Initialize replaces it through the same private setter.
 */
using ObriLin.Core;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Library.ViewModels
{
    /// <summary>
    /// Selects current filters
    /// </summary>
    public class FilterSelectorViewModel : RamphastosViewModel
    {
        #region Private members

        private readonly IWhiteLabelService whiteLabelService;
        private SearchConfiguration searchConfiguration;
        
        #endregion Private members

        #region Construction

        public FilterSelectorViewModel(IWhiteLabelService whiteLabelService)
        {
            // Enabled before the first SearchConfiguration assignment below, which already passes
            // through SetValue.
            base.WatchPropertyChanges = true;
            this.SearchConfiguration = new SearchConfiguration();
            this.whiteLabelService = whiteLabelService;
        }

        /// <summary>
        /// Replaces the default configuration as is. Nothing here checks the argument, so null is
        /// stored too.
        /// </summary>
        public void Initialize(SearchConfiguration newSearchConfiguration)
        {
            this.SearchConfiguration = newSearchConfiguration;
        }

        #endregion Construction
        #region Bound Properties

        /// <summary>
        /// Asks the service on every read. The value is not cached here.
        /// </summary>
        public string JobName { get { return whiteLabelService.JobName(); } }

        public SearchConfiguration SearchConfiguration
        {
            get { return searchConfiguration; }
            // Only the constructor and Initialize call this. SetValue receives the property name.
            private set { this.SetValue(ref searchConfiguration, value, nameof(SearchConfiguration)); }
        }

        #endregion // Bound Properties
        #region Customized Literals
        /// <summary>
        /// Each label formats its resource string with CustomizedLiterals.Standard as the first
        /// argument and is rebuilt on every read.
        /// </summary>
        public string SearchColorByStandardLabel { get { return string.Format(LiteralsResx.SearchColorBy0, CustomizedLiterals.Standard); } }
        public string Z0OptionsLabel { get { return string.Format(LiteralsResx.Z0Options, CustomizedLiterals.Standard); } }
        public string Search0Label { get { return string.Format(LiteralsResx.Search0, CustomizedLiterals.Standard); } }
        #endregion
    }
}
