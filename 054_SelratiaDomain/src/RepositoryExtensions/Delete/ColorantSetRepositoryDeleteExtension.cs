/*
 * Deletes ColorantSet entities together with the calibration samples their ingredients use. Each
 * input set is reloaded from the repository in parallel, bounded by the provider's maximum degree
 * of parallelism. The reloaded copy, not the caller's instance, is marked deleted and queued, and
 * its calibration sample Oids are merged into one shared set. The queued sets are then saved, the
 * collected samples are deleted through the sample repository, and finally the sets' custom
 * properties are removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
   public static class ColorantSetRepositoryDeleteExtension
   {
      public static async Task<bool> DeleteAsync(this IColorantSetRepository colorantSetRepository,
         IList<ColorantSet> colorantSetsTemp, CancellationToken cancellationToken,
         IProgress<ProgressInformation> progress)
      {

         IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ColorantSetRepositoryDeleteExtension));
         progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3));

         // These repositories are created once and then shared by the sample delete and the
         // custom-property delete below.
         var sampleRepository = ObjectFactory.Create<ISampleRepository>();
         var standardRepository = ObjectFactory.Create<IStandardRepository>();
         var masterStandardRepository = ObjectFactory.Create<IMasterStandardRepository>();
         var parallelOptionsProvider = ObjectFactory.Create<IParallelOptionsProvider>();
         var resultRepository = ObjectFactory.Create<IResultRepository>();
         var brandRepository = ObjectFactory.Create<IBrandRepository>();
         var colorantSetPropertyRepository = ObjectFactory.Create<IPropertyRepository>();

         try
         {
            var parallelOptions = new ParallelOptions();
            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();

            // Starts true and is only ever cleared by the sample delete or the custom-property
            // delete; the ColorantSet save count plays no part.
            var success = true;

            var calibrationSampleOids = new HashSet<Guid>();

            var colorantSets = new ConcurrentQueue<ColorantSet>();
            Parallel.ForEach(
               colorantSetsTemp,
               parallelOptions, colorantSet =>
               {
                  var colorantSetFilter = new EntitySearchParameters.ColorantSetFilterSet(colorantSet.Oid);
                  colorantSetFilter.SkipReArrange = true;
                  // The set is looked up by its Oid, and only the first match is used.
                  var colorantSetDb = colorantSetRepository.GetByFilter(colorantSetFilter, cancellationToken).FirstOrDefault();
                  if (colorantSetDb == null)
                  {
                     // Throwing inside Parallel.ForEach surfaces as an AggregateException, which
                     // the concurrency catch below does not handle.
                     throw new Exception($"Could not load ColorantSet '{colorantSet.Oid}'.");
                  }

                  var sampleOids = colorantSetDb.CollectCalibrationSampleOids();
                  // HashSet is not thread-safe, so the union is locked. The set also drops sample
                  // Oids shared by several colorant sets.
                  lock (calibrationSampleOids)
                  {
                     calibrationSampleOids.UnionWith(sampleOids);
                  }
                  colorantSetDb.SetTrackingStateToDeleted();
                  // The queue holds sets in completion order, not input order.
                  colorantSets.Enqueue(colorantSetDb);
               });

            // The row count is only logged.
            int rowsAffected = await colorantSetRepository.SaveAsync(colorantSets.ToArray(), cancellationToken).ConfigureAwait(false);
            logger.DebugFormat("Delete of {0} ColorantSet(s) affected {1} row(s).", colorantSets.Count, rowsAffected);
            progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 3));

            // Samples are loaded and deleted only when at least one calibration Oid was collected,
            // and only after the sets' delete has been saved.
            if (calibrationSampleOids.Count > 0)
            {
               var samples = await sampleRepository
                  .GetByOidsAsync(calibrationSampleOids, false, cancellationToken)
                  .ConfigureAwait(false);

               bool success2 = await sampleRepository
                  .DeleteAsync(samples, logger, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository,
                    brandRepository, colorantSetPropertyRepository, cancellationToken, progress)
                  .ConfigureAwait(false);

               if (!success2)
               {
                  logger.DebugFormat("Could not delete calibration samples.");
               }

               // A failed sample delete lowers the overall result but does not stop the
               // custom-property step.
               success &= success2;
            }

            // Works on the reloaded copies from the queue, not on the caller's instances.
            bool deleteColorantSetPropertiesResult = await colorantSetRepository.DeleteCustomPropertiesAsync(colorantSetPropertyRepository, colorantSets.ToArray(), cancellationToken, progress).ConfigureAwait(false);
            if (!deleteColorantSetPropertiesResult)
            {
               logger.WarnFormat("Could not delete custom properties of {0} ColorantSet(s).", colorantSets.Count);
            }
            success &= deleteColorantSetPropertiesResult;

            return success;
         }
         catch (ColibriDbUpdateConcurrencyException e)
         {
            logger.Error("Error during delete of ColorantSet.", e);
            return false;
         }
      }


      public static async Task<bool> DeleteAsync(this IColorantSetRepository colorantSetRepository,
          ColorantSet colorantSet, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         return await DeleteAsync(colorantSetRepository, new[] { colorantSet }, cancellationToken, progress)
          .ConfigureAwait(false);
      }


      /// <summary>
      /// Walks every ingredient's calibrations and returns one SampleOid per calibration,
      /// duplicates included. For example, two ingredients calibrated with the same sample yield
      /// that Oid twice, which the caller's HashSet reduces to one.
      /// </summary>
      private static IList<Guid> CollectCalibrationSampleOids(this ColorantSet colorantSet)
      {
          var calibrationSampleOids = new List<Guid>();

         foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient)
         {
            foreach (var ingredientCalibration in colorantSetIngredient.Ingredient.IngredientCalibrations)
            {
               calibrationSampleOids.Add(ingredientCalibration.SampleOid);
            }
         }

         return calibrationSampleOids;
      }


   }

}
