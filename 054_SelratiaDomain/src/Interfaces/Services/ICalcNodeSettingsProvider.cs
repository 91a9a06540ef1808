/*
 * Supplies a node's parallelism settings: whether to run parallel over standards, and how many
 * processing tasks to use.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalcNodeSettingsProvider
{
    bool GoParallelOverStandards { get; }
    int NumProcessingTasks { get; }
}
