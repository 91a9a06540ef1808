/*
 * Capability interface exposing the name of the measured patch.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface IHasPatchName
    {
        string PatchName { get; }
    }
}
