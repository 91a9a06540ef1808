using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Used by <see cref="IEntityStringifier"/> to serialize and deserialize e.g. 
/// <see cref="Colibri.Domain.DbModelFragments.Folder.LibrarySample"/>'s.
///
/// The purpose of this service is to isolate the different serializers used
/// and make them interchangeable.
/// </summary>
public interface IEntityStringifierService
{
    /// <summary>
    /// Deserializes the given serialized string into an object of type <see cref="T"/>.
    /// </summary>
    /// <param name="stringifiedElement">The serialized string.</param>
    /// <typeparam name="T">The type of the resulting <see cref="IList{T}"/>.</typeparam>
    /// <returns>A <see cref="IList"/> of type <see cref="T"/>.</returns>
    IList<T> ItemListFromString<T>(string stringifiedElement);
}
