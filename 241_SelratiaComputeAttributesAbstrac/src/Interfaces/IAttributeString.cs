namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    /// <summary>
    /// An attribute whose value is text; it is read through ValueAsString.
    /// </summary>
    public interface IAttributeString : IAttributeCore
    {
    }
}
