/*
 * Read-only view of a passed index and its tolerance ranges.
 */
namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    public interface ILimitTolerance
    {
        int PassedIndex { get; }

        IReadOnlyCollection<IToleranceValue> ToleranceValues { get; }
    }
}
