/*
 * Deletes Brand entities. Each brand is checked concurrently, and each allowed brand is marked
 * deleted. The whole list is then saved, and the brands' custom properties are removed through the
 * property repository. The single-brand overload wraps its brand in a one-item list and reuses the
 * list path.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System.Collections.Generic;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
   public static class BrandRepositoryDeleteExtension
   {
      public static async Task<bool> DeleteAsync(this IBrandRepository brandRepository, IPropertyRepository propertyRepository, IList<Brand> brands,
         CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         IColibriLogger logger = ObjectFactory.CreateLogger(typeof(BrandRepositoryDeleteExtension));
         // Reports progress with the Deleting text before any check runs. The later report raises
         // the fourth value from 1 to 2 against the same 3.
         progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3));

         try
         {
            var tasks = new List<Task>();
            foreach (Brand brand in brands)
            {
               tasks.Add(CheckDeletionAsync(brandRepository, cancellationToken, progress, brand));
            }
            // Every check must finish before SaveAsync, because the save acts on the tracking
            // states the checks set.
            await Task.WhenAll(tasks)
               .ConfigureAwait(false);
            int res = await brandRepository.SaveAsync(brands, cancellationToken)
               .ConfigureAwait(false);
            logger.DebugFormat("Delete of {0} Brand(s) affected {1} row(s).", brands.Count, res);
            progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 3));
            // Receives a copy of the list, so changes this call makes to list membership don't
            // reach the caller's brands. Its result alone decides the return value; the SaveAsync
            // row count is only logged.
            bool success = await brandRepository.DeleteCustomPropertiesAsync(propertyRepository, new List<Brand>(brands), cancellationToken, progress).ConfigureAwait(false);
            if (!success)
            {
               logger.WarnFormat("Could not delete custom properties of {0} Brand(s) '{0}'.", brands.Count);
            }
            return success;
         }
         catch (ColibriDbUpdateConcurrencyException e)
         {
            // Only ColibriDbUpdateConcurrencyException is caught, so other failures, cancellation
            // included, reach the caller.
            logger.Warn("Error during Delete!", e);
            return false;
         }
      }

      private static async Task CheckDeletionAsync(this IBrandRepository brandRepository,
         CancellationToken cancellationToken, IProgress<ProgressInformation> progress, Brand brand)
      {
          IColibriLogger logger = ObjectFactory.CreateLogger(typeof(BrandRepositoryDeleteExtension));
          // A refused brand is only logged and keeps its tracking state, yet it is still passed to
          // SaveAsync with the others.
          if (!await brandRepository.IsDeleteAllowedAsync(brand, cancellationToken,progress)
                  .ConfigureAwait(false))
          {
              logger.WarnFormat("Delete of Brand '{0}' ({1}) is not allowed.", brand.Name, brand.Oid);
              return;
          }
          brand.SetTrackingStateToDeleted();
      }

      public static async Task<bool> DeleteAsync(this IBrandRepository brandRepository, IPropertyRepository propertyRepository, Brand brand, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         return await DeleteAsync(brandRepository, propertyRepository, new List<Brand> {brand}, cancellationToken, progress).ConfigureAwait(false);
      }

      public static async Task<bool> IsDeleteAllowedAsync(this IBrandRepository brandRepository, Brand brand,
         CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         // Always yields true. If the token is already cancelled, Task.Run returns a cancelled
         // task and awaiting it throws OperationCanceledException.
         return await Task.Run(() =>
         {
            return true;
         }, cancellationToken);
      }
   }
}
