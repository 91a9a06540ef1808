/*
 * Chooses whether pass/fail counts use only the last batch or all batches.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum PassFailStrategyEnum
{
    OnlyConsiderLastBatch = 0,
    ConsiderAllBatches = 1
}
