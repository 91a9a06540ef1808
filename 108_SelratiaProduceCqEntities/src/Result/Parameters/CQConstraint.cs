namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// CQConstraint
/// </summary>
/// <seealso cref="IEquatable{T}" />
public record CQConstraint(Guid constraintOid,
    Guid ingredientOid,
    double? lowerBound,
    double? upperBound,
    double? value,
    CQRelativeConstraintBaseLine relativeConstraintBaseLine);
