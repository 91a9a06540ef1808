namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
///     Used to check if an entity has a more simple or different color preview than the
///     <see cref="ColorQuality" />, <see cref="Sample" /> do.
///     I.e, for <see cref="Artwork_Sample" />
/// </summary>
public interface IHasColorPreviewReadonly
{
    /// <summary>
    /// The preview string shown for the entity.
    /// </summary>
    string ColorPreview { get; }
}
