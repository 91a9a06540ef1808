/*
 * Runs database maintenance in a fixed sequence. It first repairs null JSON property data, then
 * rebuilds the custom-property virtual columns and indexes for the abstract brand and brand item
 * tables, and finally rebuilds indexes. Custom-property work uses property type definitions
 * fetched from an external API, brand definitions for one table and SKU definitions for the other.
 * For each table, all existing custom-property columns and indexes are removed first and then
 * recreated one property type at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Services
{
    public class MaintenanceFacade
    {
        private readonly ILogger<MaintenanceFacade> logger;
        private readonly IExternalCustomPropertyTypesApi externalCustomPropertyTypesApi;
        private readonly IUniversalSearchRepository universalSearchRepository;
        private readonly IMaintenanceRepository maintenanceRepository;
        

        public MaintenanceFacade(ILogger<MaintenanceFacade> logger,
            IExternalCustomPropertyTypesApi externalCustomPropertyTypesApi,
            IUniversalSearchRepository universalSearchRepository,
            IMaintenanceRepository maintenanceRepository)
        {
            this.logger = logger;
            this.externalCustomPropertyTypesApi = externalCustomPropertyTypesApi;
            this.universalSearchRepository = universalSearchRepository;
            this.maintenanceRepository = maintenanceRepository;
        }


        /// <summary>
        /// Steps run strictly one after another, so an exception in one step stops the later steps.
        /// The token reaches the repository calls but not the two definition fetches.
        /// </summary>
        public async Task OptimizeDatabaseAsync(CancellationToken ct)
        {
            await FixNullJsonPropertyDataAsync(ct);
            
            await ReCreateAllCustomPropertyIndexAsync(ct);
            
            await RebuildIndexAsync(ct);
        }
        
        private Task RebuildIndexAsync(CancellationToken ct)
        {
            return maintenanceRepository.RebuildIndexAsync(ct);
        }

        private async Task ReCreateAllCustomPropertyIndexAsync(CancellationToken ct)
        {
            // Removal happens before the definitions are fetched. If the fetch throws, the brand
            // table is left without custom-property columns and indexes.
            await RemoveCustomPropertyVirtualColumnAndIndexAsync(Constants.AbstractBrandTableName, ct);
            var brandProperties = await externalCustomPropertyTypesApi.GetBrandPropertyTypeDefinitionsAsync();
            foreach (var propertyTypeDefintion in brandProperties)
            {
                // Definitions without an id are logged with their display name and skipped, and
                // the loop continues.
                if (propertyTypeDefintion.PropertyTypeId == null)
                {
                    logger.LogWarning("PropertyTypeId is null for {propertyTypeDisplayName}", propertyTypeDefintion.DisplayName);
                    continue;
                }
                
                await ReCreateCustomPropertyIndexAsync(Constants.AbstractBrandTableName, propertyTypeDefintion.PropertyTypeId, ct);
            }
            
            // Same sequence for the brand item table, driven by SKU definitions.
            await RemoveCustomPropertyVirtualColumnAndIndexAsync(Constants.BrandItemTableName, ct);
            var skuProperties = await externalCustomPropertyTypesApi.GetSkuPropertyTypeDefinitionsAsync();

            foreach (var propertyTypeDefintion in skuProperties)
            {
                if (propertyTypeDefintion.PropertyTypeId == null)
                {
                    logger.LogWarning("PropertyTypeId is null for {propertyTypeDisplayName}", propertyTypeDefintion.DisplayName);
                    continue;
                }
                
                await ReCreateCustomPropertyIndexAsync(Constants.BrandItemTableName, propertyTypeDefintion.PropertyTypeId, ct);
            }
        }

        private async Task ReCreateCustomPropertyIndexAsync(string tableName, string propertyTypeId, CancellationToken ct)
        {
            // The IsEnabled guard skips building the log call when debug logging is off.
            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug("Recreate index for type '{id}' on table '{name}'.", propertyTypeId, tableName);
            }
            
            await universalSearchRepository.ReCreateCustomPropertyIndexAsync(tableName, propertyTypeId, ct);
        }
        
        private async Task RemoveCustomPropertyVirtualColumnAndIndexAsync(string tableName, CancellationToken ct)
        {
            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug("Remove virtual columns and index on table '{name}'.", tableName);
            }
            
            await universalSearchRepository.RemoveCustomPropertyVirtualColumnAndIndexAsync(tableName, ct);
        }

        private Task FixNullJsonPropertyDataAsync(CancellationToken ct)
        {
            return maintenanceRepository.FixNullJsonPropertyDataAsync(ct);
        }
     }
}
