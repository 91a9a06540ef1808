/*
 * Exposes the JobSubstrate belonging to the implementing data source.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasJobSubstrate
    {
        JobSubstrate JobSubstrate { get; }
    }
}
