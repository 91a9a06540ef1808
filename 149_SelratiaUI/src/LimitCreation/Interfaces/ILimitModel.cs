/*
 * Describes one limit by the Guids of its condition, group and attribute, a flag for group-level
 * limits, a list of target Guids and the domain JobLimit it carries.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Ui.LimitCreation.Interfaces;

public interface ILimitModel
{
    Guid ConditionOid { get; }
    Guid GroupOid { get; }
    Guid AttributeOid { get; }
    bool IsAGroupLimit { get; }
    IList<Guid> Targets { get; }
    JobLimit JobLimit { get; }
}
