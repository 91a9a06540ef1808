/*
 * Wraps an optional double and throws ArgumentException at construction if it is NaN; null and
 * infinities are accepted.
 */
using System;

namespace Selratia.Produce.ProductionAssessment.Domain.Values;

public class NullableNotNaNDouble(double? value)
{
    private readonly double? value = value.HasValue && double.IsNaN(value.Value)
            ? throw new ArgumentException("Value must not be NaN")
            : value;

    public double? GetValue() => value;
}
