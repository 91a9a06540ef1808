/*
 * Builds flat preview rows for the production data in one folder. It loads the folder's production
 * data, fetches the referenced can data, results and colorant sets in bulk, and joins them in
 * memory. Each production data item yields one preview row. When a reference is not found, that
 * row's text fields stay null, Total becomes 0 and ResultOid becomes Guid.Empty.
 */
using System.Linq;

using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions;

public static class ProductionDataForPreviewRepositoryExtension
{
    public static async Task<IList<ProductionDataForPreview>> GetPreviewByFolderAsync(this IProductionDataRepository productionDataRepository, ICanDataRepository canDataRepository, IResultRepository resultRepository, IColorantSetRepository colorantSetRepository, IColibriLogger logger, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default)
    {
        try {
            var productionDatas = await productionDataRepository.GetByFolderAsync(folderOid, excludeCustomProperties, excludePrivateCustomProperties, forNavigation, cancellationToken).ConfigureAwait(false);
            // A null CanDataOid is mapped to Guid.Empty so the OID list has a non-nullable type.
            var canDataOids = productionDatas.Select(i => i.CanDataOid ?? Guid.Empty);
            var productionDataResults = productionDatas.Select(i => i.ResultOid);

            var canDatas = await canDataRepository.GetByOidsAsync(canDataOids.ToList(), excludeCustomProperties, forNavigation, cancellationToken).ConfigureAwait(false);
            var results = await resultRepository.GetByOidsAsync(productionDataResults.ToList(), forNavigation, cancellationToken).ConfigureAwait(false);
            // The colorant set lookup depends on the loaded results, so it has to run after the
            // result fetch.
            var resultColorantSetOids = results.Select(i => i.ColorantSetOid ?? Guid.Empty);
            var colorantSets = await colorantSetRepository.GetPreviewsAsync(resultColorantSetOids, cancellationToken).ConfigureAwait(false);

            var previews = new List<ProductionDataForPreview>();

            foreach (var productionData in productionDatas)
            {
                // Each lookup is a linear search, so the join costs rows times loaded items.
                var can = canDatas.FirstOrDefault(i => i.Oid == productionData.CanDataOid);
                var resultRow = results.FirstOrDefault(i => i.Oid == productionData.ResultOid);

                // If the result is missing, comparing against a null ColorantSetOid matches
                // nothing, so ColorantSet stays null.
                var preview = new ProductionDataForPreview
                {
                    ColorPreview = resultRow?.ColorPreview,
                    Name = resultRow?.Name,
                    ColorantSet = colorantSets.FirstOrDefault(i => i.Oid == resultRow?.ColorantSetOid)?.Name,
                    User = resultRow?.ColibriUser,
                    Can = can?.Name,
                    ProductName = can?.ProductName,
                    Total = can?.ShowTotalAmount ?? 0,
                    ResultOid = resultRow?.Oid ?? Guid.Empty
                };

                previews.Add(preview);
            }

            return previews;
        } catch (OperationCanceledException){
            throw;
        }
        catch (Exception ex)
        {
            logger.Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
            throw;
        }
    }
}
