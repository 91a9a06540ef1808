namespace Selratia.ColorHub.Services.Interfaces;

using ColorHub.Abstractions.Dtos;
using Domain.CollectionAggregate;
using Domain.ShadeAggregate;

/// <summary>
/// Service contract for collections and the shade ids they hold. Several queries return
/// CollectionWithShadeIds rather than full shades.
/// </summary>
public interface ICollectionService
{
  Task<Collection> CreateCollection(string name);
  Task<Collection> RemoveCollection(Guid id);
  Task<IList<CollectionWithShadeIds>> GetAllCollections();
  Task<IList<CollectionWithShadeIds>> GetOpenAssignmentCollections();
  /// <summary>
  /// Returns all collections except those whose ids appear in excludeList.
  /// </summary>
  Task<IList<CollectionWithShadeIds>> GetAllCollectionsWithExclude(IList<Guid> excludeList);

  /// <summary>
  /// Updates a single <see cref="Collection"/> in the DB
  /// </summary>
  /// <param name="collectionId">The <see cref="Guid"/> of the <see cref="Collection"/> to update</param>
  /// <param name="name">The new name to apply</param>
  /// <returns>The updated <see cref="Collection"/></returns>
  Task<Collection> UpdateCollection(Guid collectionId, string name);
  /// <summary>
  /// This overload sets the name and the shade list in one call. The other two overloads change
  /// only one of them.
  /// </summary>
  Task<Collection> UpdateCollection(Guid collectionId, string name, IList<Shade> shades);

  /// <summary>
  /// Updates a single <see cref="Collection"/> in the DB
  /// </summary>
  /// <param name="collectionId">The <see cref="Collection"/> <see cref="Guid"/></param>
  /// <param name="shades">The new <see cref="Shade"/> list</param>
  /// <returns>An updated <see cref="Collection"/></returns>
  Task<Collection> UpdateCollection(Guid collectionId, IList<Shade> shades);

  /// <summary>
  /// Gets the closed assignment <see cref="Collection"/>
  /// </summary>
  /// <returns>The closed assignment <see cref="Collection"/></returns>
  Task<Collection> GetClosedAssignmentCollection();

  /// <summary>
  /// Gets a <see cref="Collection"/> using its name
  /// </summary>
  /// <param name="collectionName">The name of the <see cref="Collection"/></param>
  /// <returns>The <see cref="Collection"/> containing the specified name</returns>
  Task<Collection> GetCollectionByName(string collectionName);
  Task<IList<Collection>> GetFilteredCollections(CollectionSearchRequestDto dto);
  /// <summary>
  /// Takes a nullable id, so callers can pass an unset id and get a yes or no answer.
  /// </summary>
  Task<bool> CollectionExists(Guid? id);
  /// <summary>
  /// Looks up collections by id and returns them with their shade ids. GetCollectionsByIds returns
  /// plain collections instead.
  /// </summary>
  Task<IList<CollectionWithShadeIds>> GetCollectionsWithShadesByIds(IList<Guid> ids);
  Task<IList<Collection>> GetCollectionsByIds(IList<Guid> ids);
  Task<Collection> GetCollectionById(Guid id);
  Task<string> GetName(Guid id);
  /// <summary>
  /// Checks whether a name is already taken by a collection.
  /// </summary>
  Task<bool> CollectionNameExists(string name);
}
