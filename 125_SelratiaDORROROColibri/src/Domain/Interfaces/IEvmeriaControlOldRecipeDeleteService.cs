/*
 * Contract to delete recipes older than a given age, and to record when a deletion was last
 * triggered.
 */
using Selratia.Domain;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlOldRecipeDeleteService
{
    Task DeleteOldRecipesAsync(TimeSpan olderThan, IProgress<ProgressInformation> progress, CancellationToken ct);
    Task<bool> SetLastTimeWhenDeletionWasTriggeredAsync(DateTime dateTime, CancellationToken ct);
}
