/*
 * Builds the inputs for a substrate advanced search in two steps.
 * CreateSubstrateAdvancedSearchModelAsync produces a model offering the lifecycle statuses and the
 * custom property types of the Sample entity type from the property type cache.
 * CreateFilterAndConfigurationsAsync takes a filled-in model and turns it into a SearchFilter and
 * a SearchConfiguration, packed into an AdvancedSearchTuple. The custom property values are turned
 * into search properties by the common advanced search service, and the converted list is shared
 * between the filter and a property container.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Biz.SearchBizServices;

public class SpecificSubstrateAdvancedSearchBizService(
    IPropertyTypeByTableCache propertyTypeByTableCache,
    SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService)
    : ISpecificSubstrateAdvancedSearchBizService
{
    private readonly IPropertyTypeByTableCache propertyTypeByTableCache = propertyTypeByTableCache;
    private readonly SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService = specificCommonAdvancedSearchBizService;

    public async Task<AdvancedSearchTuple> CreateFilterAndConfigurationsAsync(SubstrateAdvancedSearchModel model, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(model, nameof(model));
        var filter = new SearchFilter();
        // Reset runs before any field is set, so it cannot overwrite the values assigned below.
        filter.Reset();
        filter.Name = model.SubstrateName;
        // Each SearchBy flag follows from its input; a whitespace-only name is still copied but
        // leaves SearchByName false.
        filter.SearchByName = !string.IsNullOrWhiteSpace(model.SubstrateName);
        filter.Id = model.SubstrateId;
        filter.SearchById = !string.IsNullOrWhiteSpace(model.SubstrateId);
        filter.CieL = model.CieL;
        filter.Ciea = model.CieA;
        filter.Cieb = model.CieB;
        filter.DeltaE = model.DeltaE;
        filter.DeltaE00 = model.DeltaE00;
        filter.DeltaECmc = model.DeltaECmc;
        // Color search is on when any of the three tolerances has a non-NaN value, e.g. DeltaE
        // null, DeltaE00 NaN, DeltaECmc 2.0 gives true; the CIE values alone do not turn it on.
        filter.SearchByColor = model.DeltaE.HasValue && !double.IsNaN(model.DeltaE.Value)
                               || model.DeltaE00.HasValue && !double.IsNaN(model.DeltaE00.Value)
                               || model.DeltaECmc.HasValue && !double.IsNaN(model.DeltaECmc.Value);

        // A status is always set on the filter, but it only applies when an Oid other than null or
        // Guid.Empty was selected.
        var status = SampleLifeCycleStatus.GetStatusOrDefault(model.SelectedStatusOid);
        filter.SetSampleStatus(status);
        filter.SearchBySampleStatus = model.SelectedStatusOid is not null && model.SelectedStatusOid != Guid.Empty;

        filter.ModificationDateAfter = model.ModificationDateStart;
        filter.ModificationDateBefore = model.ModificationDateEnd;
        filter.CreationDateAfter = model.CreationDateStart;
        // Only the modification date bounds get Checked flags; the creation bounds are copied
        // without one.
        filter.ModificationDateAfterChecked = model.ModificationDateStart.HasValue;
        filter.CreationDateBefore = model.CreationDateEnd;
        filter.ModificationDateBeforeChecked = model.ModificationDateEnd.HasValue;
        // True if any property has a non-empty value; CustomProperties must not be null here.
        filter.SearchByCustomProperties = model.CustomProperties.Any(i => !string.IsNullOrEmpty(i.PropertyValue));

        var properties = await specificCommonAdvancedSearchBizService.CreateSearchCustomPropertiesAsync(model.CustomProperties, ct).ConfigureAwait(false);
        filter.Properties = properties.Convert();

        var config = new SearchConfiguration();
        // All what and where flags are cleared first, so only wildcard matching and substrates are
        // switched on.
        config.SetAllWhatPropertiesTo(false);
        config.SetAllWherePropertiesTo(false);
        config.WildCardSearch = true;
        config.SearchSubstrates = true;

        // The container gets the same Properties list as the filter.
        var sampleContainer = new CustomPropertiesContainer() { Properties = filter.Properties };

        var tuple = new AdvancedSearchTuple(filter, config, new SearchPostProcessingConfiguration(), null, null, sampleContainer, null, null, null, null, null, null, null);
        return tuple;
    }

    public async Task<SubstrateAdvancedSearchModel> CreateSubstrateAdvancedSearchModelAsync(CancellationToken ct = default)
    {
        // The cache lookup starts before the status list is built and is awaited afterwards, so
        // the two overlap.
        var allStatesTask = propertyTypeByTableCache.GetPropertyTypesByTableNameAsync(ct);
        var statusList = SampleLifeCycleStatus.AllStates.Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.Name)).ToList();
        var cache = await allStatesTask.ConfigureAwait(false);
        var sampleProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();
        // Only property types of the Sample entity type are offered; without such an entry
        // CustomProperties is an empty list.
        if (cache.TryGetValue(Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyEntityTypeEnum.Sample, out var samplesPropertyTypes))
        {
            foreach (var (key, value) in samplesPropertyTypes)
            {
                var propertyName = key;
                var propertyType = value;
                var displayLabel = propertyType.DisplayLabel();
                // Property types without enumerations get a null value list; each search item
                // starts with an empty value.
                var dropDownPropertyValues = propertyType.PropertyEnumerations?.Select(pe => new SpecificAdvancedSearchCustomPropertyEnumerationItem(pe.PropertyValue, pe.DisplayLabel())).ToList();
                var searchItem = new SpecificAdvancedSearchCustomPropertySearchItem(propertyName, displayLabel, dropDownPropertyValues, "");
                sampleProperties.Add(searchItem);
            }
        }
        var model = new SubstrateAdvancedSearchModel()
        {
            AllStatusValues = statusList,
            CustomProperties = sampleProperties,
        };
        return model;

    }
}
