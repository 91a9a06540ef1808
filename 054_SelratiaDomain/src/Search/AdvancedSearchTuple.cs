/*
 * Holds the inputs of one advanced search: a filter, a search configuration, a post-processing
 * configuration and ten CustomPropertiesContainer instances, eight under "Standard Properties" and
 * two under "Standard Extended Properties". Every value is passed to the constructor, stored by
 * reference and exposed through get-only properties, so the tuple cannot be re-pointed after
 * construction. The containers themselves stay mutable, and the tuple has no Dispose of its own,
 * so disposing them is left to whoever holds them.
 */
namespace Selratia.Domain.Search;

public class AdvancedSearchTuple
{
    /// <summary>
    /// All ten container parameters have the same type, so callers must pass them in exactly this
    /// order; swapping two still compiles and silently mislabels them.
    /// </summary>
    public AdvancedSearchTuple(
        SearchFilter searchFilter,
        SearchConfiguration searchConfiguration,
        SearchPostProcessingConfiguration advancedSearchPostProcessingConfiguration,
        // Standard Properties
        CustomPropertiesContainer standardCustomPropertiesContainer,
        CustomPropertiesContainer catalogCustomPropertiesContainer,
        CustomPropertiesContainer sampleCustomPropertiesContainer,
        CustomPropertiesContainer resultCustomPropertiesContainer,
        CustomPropertiesContainer jobCustomPropertiesContainer,
        CustomPropertiesContainer colorQualityCustomPropertiesContainer,
        CustomPropertiesContainer jobMeasurementCustomPropertiesContainer,
        CustomPropertiesContainer substrateCustomPropertiesContainer,
        // Standard Extended Properties
        CustomPropertiesContainer brandCustomPropertiesContainer,
        CustomPropertiesContainer skuCustomPropertiesContainer
        )
    {
        // No null checks are made, so a null argument is stored and returned as null.
        SearchFilter = searchFilter;
        SearchConfiguration = searchConfiguration;
        AdvancedSearchPostProcessingConfiguration = advancedSearchPostProcessingConfiguration;
        
        StandardCustomPropertiesContainer = standardCustomPropertiesContainer;
        CatalogCustomPropertiesContainer = catalogCustomPropertiesContainer;
        SampleCustomPropertiesContainer = sampleCustomPropertiesContainer;
        ResultCustomPropertiesContainer = resultCustomPropertiesContainer;
        JobCustomPropertiesContainer = jobCustomPropertiesContainer;
        ColorQualityCustomPropertiesContainer = colorQualityCustomPropertiesContainer;
        JobMeasurementCustomPropertiesContainer = jobMeasurementCustomPropertiesContainer;
        SubstrateCustomPropertiesContainer = substrateCustomPropertiesContainer;
        BrandCustomPropertiesContainer = brandCustomPropertiesContainer;
        SkuCustomPropertiesContainer = skuCustomPropertiesContainer;
    }

    public SearchFilter SearchFilter { get; }
    public SearchConfiguration SearchConfiguration { get; }
    public SearchPostProcessingConfiguration AdvancedSearchPostProcessingConfiguration { get; }

    // Standard Properties
    public CustomPropertiesContainer StandardCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer CatalogCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer SampleCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer ResultCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer JobCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer ColorQualityCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer JobMeasurementCustomPropertiesContainer { get; }
    
    public CustomPropertiesContainer SubstrateCustomPropertiesContainer { get; }
    
    // Standard Extended Properties
    public CustomPropertiesContainer BrandCustomPropertiesContainer { get; }
    /// <summary>
    /// Nothing in the tuple links the SKU container to the brand container; each is an independent
    /// reference.
    /// </summary>
    public CustomPropertiesContainer SkuCustomPropertiesContainer { get; }
}
