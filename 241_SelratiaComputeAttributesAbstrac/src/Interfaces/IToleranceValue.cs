/*
 * Read-only view of one range: Lower, Upper and EvaluationIndex.
 */
namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    public interface IToleranceValue
    {
        double Lower { get; }

        int EvaluationIndex { get; }

        double Upper { get; }
    }
}
