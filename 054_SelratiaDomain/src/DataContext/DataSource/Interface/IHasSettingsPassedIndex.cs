/*
 * Exposes a single integer index named PassedIndex.
 */
namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasSettingsPassedIndex
    {
        int PassedIndex { get; }
    }
}
