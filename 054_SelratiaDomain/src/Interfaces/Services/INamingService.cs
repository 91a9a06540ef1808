using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Ensures that elements have unique names within a collection by appending or modifying suffixes as needed.
/// </summary>
public interface INamingService
{
    /// <summary>
    /// Sets a unique name for the specified element within a collection by appending or modifying suffixes as needed.
    /// </summary>
    /// <param name="element">The element to be renamed.</param>
    /// <param name="elements">The collection of elements to ensure uniqueness against.</param>
    void SetUniqueNameForElement(INameable element, IReadOnlyCollection<INameable> elements);
}
