namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// CQSubstrateAbsorbencyParameters
/// </summary>
/// <seealso cref="IEquatable{T}" />
public record CQSubstrateAbsorbencyParameters(bool UseAbsorbency,
    Guid AbsorbencyDefinitionOid,
    double? Factor);
