/*
 * A target value paired with a baseline type; both properties are optional.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record TargetAmountDto
{
    /// <summary>
    /// Defaults to 1 when omitted, so an unset value is not zero.
    /// </summary>
    public double Value { get; init; } = 1;

    public RelativeConstraintBaselineType TargetBaseline { get; init; }
}
