/*
 * Pairs a job limit with a nullable index shaped like IHasLimitIndex.Index, without inheriting
 * that interface.
 */
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Attributes.LimitAttributeImplementation;

public interface ILimitAttribute
{
    IJobLimit Limit { get; }
    int? Index { get; }
}
