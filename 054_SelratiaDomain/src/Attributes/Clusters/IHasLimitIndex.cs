/*
 * Exposes a nullable limit index, where null means no index is set.
 */
namespace Selratia.Domain.Attributes.Clusters
{
    public interface IHasLimitIndex
    {
        int? Index { get; }
    }
}
