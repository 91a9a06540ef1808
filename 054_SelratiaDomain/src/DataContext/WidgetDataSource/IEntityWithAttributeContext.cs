using Selratia.Domain.Attributes;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DataContext.WidgetDataSource;

/// <summary>
/// An entity (e.g. a measurement) together with its attribute context and the attribute context of
/// the target it is evaluated against.
/// </summary>
public interface IEntityWithAttributeContext : IEntityWithNotifyingOid
{
    IAttributeContext AttributeContext { get; }

    IAttributeContext AttributeTargetContext { get; }
}
