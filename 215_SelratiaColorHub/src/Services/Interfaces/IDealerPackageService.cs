namespace Selratia.ColorHub.Services.Interfaces;

using System.Collections.Generic;
using System.Threading.Tasks;
using ColorHub.Abstractions.Dtos.Pagination;
using Domain.PackageAggregate;
using Dtos;
using Utils;

/// <summary>
/// The dealer package service interface
/// </summary>
public interface IDealerPackageService
{
  /// <summary>
  /// Creates a <see cref="DealerPackage"/>
  /// </summary>
  /// <param name="name">The name to apply to the <see cref="DealerPackage"/></param>
  /// <returns>The created <see cref="DealerPackage"/></returns>
  Task<DealerPackage> CreateDealerPackage(string name);

  /// <summary>
  /// Gets a <see cref="DealerPackage"/> using its name
  /// </summary>
  /// <param name="name">The name to search for</param>
  /// <returns>The <see cref="DealerPackage"/> containing the name</returns>
  Task<DealerPackage> GetDealerPackageByName(string name);

  /// <summary>
  /// Takes a list of package ids and returns their names as plain strings.
  /// </summary>
  Task<IList<string>> GetDealerPackageNames(IList<Guid> ids);
  Task<string> GetDealerPackageName(Guid id);

  /// <summary>
  /// Add one or many collections to a <see cref="DealerPackage"/>
  /// </summary>
  /// <param name="dealerPackageId">The <see cref="DealerPackage"/> id</param>
  /// <returns>An updated <see cref="DealerPackage"/></returns>
  Task<IList<CollectionAlias>> AddCollectionToDealerPackage(
    Guid dealerPackageId,
    List<Guid> collectionId,
    Guid productId
  );

  /// <summary>
  /// Returns the ProductAlias entries created for the package, not the package itself.
  /// </summary>
  Task<IList<ProductAlias>> AddProductsToDealerPackage(
    Guid dealerPackageId,
    List<Guid> productsIds
  );

  Task<IList<SingleShadeAlias>> AddSingleShadesToDealerPackage(Guid dealerPackageId, List<Guid> shadeIds);

  /// <summary>
  /// The result is paged and filtered by pagingFilteringDto.
  /// </summary>
  Task<CollectionShadePaginationDto<Dtos.ShadeRgbDto>> GetShadesAvailableForTransfer(
    Guid collectionId,
    Guid dealerPackageId,
    PaginationFilteringDto pagingFilteringDto
  );

  /// <summary>
  /// Both ids are alias ids, not ids of the underlying collection or product.
  /// </summary>
  Task<IList<ShadeAliasDetail>> GetShadeAliasByCollectionAliasAndProduct(Guid collectionAliasId, Guid productAliasId);

  /// <summary>
  /// Get all the dealer packages
  /// </summary>
  /// <returns>A list of all the <see cref="DealerPackage"/></returns>
  Task<IList<DealerPackage>> GetAllDealerPackages();

  /// <summary>
  /// Get a Dealer Package Detail
  /// </summary>
  /// <param name="packageId">The dealer package ID</param>
  /// <returns>A <see cref="DealerPackageDetail"/></returns>
  Task<DealerPackageDetail> GetDealerPackageDetail(Guid packageId);

  /// <summary>
  /// Renames a <see cref="ProductAlias"/>
  /// </summary>
  /// <param name="id">The <see cref="ProductAlias"/> id</param>
  /// <param name="name">The new <see cref="ProductAlias"/> name</param>
  /// <returns>The updated <see cref="ProductAlias"/></returns>
  Task<ProductAlias> RenameProduct(Guid id, string name);
  Task<ProductAlias> DeleteProductAlias(Guid id);

  /// <summary>
  /// Renames the given <see cref="CollectionAlias"/>
  /// </summary>
  /// <param name="s">The <see cref="CollectionAlias"/> id</param>
  /// <param name="id">The <see cref="CollectionAlias"/> new name</param>
  /// <returns>The updated <see cref="CollectionAlias"/></returns>
  Task<CollectionAlias> RenameCollection(Guid s, string id);

  /// <summary>
  /// Deletes the given <see cref="CollectionAlias"/>
  /// </summary>
  /// <param name="id">The <see cref="CollectionAlias"/> id</param>
  /// <returns>The deleted <see cref="CollectionAlias"/></returns>
  Task<CollectionAlias> DeleteCollection(Guid id);

  /// <summary>
  /// Renames the given <see cref="SingleShadeAlias"/>
  /// </summary>
  /// <param name="id">The <see cref="SingleShadeAlias"/> id</param>
  /// <param name="name">The <see cref="SingleShadeAlias"/> new name</param>
  /// <returns>The updated <see cref="SingleShadeAlias"/></returns>
  Task<SingleShadeAlias> RenameSingleShade(Guid id, string name);

  /// <summary>
  /// Deletes the given <see cref="SingleShadeAlias"/>
  /// </summary>
  /// <param name="id">The <see cref="SingleShadeAlias"/> id</param>
  /// <returns>The deleted <see cref="SingleShadeAlias"/></returns>
  Task<SingleShadeAlias> DeleteSingleShade(Guid id);

  /// <summary>
  /// Adds one or many <see cref="CanAlias"/> to the given <see cref="ProductAlias"/>
  /// </summary>
  /// <param name="id">The <see cref="DealerPackage"/> id</param>
  /// <param name="productAliasId">The <see cref="ProductAlias"/> id</param>
  /// <param name="toList">The <see cref="CanAlias"/> list id to add</param>
  /// <returns>The created can</returns>
  Task<CanAliasCreationResult> AddCanToProduct(Guid id, Guid productAliasId, List<Guid> toList);

  /// <summary>
  /// Renames the specified <see cref="CanAlias"/>
  /// </summary>
  /// <param name="parse">The <see cref="CanAlias"/> id</param>
  /// <param name="dtoName">The new <see cref="CanAlias"/> name</param>
  /// <returns>The updated can</returns>
  Task<CanAlias> RenameCan(Guid parse, string dtoName);
  Task<CanAlias> DeleteCan(Guid id);

  Task<DealerPackage> DeletePackage(Guid id);

  Task<IList<Dtos.CollectionDto>> GetAllCollectionsByProductId(Guid productId);

  /// <summary>
  /// The dictionary maps an id to a new name, so each alias can be renamed only once per call.
  /// </summary>
  Task<IList<ShadeAlias>> RenameRecipe(Dictionary<Guid, string> toDictionary);

  /// <summary>
  /// Publish a dealer package
  /// </summary>
  /// <param name="packageId">The dealer package ID to publish</param>
  /// <returns>The <see cref="DealerPackageVersion"/> of the serialized package</returns>
  Task<DealerPackageVersion> PublishDealerPackage(Guid packageId, string version, string description, string exporterVersion);
  /// <summary>
  /// Takes a tenant id and a CancellationToken. The token lets a running publish be stopped, for
  /// example through CancelPublish.
  /// </summary>
  Task<DealerPackageVersion> PublishDealerPackageToStorage(
    Guid packageId, string version, string description, string tenantId, string apiExporterVersion, CancellationToken ct);

  /// <summary>
  /// Returns a bool that reports whether a publish could be cancelled for this package.
  /// </summary>
  Task<bool> CancelPublish(Guid packageId);

  /// <summary>
  /// Reads a serialized package from the named blob in the given Azure blob container.
  /// </summary>
  Task DeserializeDealerPackageFromStorage(string blobName, string blobContainerName);


  Task<DealerPackageVersionResponse> GetVersions(Guid packageId);

  /// <summary>
  /// Takes two Guids, passed as parse and guid.
  /// </summary>
  Task<DefaultVersion> MakeDefaultVersion(Guid parse, Guid guid);

  /// <summary>
  /// Returns the Dealer Package, converting it to <see cref="ComposedDealerPackage"/>
  /// </summary>
  /// <param name="version">The dealer package version to retrieve</param>
  /// <returns>The json string of the <see cref="ComposedDealerPackage"/></returns>
  StreamableDisposible GetDealerPackageJson(Guid version);

  /// <summary>
  /// Looks up a package by name rather than by version id. The returned value is disposable.
  /// </summary>
  Task<StreamableDisposible> GetJsonByDealerPackageName(string name);

  /// <summary>
  /// Import an Alias Shade from CSV
  /// </summary>
  /// <param name="dealerPackageId">The dealer package ID to import the ShadeAliases to</param>
  /// <param name="collectionAliasId">The collection ID of the ShadeAliases</param>
  /// <param name="csv">The CSV of the alias shades.</param>
  /// <returns>Shades which are newly created</returns>
  Task<ShadePropertiesCreateUpdateDeleteResult> ImportShadeAliasesFromCsv(Guid dealerPackageId, Guid collectionAliasId, string csv);
  Task<DealerPackageDetail> RenameDealerPackage(Guid parse, string dtoName);
  Task<DealerPackageVersion> DeleteVersion(Guid dealerPackageId, Guid versionId);
  /// <summary>
  /// Creates a OneTimeLink for one specific version. CreateSecretForDealerPackage below takes only
  /// the package id.
  /// </summary>
  Task<OneTimeLink> CreateSecretForVersion(Guid packageId, Guid versionId);
  Task<OneTimeLink> CreateSecretForDealerPackage(Guid packageId);


  /// <summary>
  ///   get all collections aliases with the shadeAliases for the specific Dealer package
  /// </summary>
  /// <param name="id">id of Dealer package</param>
  /// <returns> all collection Aliases with shadeAliases</returns>
  Task<IList<CollectionAliasWithShades>> GetAllShadesPerPackage(Guid id);

  /// <summary>
  /// Like GetAllShadesPerPackage, but scoped to the given collection alias ids.
  /// </summary>
  Task<IList<CollectionAliasWithShades>> GetAllShadesPerCollections(List<Guid> collectionAliasIds);

  /// <summary>
  /// Assigns one or more shade property types to a dealer package.
  /// </summary>
  /// <param name="id">The dealer package identifier.</param>
  /// <param name="shadePropertyTypeIds">The shade property type identifiers to assign.</param>
  /// <returns>The list of <see cref="ShadePropertyType"/> assigned to the dealer package.</returns>
  Task<IList<ShadePropertyType>> AssignShadePropertyTypes(Guid id, List<Guid> shadePropertyTypeIds);
  /// <summary>
  /// Returns a result type rather than a bare list, unlike AssignShadePropertyTypes.
  /// </summary>
  Task<DealerPackageShadePropertyTypesResult> GetShadePropertyTypesById(Guid id);
  /// <summary>
  /// One call creates, updates and deletes shade property values for a collection alias.
  /// </summary>
  Task<ShadePropertiesCreateUpdateDeleteResult> CreateAndUpdateAndDeleteShadeProperties(Guid collectionAliasId, ColorHub.Abstractions.Dtos.ShadePropertyValuesUpdateDto shadePropertyTypeDto);
}
