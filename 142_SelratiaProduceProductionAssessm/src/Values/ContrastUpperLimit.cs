/*
 * Nullable upper contrast bound that rejects NaN through its NullableNotNaNDouble base.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Values;

public class ContrastUpperLimit(double? value) : NullableNotNaNDouble(value);
