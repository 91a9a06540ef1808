/*
 * Exposes a general attribute context and a separate context for targets.
 */
using Selratia.Domain.Attributes;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasAttributeContext
    {
        IAttributeContext AttributeContext { get; }
        IAttributeContext AttributeTargetContext { get; }
    }
}
