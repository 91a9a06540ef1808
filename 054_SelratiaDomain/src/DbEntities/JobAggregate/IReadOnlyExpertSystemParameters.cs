/*
 * Expert system state: an on/off switch, a default parameter collection and a default application
 * that may be null.
 */
namespace Selratia.Domain.DbEntities.JobAggregate;

public interface IReadOnlyExpertSystemParameters
{
    IReadOnlyExpertApplication? GetDefaultApplication();
    IReadOnlyCollection<IReadOnlyExpertSystemParameter> GetDefaultParameters();
    bool IsExpertSystemSwitchedOn { get; }
}
