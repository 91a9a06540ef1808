using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// One light of the calculation parameters: the illuminant by its name (e.g. "D65") and the
/// observer by its angle (2 or 10).
/// </summary>
public class Light : ModelBase, IReadOnlyLight
{
    [ModelProperty(PropertyAlias = "Il")]
    public string Illuminant { get => illuminant; set => SetValuePersistent(ref illuminant, value); }

    [ModelProperty(PropertyAlias = "Ob")]
    public int Observer { get => observer; set => SetValuePersistent(ref observer, value); }

    private string illuminant;
    private int observer;

    /// <summary>
    /// Null when the stored name or angle names no known illuminant-observer pair.
    /// </summary>
    public StdIlluminantObserver GetStdIlluminantObserver()
    {
        return StdIlluminantObserver.TryFromIllAndObs(StdIlluminant.FromString(Illuminant), StdObserver.TryGetFromInt(Observer));
    }

    public StdIlluminant GetStdIlluminant()
    {
        return StdIlluminant.FromString(Illuminant);
    }

    public StdObserver GetStdObserver()
    {
        return StdObserver.TryGetFromInt(Observer);
    }
}
