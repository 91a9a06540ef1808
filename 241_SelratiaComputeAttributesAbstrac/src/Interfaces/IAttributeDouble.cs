/*
 * An attribute whose value can also be read as a nullable double.
 */
namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    public interface IAttributeDouble : IAttributeCore
    {
        double? ValueAsDouble { get; }
    }
}
