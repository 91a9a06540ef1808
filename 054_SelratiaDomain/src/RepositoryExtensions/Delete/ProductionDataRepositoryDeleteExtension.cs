/*
 * Deletes production data by marking each entity deleted, saving the list through the repository,
 * and then removing the entities' custom properties. The logger, the property repository and the
 * parallelism limit all come from ServiceLocator's ObjectFactory rather than from the caller. The
 * single-item overload wraps its argument in an array and forwards to the list overload.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
namespace Selratia.Domain.RepositoryExtensions.Delete
{
 public static class ProductionDataRepositoryDeleteExtension
 {
 public static async Task<bool> DeleteAsync(this IProductionDataRepository productionDataRepository,
  IList<ProductionData> productionDatas,
  CancellationToken cancellationToken,
  IProgress<ProgressInformation> progress)
 {
  // Created before the try so that the catch block can log with it.
  IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ProductionDataRepositoryDeleteExtension));
  IPropertyRepository propertyRepository = ObjectFactory.Create<IPropertyRepository>();
  progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3));
  try
  {
   ParallelOptions options = new ParallelOptions() { MaxDegreeOfParallelism = ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism() };
   Parallel.ForEach(productionDatas, options, productionData => { productionData.SetTrackingStateToDeleted(); });
   int res = await productionDataRepository.SaveAsync(productionDatas, cancellationToken).ConfigureAwait(false);
   logger.DebugFormat("Delete of {0} ProductionData(s) affected {1} row(s).", productionDatas.Count, res);
   progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 3));
   // ToList copies the references into a new List for DeleteCustomPropertiesAsync, so it works on
   // the same entities that were just saved.
   List<ProductionData> productionDataList = productionDatas.ToList();
   if (!await productionDataRepository.DeleteCustomPropertiesAsync(propertyRepository, productionDataList, cancellationToken, progress).ConfigureAwait(false))
   {
   logger.Warn("Could not delete all custom properties.");
   }
   // Success depends only on the save returning a non-zero count. A failed custom-property cleanup
   // only logs a warning and does not change the result.
   return (res != 0);
  }
  catch (ColibriDbUpdateConcurrencyException e)
  {
   logger.Error("Could not delete ProductionDatas.", e);
   return false;
  }
 }

  public static async Task<bool> DeleteAsync(this IProductionDataRepository productionDataRepository,
   ProductionData productionData,
   CancellationToken cancellationToken,
   IProgress<ProgressInformation> progress)
  {
    return await productionDataRepository.DeleteAsync(new[] { productionData }, cancellationToken, progress).ConfigureAwait(false);
  }
 }
}
