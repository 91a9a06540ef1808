namespace Selratia.Domain.Search
{
    using Abstractions.Tracking;

    /// <summary>
    /// Contains all search settings including search filter and configuration.
    /// </summary>
    public class SearchSettings : ModelBase
    {
        /// <summary>
        /// Every field starts with an instance, and each getter below recreates one on read if null
        /// was assigned. Readers therefore never see null, although a null set through SetValue is
        /// still stored until the next read replaces it.
        /// </summary>
        private SearchConfiguration quickSearchConfiguration = new SearchConfiguration( ) ;
        private SearchFilter quickSearchFilter = new SearchFilter( ) ;
        private SearchConfiguration advancedSearchConfiguration = new SearchConfiguration( ) ;
        private SearchFilter advancedSearchFilter = new SearchFilter( ) ;
        private SearchPostProcessingConfiguration advancedSearchPostProcessingConfiguration = new SearchPostProcessingConfiguration( ) ;

        /// <summary>
        /// Gets or sets the search configuration for quick search.
        /// </summary>
        public SearchConfiguration QuickSearchConfiguration
        {
            // The lazy replacement writes the field directly, so no change notification is raised
            // for the new instance.
            get => quickSearchConfiguration ??= new SearchConfiguration( ) ;
            set => SetValue( ref quickSearchConfiguration , value , nameof( QuickSearchConfiguration ) ) ;
        }

        /// <summary>
        /// Gets or sets the search filter for quick search.
        /// </summary>
        public SearchFilter QuickSearchFilter
        {
            get => quickSearchFilter ??= new SearchFilter( ) ;
            set => SetValue( ref quickSearchFilter , value , nameof( QuickSearchFilter ) ) ;
        }

        /// <summary>
        /// Gets or sets the search configuration for advanced search.
        /// </summary>
        public SearchConfiguration AdvancedSearchConfiguration
        {
            get => advancedSearchConfiguration ??= new SearchConfiguration( ) ;
            set => SetValue( ref advancedSearchConfiguration , value , nameof( AdvancedSearchConfiguration ) ) ;
        }

        /// <summary>
        /// Gets or sets the search filter for advanced search.
        /// </summary>
        public SearchFilter AdvancedSearchFilter
        {
            get => advancedSearchFilter ??= new SearchFilter( ) ;
            set => SetValue( ref advancedSearchFilter , value , nameof( AdvancedSearchFilter ) ) ;
        }

        /// <summary>
        /// Gets or sets the search post processing configuration for advanced search.
        /// </summary>
        public SearchPostProcessingConfiguration AdvancedSearchPostProcessingConfiguration
        {
            get => advancedSearchPostProcessingConfiguration ??= new SearchPostProcessingConfiguration( ) ;
            set => SetValue( ref advancedSearchPostProcessingConfiguration , value , nameof( AdvancedSearchPostProcessingConfiguration ) ) ;
        }
    }

}
