/*
 * Flags whether the implementing data source represents a template.
 */
namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasIsTemplate
    {
        bool IsTemplate { get; }
    }
}
