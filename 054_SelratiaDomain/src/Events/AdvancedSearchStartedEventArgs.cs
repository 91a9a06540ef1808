/*
 * Bundles what an advanced search needs when it starts: the search filter, its configuration and
 * one CustomPropertiesContainer for each of ten entity kinds, from standard and catalog through
 * sku. Every value is passed to the constructor and exposed through a get-only property, so the
 * args cannot be reassigned after they are raised.
 */
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using System;

namespace Selratia.Domain.Events
{
    public class AdvancedSearchStartedEventArgs : EventArgs
    {
        public SearchFilter SearchFilter { get; }
        public SearchConfiguration SearchConfiguration { get; }
        public CustomPropertiesContainer StandardCustomPropertiesContainer { get; }
        public CustomPropertiesContainer CatalogCustomPropertiesContainer { get; }
        public CustomPropertiesContainer SampleCustomPropertiesContainer { get; }
        public CustomPropertiesContainer ResultCustomPropertiesContainer { get; }
        public CustomPropertiesContainer JobCustomPropertiesContainer { get; }
        public CustomPropertiesContainer ColorQualityCustomPropertiesContainer { get; }
        public CustomPropertiesContainer JobMeasurementCustomPropertiesContainer { get; }
        public CustomPropertiesContainer SubstrateCustomPropertiesContainer { get; }
        public CustomPropertiesContainer BrandCustomPropertiesContainer { get; }
        public CustomPropertiesContainer SkuCustomPropertiesContainer { get; }

        /// <summary>
        /// Callers must match the parameter order exactly. All ten containers share one type, so a
        /// swapped argument still compiles.
        /// </summary>
        public AdvancedSearchStartedEventArgs(
            SearchFilter searchFilter, 
            SearchConfiguration searchConfiguration,
            CustomPropertiesContainer standardCustomPropertiesContainer,
            CustomPropertiesContainer catalogCustomPropertiesContainer,
            CustomPropertiesContainer sampleCustomPropertiesContainer,
            CustomPropertiesContainer resultCustomPropertiesContainer,
            CustomPropertiesContainer jobCustomPropertiesContainer,
            CustomPropertiesContainer colorQualityCustomPropertiesContainer,
            CustomPropertiesContainer jobMeasurementCustomPropertiesContainer,
            CustomPropertiesContainer substrateCustomPropertiesContainer,
            CustomPropertiesContainer brandCustomPropertiesContainer,
            CustomPropertiesContainer skuCustomPropertiesContainer)
        {
            // Only the filter and the configuration go through Check.ArgumentNullCheck, with
            // ".ctor" as the member name. Nothing here rejects a null container, so handlers may
            // receive any of the ten as null.
            Check.ArgumentNullCheck(searchFilter, nameof(searchFilter), ".ctor");
            Check.ArgumentNullCheck(searchConfiguration, nameof(searchConfiguration), ".ctor");

            SearchFilter = searchFilter;
            SearchConfiguration = searchConfiguration;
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

    }
}
