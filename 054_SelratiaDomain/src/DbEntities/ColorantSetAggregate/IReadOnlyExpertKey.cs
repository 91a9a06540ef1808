/*
 * Expert key record whose memo, limit kind and default value may each be null.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyExpertKey
{
    Guid Oid { get; }
    string ExpertKey1 { get; }
    string? Memo { get; }
    EXPERT_LIMITKIND? LimitKind { get; }
    double? DefaultValue { get; }
}
