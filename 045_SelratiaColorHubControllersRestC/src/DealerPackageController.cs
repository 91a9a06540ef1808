/*
 * Exposes REST endpoints under api/{platform}/packages for dealer packages and the aliases nested
 * in them: products, collections, cans, shades and single shades. It also covers package versions,
 * publishing, shade property types, CSV shade import and JSON package import. Most actions follow
 * one path: parse the route ids with Guid.TryParse and return 400 on failure, check the body, pass
 * the route's platform to the shared platform provider, then delegate to the dealer package
 * service. Some actions turn a null service result into 404. Only the JSON import uses the
 * importer service instead.
 */
using System.Text;
using System.Text.Json;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
///     The Dealer Package controller
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Transactional]
public class DealerPackageController : ControllerBase
{
    /// <summary>
    /// Carries out every operation in this controller except the JSON import in
    /// ImportDealerPackage.
    /// </summary>
    private readonly IDealerPackageService dealerPackageService;
    /// <summary>
    /// Shared per-controller provider; every action calls SetPlatformId with the {platform} route
    /// value before it calls a service, so that call runs for the requested platform.
    /// </summary>
    private readonly IColibriPlatformProvider platformProvider;
    /// <summary>
    /// Used only by ImportDealerPackage, which hands it the first deserialized package.
    /// </summary>
    private readonly IPackageImporterService packageImporterService;

    /// <summary>
    /// All three dependencies are supplied by dependency injection and kept in readonly fields.
    /// </summary>
    public DealerPackageController(IColibriPlatformProvider platformProvider,
        IDealerPackageService dealerPackageService,
        IPackageImporterService packageImporterService)
    {
        this.platformProvider = platformProvider;
        this.dealerPackageService = dealerPackageService;
        this.packageImporterService = packageImporterService;
    }

    /// <summary>
    ///     Get all dealer-packages
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<DealerPackage>> GetAllPackages(string platform)
    {
        // No id to validate here, so the platform is set right away; the platform string itself is
        // not checked.
        platformProvider.SetPlatformId(platform);
        // The list is returned as is with 200; this action has no 404 path, so an empty list
        // serializes as [].
        var result = await dealerPackageService.GetAllDealerPackages();
        return result;
    }

    /// <summary>
    ///     Rename a specific dealer-package
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPatch("{platform}/packages/{packageId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackageDetail>> RenameDealerPackage(string platform, string packageId,
        RenameDto dto)
    {
        // TryParse rejects anything that is not a GUID, so "abc" or an empty segment returns 400
        // before any service call.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        // IsNullOrEmpty lets a whitespace-only name such as " " through; only null and "" are
        // rejected.
        if (string.IsNullOrEmpty(dto.Name))
            return BadRequest("dto.Name is null or empty");

        platformProvider.SetPlatformId(platform);
        // A null result from the service is read as a missing package and becomes 404 below.
        var result = await dealerPackageService.RenameDealerPackage(packageOid, dto.Name);
        if (result == null)
            return NotFound("package not found");

        return result;
    }

    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/{id}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackageDetail>> GetPackageDetail(string platform, string id)
    {
        // The parsed GUID is passed to GetDealerPackageDetail as the package key, whatever the
        // local variable is called.
        if (!Guid.TryParse(id, out var tenantIdOid))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        var result = await dealerPackageService.GetDealerPackageDetail(tenantIdOid);
        // A null detail becomes a 404 carrying the "package not found" text.
        if (result == null)
            return NotFound("package not found");

        return result;
    }
    /// <summary>
    ///     Get shade-aliases by collectionAlias and product-alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/product/{productId}/collections/{collectionAliasId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<ShadeAliasDetail>>> GetShadeAliasDetails(string platform,
        string collectionAliasId, string productId)
    {
        // The route lists productId before collectionAliasId while the method lists them the other
        // way round; MVC binds by name, so each value reaches the right parameter.
        if (!Guid.TryParse(collectionAliasId, out var packageOid))
            return BadRequest("invalid package id");
        // Both GUID checks must pass before the platform is set; the first failing check decides
        // the response.
        if (!Guid.TryParse(productId, out var productAliasId))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        // new(...) wraps the service list in an ActionResult; there is no null check, so whatever
        // the service returns is sent with 200.
        return new(await dealerPackageService.GetShadeAliasByCollectionAliasAndProduct(packageOid, productAliasId));
    }

    /// <summary>
    ///     Add collections to a product of a dealer-package
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{packageId}/product/{productAliasId}/collections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<CollectionAlias>>> AddCollectionToDealerPackage(string platform,
        string packageId, string productAliasId, CreateCollectionAliasesDto dto)
    {
        // The package id and the product alias id are checked in route order; either one failing
        // returns 400.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");
        if (!Guid.TryParse(productAliasId, out var productAliasOid))
            return BadRequest("invalid package id");

        // The null check has to come before the Any call below, because Any on a null list would
        // throw instead of returning 400.
        if (dto.Collections == null)
            return BadRequest("dto.Collections is null");

        // One unparsable collection id rejects the whole request. An empty list passes this check
        // and reaches the service with no ids.
        if (dto.Collections.Any(c => !Guid.TryParse(c.Id, out _)))
            return BadRequest("not all collection ids are defined");

        platformProvider.SetPlatformId(platform);

        // Guid.Parse cannot throw here because every id was already checked. The arguments go as
        // package, list of collection ids, product alias.
        return new(await dealerPackageService.AddCollectionToDealerPackage(packageOid, dto.Collections
            .Select(col => Guid.Parse(col.Id)).ToList(), productAliasOid));
    }

    /// <summary>
    ///     Rename a specific collection alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPatch("{platform}/packages/product/collections/{collectionId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<CollectionAlias>> RenameCollection(string platform, string collectionId,
        RenameDto dto)
    {
        // The route segment is the collection alias id; a non-GUID value returns 400 with "invalid
        // collection id".
        if (!Guid.TryParse(collectionId, out var packageCollectionOid))
            return BadRequest("invalid collection id");

        // Same name rule as the other rename actions: null or "" returns 400, whitespace passes.
        if (string.IsNullOrEmpty(dto.Name))
            return BadRequest("dto.Name is null or empty");

        platformProvider.SetPlatformId(platform);
        // The collection alias is renamed by its id alone; no package id takes part in this call.
        var result = await dealerPackageService.RenameCollection(packageCollectionOid, dto.Name);

        // A null result returns a 404 with no message body, unlike the package rename.
        if (result == null)
            return NotFound();
        return result;
    }

    /// <summary>
    ///     Delete a specific collection alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpDelete("{platform}/packages/product/collections/{collectionId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<CollectionAlias>> DeleteCollection(string platform, string collectionId)
    {
        // Only the collection alias id is needed to delete it.
        if (!Guid.TryParse(collectionId, out var packageCollectionOid))
            return BadRequest("invalid collection id");

        platformProvider.SetPlatformId(platform);
        // The service returns the deleted alias; null is read as not found.
        var result = await dealerPackageService.DeleteCollection(packageCollectionOid);

        if (result == null)
            return NotFound();
        return result;
    }

    /// <param name="dto"></param>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackage>> CreatePackage(string platform, CreatePackage dto)
    {
        // Only the name is checked; there are no ids to parse when a package is created.
        if (string.IsNullOrEmpty(dto.Name))
            return BadRequest("dto.Name is null or empty");

        platformProvider.SetPlatformId(platform);
        // The created package is returned with no null check, so this action has no 404 path.
        var result = await dealerPackageService.CreateDealerPackage(dto.Name);
        
        return result;
    }

    /// <summary>
    ///     Delete dealer-package
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpDelete("{platform}/packages/{packageId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackage>> DeletePackage(string platform, string packageId)
    {
        // A non-GUID package id returns 400 before the platform is set.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        // The deleted package is returned on success; a null result becomes 404 below.
        var result = await dealerPackageService.DeletePackage(packageOid);

        if (result == null)
            return NotFound();
        return result;
    }

    /// <summary>
    ///     Assign a can to a product alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{canId}/product/{productAliasId}/cans")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<CanAliasCreationResult>> AssignCanToProduct(string platform, string canId,
        string productAliasId, AssignCanDto dto)
    {
        // The {canId} segment sits where other routes put the package id; its parsed value goes as
        // the first argument to AddCanToProduct.
        if (!Guid.TryParse(canId, out var productCanOid))
            return BadRequest("invalid can id");

        // The product alias id must also be a GUID, otherwise 400 with its own message.
        if (!Guid.TryParse(productAliasId, out var productAliasOid))
            return BadRequest("invalid product alias id");

        // Checking for null first keeps the Any below from throwing on a missing Cans list.
        if (dto.Cans == null)
            return BadRequest("dto.Cans is null");

        // Every can entry needs a parsable Id; an empty list passes and reaches the service with
        // no cans.
        if (dto.Cans.Any(c => !Guid.TryParse(c.Id, out _)))
            return BadRequest("not all Can id are defined");

        platformProvider.SetPlatformId(platform);
        // The arguments go in this order: route can id, product alias id, list of can ids from the
        // body.
        var result =
            await dealerPackageService.AddCanToProduct(productCanOid, productAliasOid,
                dto.Cans.Select(can => Guid.Parse(can.Id)).ToList());

        return result;
    }

    /// <summary>
    ///     Rename a specific can alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPatch("{platform}/packages/product/cans/{canId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<CanAlias>> RenameCan(string platform, string canId, RenameDto dto)
    {
        // The can alias id from the route is the only key used for the rename.
        if (!Guid.TryParse(canId, out var packageCanOid))
            return BadRequest("invalid can id");

        // Rejects null or empty names; whitespace-only names still pass.
        if (string.IsNullOrEmpty(dto.Name))
            return BadRequest("dto.Name is null or empty");

        platformProvider.SetPlatformId(platform);
        // The service result is returned directly, without the null-to-404 step used by the other
        // rename actions.
        var result = await dealerPackageService.RenameCan(packageCanOid, dto.Name);
        return result;
    }

    /// <summary>
    ///     Delete a specific can alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpDelete("{platform}/packages/product/cans/{canId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<CanAlias>> DeleteCan(string platform, string canId)
    {
        // A non-GUID can alias id returns 400 before any service call.
        if (!Guid.TryParse(canId, out var productCanAliasOid))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        // The service result is returned as is; there is no separate 404 branch.
        var result = await dealerPackageService.DeleteCan(productCanAliasOid);
        return result;
    }

    /// <summary>
    ///     get URL for secret
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/{packageId}/version/{versionId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<OneTimeLink>> GetDealerPackageJsonUrl(string platform, string packageId,
        string versionId)
    {
        // Both the package id and the version id must parse before a link is created.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        // A bad version id returns its own message, so the client can tell which segment failed.
        if (!Guid.TryParse(versionId, out var versionOid))
            return BadRequest("invalid version id");

        platformProvider.SetPlatformId(platform);
        // The service builds a OneTimeLink for this package version, and it is returned with no
        // null check.
        var result = await dealerPackageService.CreateSecretForVersion(packageOid, versionOid);

        return result;
    }

    /// <summary>
    ///     delete a specific version
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpDelete("{platform}/packages/{packageId}/version/{versionId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<Guid>> DeleteVersion(string platform, string packageId, string versionId)
    {
        // Deleting a version needs both the package id and the version id.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        if (!Guid.TryParse(versionId, out var versionOid))
            return BadRequest("invalid version id");

        platformProvider.SetPlatformId(platform);
        // The service returns an object for the deleted version, and only its Id is read from it.
        var result = await dealerPackageService.DeleteVersion(packageOid, versionOid);

        // The response body holds just the Guid from the result, not the whole object.
        return result.Id;
    }

    /// <summary>
    ///     get URL for download shades csv
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/{packageId}/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<OneTimeLink>> GetDealerPackageShadesCsvUrl(string platform, string packageId)
    {
        // Only the package id is needed for a shade CSV download link.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");
        platformProvider.SetPlatformId(platform);
        // Unlike GetDealerPackageJsonUrl, the link is created for the whole package rather than
        // one version.
        var result = await dealerPackageService.CreateSecretForDealerPackage(packageOid);

        return result;
    }

    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/{packageId}/version")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackageVersionResponse>> GetVersions(string platform, string packageId)
    {
        // A non-GUID package id returns 400 before the versions are looked up.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        // A null result means no versions object could be built for this package, and it maps to
        // 404.
        var result = await dealerPackageService.GetVersions(packageOid);

        if (result == null)
            return NotFound();

        return result;
    }

    /// <summary>
    ///     import shades csv
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{packageId}/collections/{collectionAliasId}/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<ShadePropertiesCreateUpdateDeleteResult>> ImportDealerPackageShadesCsv(
        string platform, string packageId, string collectionAliasId, IFormFile csvFile)
    {
        // Both ids are checked before the uploaded file is read, so a bad id costs no file I/O.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        // The collection alias id picks which collection receives the imported shades.
        if (!Guid.TryParse(collectionAliasId, out var collectionAliasOid))
            return BadRequest("invalid collection alias id");

        // The platform is set before the file is read; the service call comes after the read.
        platformProvider.SetPlatformId(platform);

        // The variable starts empty so that a zero-length upload falls through to the emptiness
        // check below.
        var csvContent = string.Empty;
        // Passing true lets StreamReader detect a byte order mark. A UTF-16 file with a BOM is
        // decoded correctly, and a UTF-8 BOM is dropped from the text.
        using (var sr = new StreamReader(csvFile.OpenReadStream(), Encoding.UTF8, true))
        {
            // The whole file is read into one string in memory, and the using block closes the
            // stream before the service is called.
            csvContent = await sr.ReadToEndAsync();
        }

        // An empty file throws InvalidDataException instead of returning BadRequest, so the
        // response comes from whatever exception handling runs further up.
        if (string.IsNullOrEmpty(csvContent))
            throw new InvalidDataException("The CSV file is corrupted");
        // The raw CSV text is handed over whole; all parsing and the create, update and delete
        // decisions happen in the service.
        var result =
            await dealerPackageService.ImportShadeAliasesFromCsv(packageOid, collectionAliasOid, csvContent);

        return result;
    }


    /// <summary>
    ///     Make dealer-package-version as default
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{id}/version/{versionId}/default")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DefaultVersion>> MakeDefaultVersion(string platform, string id, string versionId)
    {
        // The route segment {id} is the package id, whatever the local variable is called.
        if (!Guid.TryParse(id, out var tenantOid))
            return BadRequest("invalid package id");

        // The version to make default must also be a valid GUID.
        if (!Guid.TryParse(versionId, out var versionOid))
            return BadRequest("invalid version id");


        // The platform is set only after both ids have parsed.
        platformProvider.SetPlatformId(platform);
        // Null means the package or version was not found, and it maps to 404 below.
        var dealerPackageVersion = await dealerPackageService.MakeDefaultVersion(tenantOid, versionOid);

        if (dealerPackageVersion == null) return NotFound();
        return dealerPackageVersion;
    }

    /// <summary>
    ///     Publish dealer-package
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{packageId}/publish/{exporterVersion}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackageVersion>> PublishVersionWithExporterVersion(string platform,
        string packageId, PublishPackageDto dto, string exporterVersion)
    {
        // The parsed package id is passed on as the first argument to PublishDealerPackage.
        if (!Guid.TryParse(packageId, out var packageCanOid))
            return BadRequest("invalid package can id");

        // A version label is required: null or "" returns 400.
        if (string.IsNullOrEmpty(dto.Version))
            return BadRequest("dto.Version is null or empty");

        // The description may be empty but not null, which is a looser rule than the one for
        // Version.
        if (dto.Description == null)
            return BadRequest("dto.Description is null");

        // Anything other than exactly "v1" or "v2" falls back to "v1". The comparison is
        // case-sensitive, so "V2" and "v3" both become "v1", and "v2" stays "v2".
        if (string.IsNullOrEmpty(exporterVersion) || (exporterVersion != "v1" && exporterVersion != "v2"))
            exporterVersion = "v1";
        platformProvider.SetPlatformId(platform);

        // The normalized exporter version goes to the service along with the version label and
        // description.
        var result = await dealerPackageService.PublishDealerPackage(packageCanOid,
            dto.Version, dto.Description, exporterVersion);

        if (result == null) return NotFound();
        return result;
    }

    /// <summary>
    ///     Publish dealer-package to storage
    /// </summary>
    [HttpPost("{platform}/packages/{packageId}/publishToStorage/{exporterVersion}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackageVersion>> PublishVersionToStorage(string platform,
    string packageId, PublishVersionToStorageDto dto, string exporterVersion, CancellationToken ct = default)
    {
        // Same id and body checks as PublishVersionWithExporterVersion.
        if (!Guid.TryParse(packageId, out var packageCanOid))
            return BadRequest("invalid package can id");

        if (string.IsNullOrEmpty(dto.Version))
            return BadRequest("dto.Version is null or empty");

        // Description must not be null; an empty string is accepted.
        if (dto.Description == null)
            return BadRequest("dto.Description is null");

        // Unlike the other publish action, exporterVersion is not normalized here and reaches the
        // service exactly as given in the route.
        platformProvider.SetPlatformId(platform);

        // dto.TenantId is passed on without any check, and the request's cancellation token is
        // forwarded so the service can stop if the client disconnects.
        var result = await dealerPackageService.PublishDealerPackageToStorage(
            packageCanOid, dto.Version, dto.Description, dto.TenantId, exporterVersion, ct);

        // The target-typed conditional converts both branches to
        // ActionResult<DealerPackageVersion>: null gives 404, otherwise the version is returned
        // with 200.
        return result == null ? NotFound() : result;
    }

    /// <summary>Cancel an in-progress publish.</summary>
    [HttpPost("{platform}/packages/{packageId}/publish/cancel")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult> CancelPublish(string platform, string packageId)
    {
        // A non-GUID package id returns 400 before any cancel attempt.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        // The service reports with a bool whether there was a publish to cancel.
        var cancelled = await dealerPackageService.CancelPublish(packageOid);

        // true gives an empty 200; false gives 404 with a message saying no publish is active.
        return cancelled
            ? Ok()
            : NotFound("No active publish found for this package");
    }

    /// <summary>
    ///     Assign a single shade to a package
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{packageId}/singleShades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<SingleShadeAlias>>> AssignShadesToDealerPackage(string platform,
        string packageId, AssignShades dto)
    {
        // The package id is parsed first; the shade ids in the body are checked after it.
        if (!Guid.TryParse(packageId, out var packageDealerOid))
            return BadRequest("invalid package id");

        // The null check on Ids must come first, or the Any below would throw.
        if (dto.Ids == null)
            return BadRequest("dto.Ids is null");

        // Each entry's ShadeId must parse; one bad entry rejects the whole list, and an empty list
        // passes.
        if (dto.Ids.Any(c => !Guid.TryParse(c.ShadeId, out _)))
            return BadRequest("not all shade ids are defined");

        platformProvider.SetPlatformId(platform);

        // The parsed shade GUIDs are sent as a list together with the package id.
        var result = await dealerPackageService.AddSingleShadesToDealerPackage(packageDealerOid,
            dto.Ids.Select(shade => Guid.Parse(shade.ShadeId)).ToList());

        // new(result) wraps the returned list in an ActionResult with no null check.
        return new(result);
    }
    /// <response code="200">OK</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet]
    [Route("{platform}/packages/{packageId}/singleShades/{targetId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<CollectionShadePaginationDto<ShadeRgbDto>> GetShadesAvailableForTransfer(string platform,
        string packageId, string targetId, [FromQuery] string search = "", [FromQuery] int page = 1,
        [FromQuery] int pageSize = 10)
    {
        // This action sets the platform before parsing anything, and it uses Guid.Parse rather
        // than TryParse.
        platformProvider.SetPlatformId(platform);
        // A non-GUID packageId or targetId throws FormatException here, so this action has no 400
        // path.
        var dealerPackageId = Guid.Parse(packageId);
        var dealerCollectionId = Guid.Parse(targetId);
        // This keeps a null search value from reaching the filter as null; any non-empty text is
        // passed on unchanged.
        var searchTerm = string.IsNullOrEmpty(search) ? "" : search;
        // page and pageSize default to 1 and 10 and are passed on without range checks, so page=0
        // or pageSize=-1 reach the service as given.
        var pagination = new PaginationFilteringDto
            { Page = page, PageSize = pageSize, SearchTerm = searchTerm };
        // The target collection id goes first and the package id second, the reverse of their
        // order in the route.
        return await
            dealerPackageService.GetShadesAvailableForTransfer(dealerCollectionId, dealerPackageId, pagination);
    }
    /// <summary>
    ///     Rename a specific single shade alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPatch("{platform}/packages/singleShades/{singleShadeAliasId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<SingleShadeAlias>> RenameSingleShade(string platform, string singleShadeAliasId,
        RenameDto dto)
    {
        // The single shade alias id must be a GUID, otherwise 400 with "invalid shade id".
        if (!Guid.TryParse(singleShadeAliasId, out var shadeOid))
            return BadRequest("invalid shade id");

        // Null or empty names are rejected; whitespace-only names pass.
        if (string.IsNullOrEmpty(dto.Name))
            return BadRequest("dto.Name is null or empty");

        platformProvider.SetPlatformId(platform);
        // A null rename result is read as a missing alias and maps to 404 below.
        var result = await dealerPackageService.RenameSingleShade(shadeOid, dto.Name);

        if (result == null)
            return NotFound();
        return result;
    }

    /// <summary>
    ///     Delete a specific single shade alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpDelete("{platform}/packages/singleShades/{singleShadeAliasId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<SingleShadeAlias>> DeleteSingleShade(string platform, string singleShadeAliasId)
    {
        // A non-GUID single shade alias id returns 400 before any service call.
        if (!Guid.TryParse(singleShadeAliasId, out var singleShadeAliasOid))
            return BadRequest("invalid product alias id");

        platformProvider.SetPlatformId(platform);
        // The deleted alias is returned as is, with no null-to-404 mapping.
        var result = await dealerPackageService.DeleteSingleShade(singleShadeAliasOid);

        return result;
    }

    /// <summary>
    ///     Assign a productAlias to a package
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{packageId}/products")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<ProductAlias>>> AssignProductToPackage(string platform, string packageId,
        AssignProducts dto)
    {
        // The parsed package id is passed to AddProductsToDealerPackage as its first argument.
        if (!Guid.TryParse(packageId, out var packageCanOid))
            return BadRequest("invalid package can id");

        // Checking Ids for null keeps the Any below from throwing.
        if (dto.Ids == null)
            return BadRequest("dto.Ids is null");

        // Each entry's Id must be a GUID; an empty list passes through to the service.
        if (dto.Ids.Any(c => !Guid.TryParse(c.Id, out _)))
            return BadRequest("not all product ids are defined");

        platformProvider.SetPlatformId(platform);

        // The product GUIDs are parsed again here, which is safe because every one passed TryParse
        // above.
        var result = await dealerPackageService.AddProductsToDealerPackage(packageCanOid,
            dto.Ids.Select(product => Guid.Parse(product.Id)).ToList());

        // The returned product alias list is wrapped and sent with 200.
        return new(result);
    }

    /// <summary>
    ///     Rename a product alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPatch("{platform}/packages/products/{productId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<ProductAlias>> RenameProduct(string platform, string productId, RenameDto dto)
    {
        // The product alias id is the only key the rename needs.
        if (!Guid.TryParse(productId, out var productOid))
            return BadRequest("invalid product id");

        // Same rule as the other renames: null or "" returns 400.
        if (string.IsNullOrEmpty(dto.Name))
            return BadRequest("dto.Name is null or empty");

        platformProvider.SetPlatformId(platform);
        // A null result becomes 404 below.
        var result = await dealerPackageService.RenameProduct(productOid, dto.Name);

        if (result == null)
            return NotFound();
        return result;
    }

    /// <summary>
    ///     Delete a product alias
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpDelete("{platform}/packages/products/{productAliasId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<ProductAlias>> DeleteProduct(string platform, string productAliasId)
    {
        // A non-GUID product alias id returns 400.
        if (!Guid.TryParse(productAliasId, out var productAliasOid))
            return BadRequest("invalid product alias id");

        platformProvider.SetPlatformId(platform);
        // The deleted product alias is returned without a null check.
        var result = await dealerPackageService.DeleteProductAlias(productAliasOid);

        return result;
    }


    /// <summary>
    ///     Rename a list of shades aliases
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPatch("{platform}/packages/products/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<ShadeAlias>>> RenameRecipeAlias(string platform, RenameMultipleDto dto)
    {
        // Every shade alias entry must carry a parsable Id before any renaming happens.
        if (dto.ShadeAliases.Any(c => !Guid.TryParse(c.Id, out _)))
            return BadRequest("not all shade alias ids are defined");

        // A second pass rejects entries with a null or empty Name, so no rename runs if even one
        // entry lacks a name.
        if (dto.ShadeAliases.Any(c => string.IsNullOrEmpty(c.Name)))
            return BadRequest("not all shade alias ids are defined");

        // The platform is set only after both checks have passed over the whole list.
        platformProvider.SetPlatformId(platform);
        // ToDictionary keys each name by its parsed Guid. Two entries with the same Id make
        // ToDictionary throw ArgumentException, so duplicate ids fail the request rather than the
        // last one winning.
        var result = await dealerPackageService.RenameRecipe(dto.ShadeAliases.ToDictionary(input => Guid.Parse(input.Id),
            input => input.Name));

        // The service's list of renamed shade aliases is wrapped and returned with 200.
        return new(result);
    }

    /// <summary>
    ///     Get the Collections associated with a product
    /// </summary>
    /// <returns>list of collections</returns>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/collections/products/{productId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<Selratia.ColorHub.Dtos.CollectionDto>>> GetCollectionsByProductId(string platform, string productId)
    {
        // The product id must be a GUID, otherwise 400.
        if (!Guid.TryParse(productId, out var productOid))
            return BadRequest("invalid product id");

        platformProvider.SetPlatformId(platform);
        // The service returns every collection linked to this product.
        var result = await dealerPackageService.GetAllCollectionsByProductId(productOid);

        // The fully qualified type picks the CollectionDto from Selratia.ColorHub.Dtos, and the
        // list is returned without a null check.
        return new ActionResult<IList<Selratia.ColorHub.Dtos.CollectionDto>>(result);
    }

    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpGet("{platform}/packages/{packageId}/shades/properties")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<DealerPackageShadePropertyTypesResult>> GetShadePropertyTypesByDealerPackageId(
        string platform, string packageId)
    {
        // A non-GUID package id returns 400 before the property types are read.
        if (!Guid.TryParse(packageId, out var packageOid))
            return BadRequest("invalid package id");

        platformProvider.SetPlatformId(platform);
        // A null result means nothing was found for this package.
        var result = await dealerPackageService.GetShadePropertyTypesById(packageOid);

        // A non-null result is returned with 200; otherwise the method falls through to 404.
        if (result != null)
            return result;

        return NotFound();
    }

    /// <summary>
    ///     Assign a shadePropertyType to a dealerPackage
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/{packageId}/shades/properties")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<ShadePropertyType>>> AssignShadePropertyTypes(string platform,
        string packageId, AssignShadePropertyTypesDto dto)
    {
        // The dealer package id is parsed and then passed as the first argument to
        // AssignShadePropertyTypes.
        if (!Guid.TryParse(packageId, out var dealerPackageOid))
            return BadRequest("invalid package id");

        // Checking for null first keeps the Any below from throwing.
        if (dto.Ids == null)
            return BadRequest("dto.Ids is null");

        // Each property type Id must parse; an empty list passes and reaches the service with no
        // ids.
        if (dto.Ids.Any(c => !Guid.TryParse(c.Id, out _)))
            return BadRequest("not all shade property ids are defined");

        platformProvider.SetPlatformId(platform);

        // The parsed shade property type GUIDs are sent as a list together with the package id.
        var result = await dealerPackageService.AssignShadePropertyTypes(dealerPackageOid,
            dto.Ids.Select(spt => Guid.Parse(spt.Id)).ToList());

        // The returned list of assigned property types is wrapped and sent with 200.
        return new(result);
    }

    /// <summary>
    ///     Create and update a shade property
    /// </summary>
    /// <response code="200">OK</response>
    /// <response code="404">Not found</response>
    /// <response code="401">Unauthorized</response>
    /// <response code="500">Internal server error</response>
    [HttpPost("{platform}/packages/shades/properties/{collectionAliasId}/update")]
    [ProducesResponseType(200)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<ShadePropertiesCreateUpdateDeleteResult>> AssignShadePropertyTypes(string platform,
        string collectionAliasId, ShadePropertyValuesUpdateDto dto)
    {
        // This overload shares its name with the action above but has its own route. Guid.Parse
        // throws FormatException on a bad collectionAliasId, so no 400 is returned for it.
        platformProvider.SetPlatformId(platform);
        // The service applies the whole create, update and delete change set from the dto to the
        // shade properties of this collection alias.
        var result =
            await dealerPackageService.CreateAndUpdateAndDeleteShadeProperties(Guid.Parse(collectionAliasId), dto);

        // A null result maps to 404; anything else is returned with 200.
        if (result != null)
            return result;
        return NotFound();
    }

    /// <summary>
    ///     Imports Dealer Package Content
    /// </summary>
    /// <param name="jsonElement">The dealer package</param>
    [HttpPost("{platform}/packages/process")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "privateBff")]
    public async Task<ActionResult> ImportDealerPackage(string platform, [FromBody] JsonElement jsonElement)
    {
        // The platform is set before the body is touched, so it is already set even when the body
        // turns out to be invalid.
        platformProvider.SetPlatformId(platform);

        // GetRawText turns the bound JSON element back into its original text so it can be
        // deserialized into the importer's model.
        var jsonString = jsonElement.GetRawText();
        // IncludeFields lets public fields on the JSON model types be filled as well as
        // properties.
        var options = new JsonSerializerOptions { IncludeFields = true };
        // The body must be a JSON array of packages; a JSON object or other mismatched shape makes
        // Deserialize throw JsonException instead of returning null.
        var dealerPackage = JsonSerializer.Deserialize<PackageImporter.JsonModels.JsonDealerPackage[]>(jsonString, options);

        // A literal null body deserializes to null and an empty array has length 0; both fall
        // through to the 400 below.
        if(dealerPackage is not null && dealerPackage.Length > 0)
        {
            // Only the first package in the array is imported. For an array of three, elements 1
            // and 2 are ignored.
            await packageImporterService.ImportDealerPackage(dealerPackage[0]);
            return Ok("Dealer package processed successfully.");
        }
        
        // Reached only for a null or empty array; the response text reports that nothing was
        // processed.
        return BadRequest("Dealer package processed NOT!.");

    }
}
