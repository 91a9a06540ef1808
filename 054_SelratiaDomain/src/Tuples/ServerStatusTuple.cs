/*
 * An immutable snapshot of the last server update time and the estimated numbers of calculation
 * threads and nodes, each nullable.
 */
namespace Selratia.Domain.Tuples;

public class ServerStatusTuple(DateTime? lastServerUpdate, int? estimatedNumCalcThreads, int? estimatedNumCalcNodes)
{
    public int? EstimatedNumCalcNodes { get; } = estimatedNumCalcNodes;
    public int? EstimatedNumCalcThreads { get; } = estimatedNumCalcThreads;
    public DateTime? LastServerUpdate { get; } = lastServerUpdate;
}
