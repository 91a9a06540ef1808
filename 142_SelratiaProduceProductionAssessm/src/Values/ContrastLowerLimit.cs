/*
 * Nullable lower contrast bound that rejects NaN through its NullableNotNaNDouble base.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Values;

public class ContrastLowerLimit(double? value) : NullableNotNaNDouble(value);
