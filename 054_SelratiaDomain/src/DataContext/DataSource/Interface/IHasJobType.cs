/*
 * Exposes the JobType value of the implementing data source.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasJobType
    {
        JobType JobType { get; }
    }
}
