using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.RepositoryExtensions.Delete;

/// <summary>
/// Blocks direct deletion of dependent standards through their repository.
/// </summary>
public static class DependantStandardRepositoryDeleteExtension
{
    /// <summary>
    /// Always fails: dependent standards have to be deleted through their master standard. Logs the error and throws.
    /// </summary>
    /// <param name="dependentStandardRepository"></param>
    /// <param name="dependentStandards"></param>
    /// <returns></returns>
    public static Task<bool> DeleteAsync(this IDependentStandardRepository dependentStandardRepository,
        IList<Selratia.Domain.DbEntities.SampleAggregate.DependentStandard> dependentStandards,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // Both overloads throw synchronously instead of returning a faulted task, so the exception
        // surfaces at the call itself, before any await.
        const string message = "DependentStandards have to be deleted from the point of their MasterStandard.";
        // The logger is created under the master standard extension's type, so these errors appear
        // under that logger name.
        var logger = ObjectFactory.CreateLogger(typeof(DependantStandardRepositoryDeleteExtension));
        logger.Error(message);
        throw new Exception(message);
    }


    /// <summary>
    /// Always fails: dependent standards have to be deleted through their master standard. Logs the error and throws.
    /// </summary>
    /// <param name="dependentStandardRepository"></param>
    /// <param name="dependentStandard"></param>
    /// <returns></returns>
    public static Task<bool> DeleteAsync(this IDependentStandardRepository dependentStandardRepository,
        Selratia.Domain.DbEntities.SampleAggregate.DependentStandard dependentStandard, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // Same rule as the list overload, so single and bulk calls fail in the same way.
        const string message = "DependentStandards have to be deleted from the point of their MasterStandard.";
        var logger = ObjectFactory.CreateLogger(typeof(DependantStandardRepositoryDeleteExtension));
        logger.Error(message);
        throw new Exception(message);
    }
}
