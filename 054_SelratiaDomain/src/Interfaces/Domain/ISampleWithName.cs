/*
 * Sample that returns its name through a method rather than through a property.
 */
namespace Selratia.Domain.Interfaces.Domain;

public interface ISampleWithName
{
    string GetName();
}
