/*
 * Lets a caller attempt to fetch the currently selected job sequence.
 */
namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface ICanGetSelectedJobSequence
    {
        Selratia.Domain.DbEntities.ColorQualityAggregate.JobSequence TryGetSelectedSequence();
    }
}
