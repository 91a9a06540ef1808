/*
 * Holds one optional CustomPropertiesContainer per custom-property entity type for quick search,
 * each stored through a ModelBase SetValue setter. InitCustomPropertyContainers fills them from a
 * dictionary keyed by CustomPropertyEntityTypeEnum, building a new container with a copied list
 * for every key it finds. Keys absent from the dictionary leave the matching property as it was,
 * so a later call replaces only the containers it has data for.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Search;

public class QuickSearchCustomPropertiesContainerHolder : ModelBase
{
    /// <summary>
    /// Within this class each backing field is written only through its property's SetValue call;
    /// null means no container has been set for that entity type.
    /// </summary>
    private CustomPropertiesContainer? standardCustomPropertiesContainer;
    public CustomPropertiesContainer? StandardCustomPropertiesContainer
    {
        get => standardCustomPropertiesContainer;
        set => SetValue(ref standardCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? catalogCustomPropertiesContainer;
    public CustomPropertiesContainer? CatalogCustomPropertiesContainer
    {
        get => catalogCustomPropertiesContainer;
        set => SetValue(ref catalogCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? substrateCustomPropertiesContainer;
    public CustomPropertiesContainer? SubstrateCustomPropertiesContainer
    {
        get => substrateCustomPropertiesContainer;
        set => SetValue(ref substrateCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? sampleCustomPropertiesContainer;
    public CustomPropertiesContainer? SampleCustomPropertiesContainer
    {
        get => sampleCustomPropertiesContainer;
        set => SetValue(ref sampleCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? resultCustomPropertiesContainer;
    public CustomPropertiesContainer? ResultCustomPropertiesContainer
    {
        get => resultCustomPropertiesContainer;
        set => SetValue(ref resultCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? jobCustomPropertiesContainer;
    public CustomPropertiesContainer? JobCustomPropertiesContainer
    {
        get => jobCustomPropertiesContainer;
        set => SetValue(ref jobCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? colorQualityCustomPropertiesContainer;
    public CustomPropertiesContainer? ColorQualityCustomPropertiesContainer
    {
        get => colorQualityCustomPropertiesContainer;
        set => SetValue(ref colorQualityCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? jobMeasurementCustomPropertiesContainer;
    public CustomPropertiesContainer? JobMeasurementCustomPropertiesContainer
    {
        get => jobMeasurementCustomPropertiesContainer;
        set => SetValue(ref jobMeasurementCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? brandCustomPropertiesContainer;
    public CustomPropertiesContainer? BrandCustomPropertiesContainer
    {
        get => brandCustomPropertiesContainer;
        set => SetValue(ref brandCustomPropertiesContainer, value);
    }
    private CustomPropertiesContainer? skuCustomPropertiesContainer;
    public CustomPropertiesContainer? SkuCustomPropertiesContainer
    {
        get => skuCustomPropertiesContainer;
        set => SetValue(ref skuCustomPropertiesContainer, value);
    }
    
    /// <summary>
    /// Makes one TryGetValue per entity type for ten fixed keys, and ignores any other keys. A null
    /// dictionary throws NullReferenceException on the first lookup, and a key mapped to an empty
    /// collection still yields a container with an empty Properties list.
    /// </summary>
    public void InitCustomPropertyContainers(Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties)
    {
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.Standard, out var standardCustomProperties))
        {
            // The new container is stored in the property before the dictionary's list is
            // assigned, so anything reacting to the property assignment sees it without that list
            // yet.
            StandardCustomPropertiesContainer = new();
            // ToList copies the references into a new list, so adding or removing items in the
            // caller's collection later does not change this container's list.
            StandardCustomPropertiesContainer.Properties = standardCustomProperties.ToList();
        }

        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.Sample, out var colorFormulaCustomProperties))
        {
            SampleCustomPropertiesContainer = new CustomPropertiesContainer();
            SampleCustomPropertiesContainer.Properties = colorFormulaCustomProperties.ToList();
        }

        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.Catalog, out var catalogCustomProperties))
        {
            CatalogCustomPropertiesContainer = new CustomPropertiesContainer();
            CatalogCustomPropertiesContainer.Properties = catalogCustomProperties.ToList();
        }

        // The Result key fills ResultCustomPropertiesContainer;
        // JobMeasurementCustomPropertiesContainer is filled from the ColorQualitySample key
        // further down.
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.Result, out var jobMeasurementCustomProperties))
        {
            ResultCustomPropertiesContainer = new CustomPropertiesContainer();
            ResultCustomPropertiesContainer.Properties = jobMeasurementCustomProperties.ToList();
        }

        // The QcJob key feeds JobCustomPropertiesContainer.
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.QcJob, out var jobCustomProperties))
        {
            JobCustomPropertiesContainer = new CustomPropertiesContainer();
            JobCustomPropertiesContainer.Properties = jobCustomProperties.ToList();
        }

        // The ColorQualityJob key feeds ColorQualityCustomPropertiesContainer, separate from the
        // ColorQualitySample entries below.
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.ColorQualityJob, out var colorQualityCustomProperties))
        {
            ColorQualityCustomPropertiesContainer = new CustomPropertiesContainer();
            ColorQualityCustomPropertiesContainer.Properties = colorQualityCustomProperties.ToList();
        }

        // ColorQualitySample entries go to JobMeasurementCustomPropertiesContainer.
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.ColorQualitySample, out var colorDispenseMeasurementCustomProperties))
        {
            JobMeasurementCustomPropertiesContainer = new CustomPropertiesContainer();
            JobMeasurementCustomPropertiesContainer.Properties = colorDispenseMeasurementCustomProperties.ToList();
        }
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.Substrate, out var substrateCustomProperties))
        {
            SubstrateCustomPropertiesContainer = new CustomPropertiesContainer();
            SubstrateCustomPropertiesContainer.Properties = substrateCustomProperties.ToList();
        }
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.Brand, out var brandCustomProperties))
        {
            BrandCustomPropertiesContainer = new CustomPropertiesContainer();
            BrandCustomPropertiesContainer.Properties = brandCustomProperties.ToList();
        }
        // The BrandSku key feeds SkuCustomPropertiesContainer.
        if (searchCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.BrandSku, out var skuCustomProperties))
        {
            SkuCustomPropertiesContainer = new CustomPropertiesContainer();
            SkuCustomPropertiesContainer.Properties = skuCustomProperties.ToList();
        }
    }
}
