/*
 * Marks color standards as deleted, saves them, and then deletes their custom properties. Null or
 * empty input returns true without touching any repository. Marking runs in a Parallel.ForEach
 * capped by the configured degree of parallelism. The result depends only on the rows affected by
 * the standards' save, and a concurrency conflict is logged and turned into false.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class ColorStandardDeleteExtension
{
    /// <summary>
    /// Returns true if at least one row was affected or nothing had to be deleted. Returns false and logs the error on a concurrency conflict.
    /// </summary>
    /// <param name="colorStandardRepository"></param>
    /// <param name="colorStandards"></param>
    /// <returns></returns>
    public static async Task<bool> DeleteAsync(this IColorStandardRepository colorStandardRepository, IList<ColorStandard> colorStandards,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var logger = ObjectFactory.CreateLogger(typeof(ColorStandardDeleteExtension));
        var propertyRepository = ObjectFactory.Create<IPropertyRepository>();
        // Only the save of the standards adds to this count; the custom property deletion does
        // not.
        var affectedRows = 0;
        logger.DebugFormat("Try to delete {0} color standard(s).", colorStandards.Count);
        // Checked before any parallel or repository work, so an empty list succeeds without a
        // save.
        if (colorStandards.IsNullOrEmpty())
        {
            logger.DebugFormat("Totally {0} row(s) affected.", affectedRows);
            return true;
        }

        try
        {
            var parallelOptions = new ParallelOptions
            {
                MaxDegreeOfParallelism = ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism()
            };

            // Parallel.ForEach blocks until every standard is marked, so the save below sees all
            // of them as deleted.
            Parallel.ForEach(colorStandards, parallelOptions, colorStandard =>
            {
                colorStandard.SetTrackingStateToDeleted();
                return;
            });

            // ToList hands the repository a new list instance holding the same standards.
            var cntChanged = await colorStandardRepository.SaveAsync(colorStandards.ToList(), cancellationToken).ConfigureAwait(false);
            logger.DebugFormat("Delete of {0} color standard(s) affected {1} row(s).", colorStandards.Count, cntChanged);
            affectedRows += cntChanged;
            // Unlike the color quality path, custom properties are deleted after the owning
            // entities have been saved.
            var bCustomPropertyDeleted = await colorStandardRepository.DeleteCustomPropertiesAsync(propertyRepository, colorStandards.ToList(), cancellationToken, progress).ConfigureAwait(false);
            if (!bCustomPropertyDeleted)
            {
                // Failure here only logs a warning and does not change the returned value.
                logger.Warn("Could not delete all custom properties of color standard(s).");
            }

            // Example: saving 3 standards that affect 3 rows returns true even if the custom
            // property deletion failed.
            var bSuccess = affectedRows != 0;
            return bSuccess;
        }
        catch (ColibriDbUpdateConcurrencyException e)
        {
            logger.Error("Error during delete of color standard(s)!", e);
            return false;
        }
    }

    /// <summary>
    /// Returns true if at least one row was affected. Returns false and logs the error on a concurrency conflict.
    /// </summary>    /// <param name="colorStandardRepository"></param>
    /// <param name="colorStandard"></param>
    /// <returns></returns>
    public static async Task<bool> DeleteAsync(this IColorStandardRepository colorStandardRepository, ColorStandard colorStandard,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var res = await colorStandardRepository.DeleteAsync(new[] { colorStandard }, cancellationToken, progress).ConfigureAwait(false);
        return res;
    }
}
