/*
 * Declares a lookup that returns a JobBase for a given Guid.
 */
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Domain.Interfaces.ApplicationModel;

public interface IJobApplicationModel
{
    JobBase GetJob(Guid guid);
}
