using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Stores a list of formulations along with color and meta information.
/// </summary>
public interface ICommonIntermediateResultList
{
    /// <summary>
    ///     Get intermediate result object.
    /// </summary>
    ICommonIntermediateResult this[int index] { get; }

    /// <summary>
    ///     The number or results.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Removing an entry shifts the indices of all later entries down by one.
    /// </summary>
    void RemoveAt(int index);

    /// <summary>
    /// Index uses the same numbering as the indexer.
    /// </summary>
    ISamplePoco GetPredictedSample(int index);
}
