namespace Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;

/// <summary>
/// An entity which may have custom properties
/// </summary>
public interface IEntityWithCustomProperties
{
    /// <summary>
    /// A method rather than a property, so that implementers can expose their own Oid. PropertyData
    /// is keyed by string.
    /// </summary>
    Guid GetOid();
    Dictionary<string, string> PropertyData { get; set; }
}
