/*
 * Exposes the job conditions as a read-only collection that callers cannot modify.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasJobConditions
    {
        IReadOnlyCollection<JobCondition> JobConditions { get; }
    }
}
