/*
 * Backs a modal dialog for choosing which result custom properties a sequential group searches on,
 * and with what values. InitializeAsync must run first. It loads the result property types, merges
 * in the group's saved search properties, hands the resulting filter to the wrapped filter view
 * model, and then has the search service rebuild that view model's property editors.
 * GetSearchProperties later reads the editors back and returns only the checked ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;
using Selratia.Ui.Modal;
using CustomPropertyViewModels =
    Selratia.Ui.CustomProperties.ViewModels.CustomPropertyViewModel;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels;

public class EditSearchCustomPropertiesForGroupViewModel: ColibriViewModel, IModalDialogViewModel
{
    private readonly ISearchBizService searchBizService;

    private readonly IPropertyTypeService propertyTypeService;

    /// <summary>
    /// Set once in the constructor. InitializeAsync calls its Init and InitCustomPropertyViews, and
    /// GetSearchProperties reads its PropertyViewModels.
    /// </summary>
    private ResultCustomPropertiesFilterViewModel resultCustomPropertiesViewModel;

    public ResultCustomPropertiesFilterViewModel ResultCustomPropertiesViewModel
    {
        get => resultCustomPropertiesViewModel;
        private set => SetValue(ref resultCustomPropertiesViewModel, value);
    }

    public EditSearchCustomPropertiesForGroupViewModel(ResultCustomPropertiesFilterViewModel customPropertiesViewModel,
                                                       ISearchBizService searchBizService,
                                                       IPropertyTypeService propertyTypeService)
    {
        ResultCustomPropertiesViewModel = customPropertiesViewModel;
        this.searchBizService = searchBizService;
        this.propertyTypeService = propertyTypeService;
    }

    public async Task InitializeAsync(SequentialGroup sequentialGroup)
    {
        var searchFilter = new SearchFilter();
        searchFilter.Reset();

        // Get all Result origin Product Custom properties and create list of lookup objects SearchCustomProperty
        // which are allowed for search

        var resultProperties =
            await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.RESULT, RamphastosCancellationToken)
                .ConfigureAwait(false);
        var allCustomProperties = new List<CustomPropertyTypeReadOnlyModel>();
        allCustomProperties.AddRange(resultProperties);
        // Tracks the PropertyTypeIds already added, so a type id repeated in the loaded list
        // produces one filter entry and the first occurrence wins.
        var searchPropertyIds = new HashSet<string>();

        foreach (var propertyType in allCustomProperties)
        {
            if (searchPropertyIds.Contains(propertyType.PropertyTypeId))
            {
                continue;
            }

            // Saved values come from the group's matching entry; with no match, the property
            // starts unchecked with an empty value. Example: loaded types A, B, A and a saved A
            // with value 5 checked give A (5, checked) and B (empty, unchecked), and the second A
            // is skipped.
            var sequentialGroupProperty =
                sequentialGroup.SearchProperties.FirstOrDefault(i =>
                                                                    i.PropertyTypeId == propertyType.PropertyTypeId);
            var property = new SearchCustomProperty(propertyType,
                                                    sequentialGroupProperty?.PropertyValue ?? "",
                                                    sequentialGroupProperty?.IsChecked ?? false);
            searchFilter.Properties.Add(property);
            searchPropertyIds.Add(propertyType.PropertyTypeId);
        }

        // The filter view model gets the filter before the service call, and the dictionary the
        // service returns is then used to build the property views.
        ResultCustomPropertiesViewModel.Init(searchFilter);

        var customPropertiesDictionary =
            await searchBizService.ReinitializeCustomPropertiesWithGivenValuesAsync(searchFilter,
                                                                                    RamphastosCancellationToken)
                                  .ConfigureAwait(false);
        ResultCustomPropertiesViewModel.InitCustomPropertyViews(customPropertiesDictionary);
    }

    public List<SearchProperty> GetSearchProperties()
    {
        var output = new List<SearchProperty>();
        foreach (CustomPropertyViewModels property in ResultCustomPropertiesViewModel.CustomPropertiesViewModel
                                                                                     .PropertyViewModels)
        {
            // Unchecked properties are dropped, so every SearchProperty returned carries IsChecked
            // true.
            if (!property.Property.IsChecked)
            {
                continue;
            }

            // The type's display label is passed both as the second and as the last constructor
            // argument.
            output.Add(new SearchProperty(property.Property.IsChecked,
                                          property.Property.Type.DisplayLabel(),
                                          property.Property.Type?.PropertyTypeId,
                                          property.Property.PropertyValue,
                                          property.Property.Type?.DisplayLabel()));
        }

        return output;
    }

    public bool ModalModeActive => true;
}
