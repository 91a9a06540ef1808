using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// Whether the substrate absorbency is used in a calculation, with the absorbency definition and
/// an optional factor (null keeps the definition's own).
/// </summary>
public class SubstrateAbsorbencyParameters : ModelBase, IReadOnlySubstrateAbsorbencyParameters
{
    [ModelProperty(PropertyAlias = "UsAb")]
    public bool UseAbsorbency { get => useAbsorbency; set => SetValuePersistent(ref useAbsorbency, value); }

    [ModelProperty(PropertyAlias = "AbDeOi")]
    public Guid AbsorbencyDefinitionOid { get => absorbencyDefinitionOid; set => SetValuePersistent(ref absorbencyDefinitionOid, value); }

    [ModelProperty(PropertyAlias = "Fa")]
    public double? Factor { get => factor; set => SetValuePersistent(ref factor, value); }

    private bool useAbsorbency;
    private Guid absorbencyDefinitionOid;
    private double? factor;

    public bool GetUseAbsorbency() => UseAbsorbency;
    public Guid GetAbsorbencyDefinitionOid() => AbsorbencyDefinitionOid;
    public double? GetFactor() => Factor;
}
