using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Manages the names shades carry inside collection aliases.
/// </summary>
public interface IShadeAliasService
{
    /// <summary>
    /// Gives shades new aliases
    /// </summary>
    Task<IList<ShadeAlias>> RenameShades(Dictionary<Guid, string> input);
    /// <summary>
    /// Adds new shadesAliases to the dataBase
    /// </summary>
    Task<IList<ShadeAlias>> Add(IList<ShadeAlias> shadesAliases);
    /// <summary>
    /// Updates shadeAliases in the database with info in the given shadeAliases
    /// </summary>
    Task<IList<ShadeAlias>> Update(IList<ShadeAlias> shadesAliases);
    /// <summary>
    /// Removes shadeAliases from the database
    /// </summary>
    Task<IList<ShadeAlias>> Remove(IList<ShadeAlias> shadesAliases);
    /// <summary>
    /// Gives shadeColors based on entered shadeAliases
    /// </summary>
    Task<IList<ShadeColor>> GetShadesPerCollections(IList<Guid> collectionAliasId);

    /// <summary>
    /// Retrieves nad creates Shade Alias for dictionary shadeId-CollectionAlias
    /// </summary>
    /// <returns>dto ShadeAliasDetail with Shade and Alias</returns>
    Task<IList<ShadeAliasDetail>> RetrieveAndCreateShadeAliasIfNeededForCollections(Dictionary<Guid, List<Guid>> collectionAliasByCollection);
    /// <summary>
    /// Retrieves nad creates Shade Alias for dictionary shadeId-CollectionAlias
    /// </summary>
    /// <returns>dto ShadeAliasDetail with Shade and Alias</returns>
    Task<IList<ShadeAliasDetail>> RetrieveAndCreateShadeAliasIfNeededForCollections(Guid collectionAliasId);

    /// <summary>
    /// Returns the stored aliases of one collection alias only and creates none.
    /// </summary>
    Task<IList<ShadeAlias>> GetShadeAliasesByCollectionAliasId(Guid collectionAliasId);
    Task<IList<ShadeAlias>> FindByIds(List<Guid> ids);
}
