/*
 * Backs a modal dialog that edits which standard custom properties act as search filters.
 * InitializeAsync builds a SearchFilter covering every standard custom property type, fills it
 * from the caller's current selections, and passes it to the filter view model. It then passes the
 * search service's reinitialized values to the property views. GetSearchProperties reads the
 * checked properties back out, so it depends on InitializeAsync having run first.
 */
using Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Ui.Modal;

namespace Selratia.Ui.ColorRationalization.ViewModels
{
    public class EditSearchCustomPropertiesForColorRationalizationViewModel : ColibriViewModel, IModalDialogViewModel
    {
        private readonly ISearchBizService searchBizService;

        private readonly IPropertyTypeService propertyTypeService;

        public EditSearchCustomPropertiesForColorRationalizationViewModel(
            StandardCustomPropertiesFilterViewModel customPropertiesViewModel,
            ISearchBizService searchBizService,
            IPropertyTypeService propertyTypeService)
        {
            this.StandardCustomPropertiesViewModel = customPropertiesViewModel;

            this.searchBizService = searchBizService;

            this.propertyTypeService = propertyTypeService;
        }

        /// <summary>
        /// Declared after the constructor but set there; the setter is private, so only the
        /// constructor assigns it.
        /// </summary>
        private StandardCustomPropertiesFilterViewModel standardCustomPropertiesViewModel;

        public StandardCustomPropertiesFilterViewModel StandardCustomPropertiesViewModel
        {
            get => this.standardCustomPropertiesViewModel;
            private set => this.SetValue(ref this.standardCustomPropertiesViewModel, value);
        }

        /// <summary>
        /// A null or empty list skips the property fetch, so the filter holds no properties beyond
        /// what Reset leaves. Example: if the caller passes one checked property with value "red",
        /// that type gets "red" and checked, and every other type gets "" and unchecked.
        /// </summary>
        public async Task InitializeAsync(IList<SearchProperty> searchPropertiesOnViewModel) {
            SearchFilter searchFilter = new ();
            searchFilter.Reset();

            if ((searchPropertiesOnViewModel != null) && (searchPropertiesOnViewModel.Count > 0)) {
                var properties = await this.propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.STANDARD, RamphastosCancellationToken).ConfigureAwait(false);
                foreach (var propertyType in properties) {
                    // Matching is by PropertyTypeId; if the caller's list repeats an id,
                    // FirstOrDefault uses the first.
                    var propertyOnViewmodel = searchPropertiesOnViewModel.FirstOrDefault(i => i.PropertyTypeId == propertyType.PropertyTypeId);
                    SearchCustomProperty exportProperty = new(propertyType, propertyOnViewmodel?.PropertyValue ?? "", propertyOnViewmodel?.IsChecked ?? false);

                    searchFilter.Properties.Add(exportProperty);
                }
            }

            // The filter view model is initialized with the filter before the service
            // reinitializes values. The resulting dictionary then goes to InitCustomPropertyViews.
            this.StandardCustomPropertiesViewModel.Init(searchFilter);

            var selectedPropertiesDictionary = await this.searchBizService.ReinitializeCustomPropertiesWithGivenValuesAsync(searchFilter, this.RamphastosCancellationToken).ConfigureAwait(false);
            this.StandardCustomPropertiesViewModel.InitCustomPropertyViews(selectedPropertiesDictionary);
        }

        /// <summary>
        /// Returns only checked properties, so IsChecked is true on every item and the list is
        /// empty when none is checked. DisplayLabel() fills two constructor arguments.
        /// </summary>
        public List<SearchProperty> GetSearchProperties() {
            var rattlerFilterProperties = new List<SearchProperty>();
            foreach (var propertyViewModel in this.StandardCustomPropertiesViewModel.CustomPropertiesViewModel.PropertyViewModels) {
                if (propertyViewModel.Property.IsChecked) {
                    var searchProperty = new SearchProperty(propertyViewModel.Property.IsChecked, propertyViewModel.Property.Type.DisplayLabel(), propertyViewModel.Property.Type.PropertyTypeId, propertyViewModel.Property.PropertyValue, propertyViewModel.Property.Type.DisplayLabel());
                    rattlerFilterProperties.Add(searchProperty);
                }
            }

            return rattlerFilterProperties;
        }

        /// <summary>
        /// Always true for this dialog.
        /// </summary>
        public bool ModalModeActive => true;
    }
}
