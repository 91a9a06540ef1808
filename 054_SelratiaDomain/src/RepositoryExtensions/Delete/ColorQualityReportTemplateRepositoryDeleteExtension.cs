/*
 * Deletes ColorQualityReportTemplate entities and detaches the ColorQuality records that point at
 * them. A check runs for each template concurrently, and allowed templates are marked deleted.
 * Every ColorQuality whose template Oid is among the inputs is then loaded, has its template
 * cleared through SetColorQualityReportTemplateAsync with the folder repository, and is saved.
 * Only after that are the templates saved. Row counts from both saves are summed to decide
 * success, and a concurrency exception is logged and yields false.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System.Collections.Generic;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
   public static class ColorQualityReportTemplateRepositoryDeleteExtension
   {
      public static async Task<bool> DeleteAsync(
         this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
         IColorQualityRepository colorQualityRepository,
         IFolderRepository folderRepository, IList<ColorQualityReportTemplate> colorQualityReportTemplates,
         CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ColorQualityReportTemplateRepositoryDeleteExtension));
         // Progress uses a total of 4 here; the fourth value rises from 1 to 3 as the steps pass.
         progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 4));

         try
         {
            var tasks = new List<Task>();
            foreach (ColorQualityReportTemplate colorQualityReportTemplate in colorQualityReportTemplates)
            {
               tasks.Add(CheckDeletionAsync(colorQualityReportTemplateRepository, cancellationToken, colorQualityReportTemplate));
            }
            // All checks must complete before any save, so the template save sees the deleted
            // tracking states.
            await Task.WhenAll(tasks).ConfigureAwait(false);

            progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 4));

            // The filter takes the Oids of all input templates, including any refused by the
            // check, so their ColorQuality links are cleared as well.
            var colorQualityReportTemplateOid = colorQualityReportTemplates.Select(c => c.Oid).ToList();
            var filterSet = new ColorQualityFilterSet();
            filterSet.AddColorQualityReportTemplateOids(colorQualityReportTemplateOid);

            IList<ColorQuality> colorQualities = await colorQualityRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

            // Each reset is awaited in turn, one ColorQuality at a time, rather than concurrently.
            foreach (var colorQuality in colorQualities)
            {
               await colorQuality.SetColorQualityReportTemplateAsync(folderRepository, null);
            }

            // Saved before the templates, so the detached qualities are written before the
            // template deletes follow.
            int rowsAffected = await colorQualityRepository.SaveAsync(colorQualities, cancellationToken).ConfigureAwait(false);

            progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 3, 4));

            rowsAffected += await colorQualityReportTemplateRepository.SaveAsync(colorQualityReportTemplates, cancellationToken).ConfigureAwait(false);
            logger.DebugFormat("Delete of {0} ColorQualityReportTemplates(s) affected {1} row(s).", colorQualityReportTemplates.Count, rowsAffected);
            // Needs at least one row across both saves. For example, no referencing qualities plus
            // one template delete touching one row gives a sum of 1 and a result of true.
            return rowsAffected >= 1;
         }
         catch (ColibriDbUpdateConcurrencyException e)
         {
            // Only the concurrency exception is turned into false; any other exception propagates.
            logger.Warn("Error during Delete!", e);
            return false;
         }
      }

      private static async Task CheckDeletionAsync(this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
         CancellationToken cancellationToken, ColorQualityReportTemplate colorQualityReportTemplate)
      {
          IColibriLogger logger = ObjectFactory.CreateLogger(typeof(ColorQualityReportTemplateRepositoryDeleteExtension));
         
          // A refused template is only logged and keeps its state, but it is still passed to the
          // template SaveAsync.
          if (!await colorQualityReportTemplateRepository.IsDeleteAllowedAsync(colorQualityReportTemplate, cancellationToken)
                      .ConfigureAwait(false))
          {
              logger.WarnFormat("Delete of ColorQualityReportTemplate '{0}' ({1}) is not allowed.", colorQualityReportTemplate.Name, colorQualityReportTemplate.Oid);
              return;
          }
          colorQualityReportTemplate.SetTrackingStateToDeleted();
      }

      public static async Task<bool> DeleteAsync(
         this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
         IColorQualityRepository colorQualityRepository,
         IFolderRepository folderRepository, ColorQualityReportTemplate colorQualityReportTemplate,
         CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
      {
         // An array satisfies IList, so the single template runs through the list path.
         return await DeleteAsync(colorQualityReportTemplateRepository, colorQualityRepository, folderRepository, new[] { colorQualityReportTemplate },
               cancellationToken, progress)
            .ConfigureAwait(false);
      }

      private static async Task<bool> IsDeleteAllowedAsync(this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
         ColorQualityReportTemplate colorQualityReportTemplate, CancellationToken cancellationToken)
      {
         // Always yields true. An already-cancelled token makes Task.Run return a cancelled task,
         // and awaiting it throws OperationCanceledException.
         return await Task.Run(() =>
         {
            return true;
         }, cancellationToken);
      }
   }
}
