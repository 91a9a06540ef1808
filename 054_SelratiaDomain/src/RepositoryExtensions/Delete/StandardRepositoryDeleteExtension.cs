/*
 * Deletes standards by handing them to the sample delete path, which applies its type grouping,
 * usage checks and folder handling to them. A logger for this class is resolved through the
 * service locator instead of being passed in, and the single-standard overload wraps its argument
 * in a one-element list.
 */
namespace Selratia.Domain.RepositoryExtensions.Delete;

using Framework.Collections;

using Interfaces.Persistence.Repositories;

using Interfaces.Services;

using DbEntities.SampleAggregate;

public static class StandardRepositoryDeleteExtension
{
    /// <summary>
    /// Takes the standards last, after the repositories, unlike the sample delete signature, and
    /// returns exactly what the sample delete returns.
    /// </summary>
    public static async Task<bool> DeleteAsync(
        this IStandardRepository standardRepository,
        ISampleRepository sampleRepository,
        IMasterStandardRepository masterStandardRepository,
        IParallelOptionsProvider parallelOptionsProvider,
        IResultRepository resultRepository,
        IBrandRepository brandRepository,
        IPropertyRepository propertyRepository,
        IList<Standard>   standards,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation>?   progress)
    {
        var logger = Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger(typeof(StandardRepositoryDeleteExtension));
        logger.Debug("Using SampleRepository to delete standards.");

        // The standards are converted with IgnoringCast into a list of Sample, because the sample
        // path expects that type; each entry then passes through the sample path's type checks, so
        // one that is a dependent standard is skipped there.
        var result = await sampleRepository.DeleteAsync(
                                               standards.IgnoringCast<Standard, Sample>()
                                                        .ToList(),
                                               logger,
                                               standardRepository,
                                               masterStandardRepository,
                                               parallelOptionsProvider,
                                               resultRepository,
                                               brandRepository,
                                               propertyRepository,
                                               cancellationToken,
                                               progress)
                                           .ConfigureAwait(false);

        return result;
    }


    /// <summary>
    /// Convenience overload for one standard; it builds a one-element list and delegates to the
    /// list overload.
    /// </summary>
    public static async Task<bool>  DeleteAsync(
        this IStandardRepository standardRepository,
        ISampleRepository sampleRepository,
        IMasterStandardRepository masterStandardRepository,
        IParallelOptionsProvider parallelOptionsProvider,
        IResultRepository resultRepository,
        IBrandRepository brandRepository,
        IPropertyRepository propertyRepository,
        Standard          standard,
        CancellationToken cancellationToken,
        IProgress<ProgressInformation>?   progress)
    {
        return await standardRepository.DeleteAsync(
                                           sampleRepository,
                                           masterStandardRepository,
                                           parallelOptionsProvider,
                                           resultRepository,
                                           brandRepository,
                                           propertyRepository,
                                           [standard],
                                           cancellationToken,
                                           progress)
                                       .ConfigureAwait(false);
    }
}
