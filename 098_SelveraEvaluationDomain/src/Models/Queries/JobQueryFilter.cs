/*
 * Immutable record carrying one filter: target column, filter type, condition and value.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.Queries;

public sealed record JobQueryFilter(
    string Column,
    string FilterType,
    FilterConditionEnum Condition,
    string Value
);
