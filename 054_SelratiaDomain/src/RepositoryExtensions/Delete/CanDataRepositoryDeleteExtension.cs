/*
 * Deletes CanData entities after detaching the ProductionData that reference them. Each CanData is
 * processed concurrently: referencing ProductionData rows are loaded, their CanData link is
 * cleared and saved, and only when that works is the CanData marked deleted. The whole list is
 * then saved in one call, and custom properties are removed through a property repository taken
 * from ObjectFactory. The result depends only on whether the CanData save affected rows.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System.Collections.Generic;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
   public static class CanDataRepositoryDeleteExtension
   {
      public static async Task<bool> DeleteAsync(this ICanDataRepository canDataRepository, IList<CanData> canDatas, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         var objectFactory = ObjectFactory;
         var logger = objectFactory.CreateLogger(typeof(CanDataRepositoryDeleteExtension));
         var tempCanDataPropertyRepository = objectFactory.Create<IPropertyRepository>();
         progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3));
         //Remove CanData Entities from ProductionDataEntities
         var tasks = new List<Task>();
         foreach (var canData in canDatas)
         {
            tasks.Add(CheckDeletionAsync(canData, cancellationToken));
         }

         await Task.WhenAll(tasks).ConfigureAwait(false);
         var res = await canDataRepository.SaveAsync(canDatas, cancellationToken).ConfigureAwait(false);

         logger.DebugFormat("Delete of {0} CanData(s) affected {1} row(s).", canDatas.Count, res);
         progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 3));
         // Receives a copy of the list; a failure here is logged but leaves the return value
         // unchanged.
         if (!await canDataRepository.DeleteCustomPropertiesAsync(tempCanDataPropertyRepository, new List<CanData>(canDatas), cancellationToken, progress).ConfigureAwait(false))
         {
            logger.Warn("Could not delete CanData custom properties.");
         }

         // Any non-zero row count counts as success. For example, with two CanData of which one is
         // blocked, a save touching one row still returns true.
         return res != 0;
      }

      private static async Task CheckDeletionAsync(CanData canData, CancellationToken cancellationToken)
      {
         IColibriLogger logger = ObjectFactory.CreateLogger(typeof(CanDataRepositoryDeleteExtension));
         // A CanData whose references could not be cleared is not marked deleted, but it is still
         // passed to SaveAsync with the rest.
         if (!await RemoveProductDataReferencesAsync(canData, cancellationToken)
                 .ConfigureAwait(false))
         {
            logger.WarnFormat("Could not remove all ProductionData references for CanData '{0}' ({1}) and so we cannot delete it.",
               canData.Name, canData.Oid);
            return;
         }

         canData.SetTrackingStateToDeleted();
      }

      public static async Task<bool> DeleteAsync(this ICanDataRepository canDataRepository, CanData canData, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         // An array satisfies IList<CanData>, so the single item runs through the list path.
         return await DeleteAsync(canDataRepository, new[] { canData }, cancellationToken, progress)
           .ConfigureAwait(false);
      }

      private static async Task<bool> RemoveProductDataReferencesAsync(CanData canData, CancellationToken cancellationToken)
      {
         var productionDataRep = ObjectFactory.Create<IProductionDataRepository>();
         var filterSet = new ProductionDataFilterSet();
         filterSet.AddCanDataPk(canData.Oid);

         var productionDatas = await productionDataRep.GetByFilterAsync(filterSet, cancellationToken)
            .ConfigureAwait(false);

         // With no referencing ProductionData there is nothing to clear, so the CanData may be
         // deleted.
         if (productionDatas.Count == 0)
            return true;

         foreach (var productionData in productionDatas)
         {
            productionData.SetCanData(null);
         }

         // Clearing is saved in its own SaveAsync call, before and apart from the CanData save.
         // Success needs at least one affected row.
         return (await productionDataRep.SaveAsync(productionDatas, cancellationToken).ConfigureAwait(false)) > 0;
      }
   }
}
