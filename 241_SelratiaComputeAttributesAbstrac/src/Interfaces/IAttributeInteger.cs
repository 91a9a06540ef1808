/*
 * An attribute whose value can also be read as a nullable int.
 */
namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    public interface IAttributeInteger : IAttributeCore
    {
        int? ValueAsInteger { get; }
    }
}
