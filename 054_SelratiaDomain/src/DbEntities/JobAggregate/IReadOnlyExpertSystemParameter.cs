/*
 * Expert key settings whose default value and limit kind are non-nullable, unlike the nullable
 * ones on IReadOnlyExpertKey.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate;

public interface IReadOnlyExpertSystemParameter
{
    Guid ExpertKeyOid { get; }
    string ExpertKey { get; }
    double DefaultValue { get; }
    EXPERT_LIMITKIND LimitKind { get; }
    string? Memo { get; }
}
