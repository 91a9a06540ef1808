/*
 * Redeclares the Name from IHasReadableName as read-write by adding a setter.
 */
namespace Selratia.Domain.Interfaces.Domain;

public interface INameable : IHasReadableName
{
    string Name { get; set; }
}
