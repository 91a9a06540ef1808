/*
 * Exposes authenticated JSON endpoints for creating, reading, changing, copying, deleting and
 * pushing brands and their sub-brands. Each action forwards its route, query or body values to a
 * single call on the injected BrandService (or, for property types, PropertyFacade) and hands back
 * what that call produced, with no mapping of its own. Apart from the readonly dependencies set
 * once in the constructor, actions share no state and need no order of calls. Most actions pass
 * the request's cancellation token into the service call so that aborted requests can stop the
 * work.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Selratia.BrandAndDesign.Backend.Services;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

/// <summary>
/// Every action needs an authenticated caller, and each action template is appended to the api/v1
/// prefix, so CreateBrand answers POST api/v1/{platform}/brand. ApiController infers the body
/// binding for complex parameters and returns a 400 response by itself when model validation fails,
/// before the action runs.
/// </summary>
[Authorize]
[Produces("application/json")]
[ApiController]
[Route("api/v1")]
public class BrandController : ControllerBase
{
  /// <summary>
  /// Supplied by dependency injection; only these three collaborators are used by the actions
  /// below.
  /// </summary>
  private readonly BrandService          brandService;
  private readonly PropertyFacade        propertyFacade;
  private readonly ILogger<BrandController> logger;

  public BrandController(
      BrandService           brandService,
      ILogger<BrandController> logger,
      PropertyFacade         propertyFacade)
  {
    this.brandService   = brandService;
    this.logger         = logger;
    this.propertyFacade = propertyFacade;
  }

  [Route("{platform}/brand")]
  [HttpPost]
  [ProducesResponseType(typeof(IBrandResponseDto), 200)]
  public async Task<ActionResult<IBrandResponseDto>> CreateBrand(
      string                   platform,
      [FromBody] CreateBrandRequestDto body,
      CancellationToken        cancellationToken = default)
  {
    var result = await brandService.InsertBrandAsync(body, cancellationToken);
    // The service result is returned as is; status codes other than success come only from the
    // framework or from exceptions the service throws.
    return result;
  }

  [Route("{platform}/brand/saveas")]
  [HttpPost]
  [ProducesResponseType(typeof(IBrandResponseDto), 200)]
  public async Task<ActionResult<IBrandResponseDto>> BrandSaveAs(
      string                       platform,
      [FromBody] BrandSaveAsRequestDto body,
      CancellationToken            cancellationToken = default)
  {
    logger.LogDebug("save brand");
    // Absent fields are not rejected here: a null OID becomes Guid.Empty and a null name becomes
    // an empty string, so SaveAsAsync alone decides how such values are handled.
    var result = await brandService.SaveAsAsync(
        body.OriginalBrandOid ?? Guid.Empty,
        body.NewFolderOid     ?? Guid.Empty,
        body.NewBrandName     ?? "",
        cancellationToken);
    return result;
  }

  [Route("{platform}/brand")]
  [HttpPatch]
  [ProducesResponseType(typeof(IBrandResponseDto), 200)]
  public async Task<ActionResult<IBrandResponseDto>> ChangeBrand(
      string                   platform,
      [FromBody] BrandChangeRequestDto body,
      CancellationToken        cancellationToken = default)
  {
    var brand  = await brandService.ChangeBrandAsync(body, cancellationToken);
    return brand;
  }

  /// <summary>
  /// The literal segment propertyTypes has higher routing precedence than the {brandOid} parameter
  /// on the GET below, so this path reaches this action rather than GetBrandByOid.
  /// </summary>
  [Route("{platform}/brand/propertyTypes")]
  [HttpGet]
  [ProducesResponseType(typeof(IReadOnlyCollection<ICustomPropertyResponseDto>), 200)]
  public async Task<ActionResult<IReadOnlyCollection<ICustomPropertyResponseDto>>> GetBrandPropertyTypes(
      string            platform,
      CancellationToken cancellationToken = default)
  {
    var properties = await propertyFacade.GetBrandPropertyTypesAsync(cancellationToken);
    // OrderBy sorts ascending and is stable, so entries with equal SortOrder keep the facade's
    // order; SortOrder values 3, 1, 2 come out as 1, 2, 3, and ToList materialises the sequence
    // before serialisation.
    return properties.OrderBy(property => property.SortOrder).ToList();
  }

  [Route("{platform}/brand/{brandOid}")]
  [HttpGet]
  [ProducesResponseType(typeof(IBrandDetailsResponseDto), 200)]
  public async Task<ActionResult<IBrandDetailsResponseDto>> GetBrandByOid(
      string            platform,
      Guid              brandOid,
      CancellationToken cancellationToken = default)
  {
    var brand  = await brandService.GetBrandDetailsByOidAsync(brandOid, cancellationToken);
    return brand;
  }

  [Route("{platform}/brand/{brandOid}/overview")]
  [HttpGet]
  [ProducesResponseType(typeof(IBrandOverviewResponseDto), 200)]
  public async Task<ActionResult<IBrandOverviewResponseDto>> GetBrandOverviewByOid(
      string            platform,
      Guid              brandOid,
      CancellationToken cancellationToken = default)
  {
    var brand = await brandService.GetBrandOverviewByOidAsync(brandOid, cancellationToken);
    return brand;
  }

  [Route("{platform}/brand/{brandOid}")]
  [HttpDelete]
  public async Task<ActionResult> DeleteBrandAsync(
      string            platform,
      Guid              brandOid,
      CancellationToken cancellationToken = default)
  {
    await brandService.DeleteBrandAsync(brandOid, cancellationToken);
    // Answers 200 with an empty body once the awaited delete has finished; an exception from the
    // service skips this line.
    return new OkResult();
  }

  [Route("{platform}/brand/{brandOid}/subbrand")]
  [HttpPost]
  [ProducesResponseType(typeof(ISubBrandResponseDto), 200)]
  public async Task<ActionResult<ISubBrandResponseDto>> CreateSubBrand(
      string                   platform,
      Guid                     brandOid,
      [FromBody] CreateBrandRequestDto body,
      CancellationToken        ct = default)
  {
    // The parent brand comes from the route and the new sub-brand data from the body, which uses
    // the same request type as CreateBrand.
    var result = await brandService.InsertSubBrandAsync(brandOid, body, ct);
    return result;
  }

  [Route("{platform}/brand/{brandOid}/subbrand")]
  [HttpPatch]
  [ProducesResponseType(typeof(ISubBrandResponseDto), 200)]
  public async Task<ActionResult<ISubBrandResponseDto>> UpdateSubBrand(
      string                    platform,
      [FromBody] BrandChangeRequestDto body,
      CancellationToken         cancellationToken = default)
  {
    var result = await brandService.UpdateSubBrandAsync(body, cancellationToken);
    return result;
  }

  [Route("{platform}/brand/{brandOid}/subbrand")]
  [HttpDelete]
  public ActionResult DeleteSubBrand(
      string            platform,
      Guid              brandOid,
      CancellationToken cancellationToken = default)
  {
    // Unlike the other actions, this one calls the service without await and sends 200 as soon as
    // that call returns.
    brandService.DeleteSubBrand(brandOid, cancellationToken);
    return new OkResult();
  }

  /// <summary>
  /// PaginationFilter is bound from the query string, while brandOid is taken from the route.
  /// </summary>
  [Route("{platform}/brand/{brandOid}/subbrand")]
  [HttpGet]
  [ProducesResponseType(typeof(IEnumerable<ISubBrandResponseDto>), 200)]
  public async Task<ActionResult<IEnumerable<ISubBrandResponseDto>>> AllSubBrands(
      string            platform,
      [FromQuery] PaginationFilter filter,
      Guid              brandOid,
      CancellationToken cancellationToken = default)
  {
    var brands = await brandService.FindSubBrandsByBrandOidAsync(filter, brandOid, cancellationToken);
    return brands;
  }

  /// <summary>
  /// The template in HttpGet is joined with the class prefix, giving GET api/v1/{platform}/brands.
  /// </summary>
  [HttpGet("{platform}/brands")]
  [ProducesResponseType(typeof(IEnumerable<IBrandResponseDto>), 200)]
  [Produces("application/json")] // Override to JSON for controller-first
  public async Task<ActionResult<IEnumerable<IBrandWithFolderNameResponseDto>>> GetBrandOverview(
      string            platform,
      CancellationToken ct = default)
  {
    var brands = await brandService.GetBrandOverview(ct);
    return brands;
  }

  [HttpGet("{platform}/brands/folder/{folderOid}")]
  [ProducesResponseType(typeof(IEnumerable<IBrandResponseDto>), 200)]
  [Produces("application/json")] // Override to JSON for controller-first
  public async Task<ActionResult<IEnumerable<IBrandResponseDto>>> GetBrandsByFolderOid(
      string            platform,
      Guid              folderOid,
      CancellationToken ct = default)
  {
    var brands = await brandService.GetBrandsByFolderOidAsync(folderOid, ct);
    return brands;
  }


  /// <summary>
  /// Uses a separate abstract path segment, so it does not clash with the brand/{brandOid} routes
  /// above.
  /// </summary>
  [HttpGet("{platform}/abstract/brand/{brandOid}")]
  [ProducesResponseType(typeof(IEnumerable<IB2BWsAbstractBrandDetailsResponseDto>), 200)]
  [Produces("application/json")] // Override to JSON for controller-first
  public async Task<ActionResult<IEnumerable<IB2BWsAbstractBrandDetailsResponseDto>>> GetB2BWsAbstractBrandsByBrandOid(
      string            platform,
      Guid              brandOid, 
      CancellationToken ct = default)
  {
    var brands = await brandService.GetB2BWsAbstractBrandsByBrandOidAsync(brandOid, ct);
    return brands;
  }

  [Route("{platform}/brand/{brandOid}/push")]
  [HttpPost]
  [ProducesResponseType(typeof(IBrandItemDetailsResponseDto), 200)]
  public async Task<ActionResult<bool>> PushBrandToColorHub(
      string            platform,
      Guid              brandOid, 
      CancellationToken ct = default)
  {
    // Unlike the other actions, platform is used here, but only as a structured log value next to
    // the brand OID.
    logger.LogInformation(
      "Initiating push request to ColorHub for Platform: {Platform}, Brand OID: {BrandOid}", 
      platform, brandOid);

    var result = await brandService.PushBrandToColorHub(brandOid, ct);

    // The bool from the service only selects the log level: information on success, a warning on
    // failure.
    if (result)
    {
      logger.LogInformation("Successfully pushed Brand to ColorHub. Brand OID: {BrandOid}", brandOid);
    }
    else
    {
      logger.LogWarning("Failed to push Brand to ColorHub. Brand OID: {BrandOid}", brandOid);
    }
    
    // Both outcomes are sent as 200 with a JSON true or false, so callers must read the body to
    // tell whether the push succeeded.
    return new ActionResult<bool>(result);
  }
}
