/*
 * An ASP.NET Core API controller that serves brand items under api/v1/{platform}: creating,
 * updating, listing, cloning and deleting them, and managing their standards, CQ job templates,
 * image details and measurement points. Each action binds route, query and body values and passes
 * them to BrandItemService. The one exception is the property-type lookup, which goes to
 * PropertyFacade. Measurement-point actions map the service's standard-point results through
 * StandardPointMapper before returning them. The platform route segment is bound by every action
 * but forwarded by none, so it only affects route matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.BrandAndDesign.Backend.RestControllers
{
    /// <summary>
    /// The class-level Authorize applies to every action, and the api/v1 prefix combines with each
    /// action's own route template.
    /// </summary>
    [ApiController]
    [Route("api/v1")]
    [Authorize]
    [Produces("application/json")]
    public class BrandItemController : ControllerBase
    {
        /// <summary>
        /// Both dependencies come in through the constructor and are only read afterwards, so one
        /// controller instance never swaps them.
        /// </summary>
        private readonly BrandItemService brandItemService;
        private readonly PropertyFacade propertyFacade;

        public BrandItemController(BrandItemService brandItemService, PropertyFacade propertyFacade)
        {
            this.brandItemService = brandItemService;
            this.propertyFacade = propertyFacade;
        }

        [Route("{platform}/brand/{brandOid}/brandItem")]
        [HttpPost]
        [ProducesResponseType(typeof(IBrandItemResponseDto), 200)]
        public async Task<ActionResult<IBrandItemResponseDto>> CreateBrandItem(string platform, Guid brandOid, [FromBody] CreateBrandItemRequestDto body, CancellationToken ct = default)
        {
            // The concrete DPO returned by the service becomes the action result through
            // ActionResult's implicit conversion, and is serialized as JSON with status 200.
            BrandItemResponseDpo brandItemResponseDpo = await brandItemService.CreateBrandItemAsync(brandOid, body, ct);
            return brandItemResponseDpo;
        }

        [Route("{platform}/brand/{brandOid}/brandItem")]
        [HttpPatch]
        [ProducesResponseType(typeof(IBrandItemDetailsResponseDto), 200)]
        public async Task<ActionResult<IBrandItemDetailsResponseDto>> UpdateBrandItem(string platform, Guid brandOid, [FromBody] BrandItemChangeRequestDto body, CancellationToken ct = default)
        {
            // Only the request body reaches the service, so the body alone identifies which brand
            // item is changed.
            var response = await brandItemService.UpdateBrandItemAsync(body, ct);

            return response;
        }

        [Route("{platform}/brand/{brandOid}/brandItem")]
        [HttpGet]
        [ProducesResponseType(typeof(IEnumerable<IBrandItemResponseDto>), 200)]
        public async Task<ActionResult<IEnumerable<IBrandItemResponseDto>>> FindBrandItemsPaged(string platform, [FromQuery] PaginationFilter paginationFilter, Guid brandOid, CancellationToken ct = default)
        {
            // The pagination filter is bound from the query string, and brandOid from the route
            // restricts the listing to one brand.
            var brandItems = await brandItemService.FindBrandItemsByBrandOidAsync(paginationFilter, brandOid, ct);
            return brandItems;
        }


        /// <summary>
        /// A POST to a specific item's path clones that item; both the owning brand and the source
        /// item id go to the service together with the clone body.
        /// </summary>
        [Route("{platform}/brand/{brandOid}/brandItem/{brandItemOid}")]
        [HttpPost]
        [ProducesResponseType(typeof(IBrandItemDetailsResponseDto), 200)]
        public async Task<ActionResult<IBrandItemDetailsResponseDto>> CloneBrandItem(string platform, Guid brandOid, Guid brandItemOid, [FromBody] CloneBrandItemRequestDto body, CancellationToken ct = default)
        {
            BrandItemDetailsResponseDpo brandItemDetailsResponseDpo = await brandItemService.CloneBrandItemAsync(brandOid, brandItemOid, body, ct);
            return brandItemDetailsResponseDpo;
        }

        [Route("{platform}/image/{imageOid}/details")]
        [HttpGet]
        public ActionResult<IImageDetailsResponseDto> GetImageDetailsByOid(string platform, Guid imageOid, CancellationToken ct = default)
        {
            // The image lookup is synchronous, so the request thread waits for the service to
            // return.
            var imageDetailResponse = brandItemService.GetImageDetails(imageOid, ct);

            return imageDetailResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}")]
        [HttpGet]
        public async Task<ActionResult<IBrandItemResponseDto>> GetBrandItemByOid(string platform, Guid brandItemOid, CancellationToken ct = default)
        {
            var brandItemResponse = await brandItemService.FindBrandItemAsync(brandItemOid, ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}/cq")]
        [HttpGet]
        public async Task<ActionResult<IBrandItemDetailsResponseForCqDto>> GetBrandItemByOidCq(string platform, Guid brandItemOid, CancellationToken ct = default)
        {
            var brandItemResponse = await brandItemService.FindBrandItemForCqAsync(brandItemOid, ct);

            return new ActionResult<IBrandItemDetailsResponseForCqDto>(brandItemResponse);
        }

        [Route("{platform}/brandItem/{brandItemOid}/details")]
        [HttpGet]
        public async Task<ActionResult<IBrandItemDetailsResponseDto>> GetBrandItemDetailsByOid(string platform, Guid brandItemOid, CancellationToken ct = default)
        {
            var brandItemResponse = await brandItemService.GetBrandItemDetailsAsync(brandItemOid, ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}/cqJobTemplate")]
        [HttpPut]
        public async Task<ActionResult<CqJobsDetailsDpo>> AssociateCqJobTemplateToBrandItem(string platform, Guid brandItemOid, [FromBody] IEnumerable<AssociateCqJobTemplateRequestDto> body, CancellationToken ct = default)
        {
            // A job whose CqJobTemplateOid is null is sent as Guid.Empty rather than dropped, so
            // the list keeps one entry per body element in body order. For example, [{A}, {null}]
            // becomes [A, Guid.Empty].
            var brandItemResponse = await brandItemService.AssociateCqJobTemplateToBrandItemAsync(brandItemOid, body.Select(job => job.CqJobTemplateOid ?? Guid.Empty).ToList(), ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}")]
        [HttpDelete]
        public ActionResult DeleteBrandItem(string platform, Guid brandItemOid, CancellationToken ct = default)
        {
            // After the service call the action returns 200 with no body; an exception thrown by
            // the service propagates instead.
            brandItemService.DeleteBrandItem(brandItemOid);

            return Ok();
        }

        [Route("{platform}/brandItem/{brandItemOid}/standard")]
        [HttpPut]
        public async Task<ActionResult<StandardDetailsDpo>> AddStandardsToBrandItem(string platform, Guid brandItemOid, [FromBody] IEnumerable<Guid> body, CancellationToken ct = default)
        {
            // The body is materialized into a list before the call, so the service gets the ids in
            // request order, duplicates included.
            var brandItemResponse = await brandItemService.AddStandardsAsync(brandItemOid, body.ToList(), ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}/images/{imageOid}/standard/{standardOid}/measurement-points")]
        [HttpPut]
        public ActionResult<IStandardPointsDetailsResponseDto> AddMeasurementPointToStandardPoint(string platform, Guid brandItemOid, Guid imageOid, Guid standardOid, [FromBody] IEnumerable<PointRequestDto> body, CancellationToken ct = default)
        {
            // The body goes to the service unmaterialized, and the returned standard point is
            // converted to a response DTO by StandardPointMapper.
            var standardPoint = brandItemService.AddOrUpdateMeasurementPointToStandardPoint(brandItemOid, imageOid, standardOid, body);
            var standardPointsDpo = StandardPointMapper.Map(standardPoint);
            return standardPointsDpo;
        }

        [Route("{platform}/brandItem/{brandItemOid}/images/{imageOid}/reorder-measurement-points")]
        [HttpPut]
        public ActionResult<IEnumerable<IStandardPointsDetailsResponseDto>> ReorderMeasurementPoints(string platform, Guid brandItemOid, Guid imageOid, [FromBody] IEnumerable<PointRequestDto> body, CancellationToken ct = default)
        {
            // The list passed to the service keeps the body's order, which is the order the
            // reorder operation receives.
            var updatedStandardPoints = brandItemService.ReorderMeasurementPoints(brandItemOid, imageOid, body.ToList());
            // Select is lazy, so the mapper runs when the response is enumerated during
            // serialization, not here.
            IEnumerable<IStandardPointsDetailsResponseDto> standardPointsDpo = updatedStandardPoints.Select(sp => StandardPointMapper.Map(sp));
            // The value's static type is an interface, and C# user-defined conversions do not
            // apply to interface-typed values, so the ActionResult is constructed explicitly.
            return new ActionResult<IEnumerable<IStandardPointsDetailsResponseDto>>(standardPointsDpo);
        }

        [Route("{platform}/brandItem/{brandItemOid}/images/{imageOid}/measurement-points/average")]
        [HttpPut]
        public ActionResult<IStandardPointsDetailsResponseDto> UpdateStandardPoint(string platform, Guid brandItemOid, Guid imageOid, [FromBody] AddStandardsToImageRequestDto body, CancellationToken ct = default)
        {
            // This action updates the standard point on one image of the brand item from the body
            // and returns the mapped result.
            var standardPoint = brandItemService.UpdateStandardPoint(brandItemOid, imageOid, body);
            var standardPointsDpo = StandardPointMapper.Map(standardPoint);
            return standardPointsDpo;
        }

        [Route("{platform}/brandItem-images/{imageOid}/measurement-points")]
        [HttpGet]
        public ActionResult<IEnumerable<IStandardPointsDetailsResponseDto?>> GetMeasurementPointsForImage(string platform, Guid imageOid, CancellationToken ct = default)
        {
            // StandardPointMapper.Map is passed as a method group, and like the reorder action the
            // mapping is deferred until serialization.
            var standardPointsDpo = brandItemService.GetStandardPointsForImage(imageOid)
                .Select(StandardPointMapper.Map);
            return new ActionResult<IEnumerable<IStandardPointsDetailsResponseDto?>>(standardPointsDpo);
        }

        [Route("{platform}/measurement-points/{standardPointOid}")]
        [HttpDelete]
        public ActionResult DeleteStandardPoint(string platform, Guid standardPointOid, CancellationToken ct = default)
        {
            // This deletes a whole standard point by its own id, unlike the actions below, which
            // are addressed by image and standard.
            brandItemService.DeleteStandardPoint(standardPointOid);

            return Ok();
        }

        [Route("{platform}/brandItem-images/{imageOid}/standard/{standardOid}/measurementPoint/{measurementPointOid}")]
        [HttpDelete]
        public ActionResult<IStandardPointsDetailsResponseDto> DeleteMeasurementPoint(string platform, Guid imageOid, Guid standardOid, Guid measurementPointOid, CancellationToken ct = default)
        {
            // This removes a single measurement point from the standard point identified by the
            // image and standard, and returns the remaining standard point mapped.
            var standardPointDpo = brandItemService.DeleteMeasurementPoint(imageOid, standardOid, measurementPointOid);

            return StandardPointMapper.Map(standardPointDpo);
        }

        [Route("{platform}/brandItem-images/{imageOid}/standard/{standardOid}")]
        [HttpDelete]
        public ActionResult<IStandardPointsDetailsResponseDto?> DeleteAllMeasurementPoints(string platform, Guid imageOid, Guid standardOid, CancellationToken ct = default)
        {
            // This clears all measurement points for the image and standard; the nullable return
            // type allows the mapped result to be null.
            var standardPointDpo = brandItemService.DeleteAllMeasurementPoints(imageOid, standardOid);

            return StandardPointMapper.Map(standardPointDpo);
        }

        [Route("{platform}/brandItem/{brandItemOid}/standard/{standardOid}")]
        [HttpDelete]
        public async Task<ActionResult<IBrandItemResponseDto>> RemoveStandard(string platform, Guid brandItemOid, Guid standardOid, CancellationToken ct = default)
        {
            // A single standard id is wrapped in a one-element set, so single and bulk removal
            // share RemoveStandardAsync.
            var brandItemResponse = await brandItemService.RemoveStandardAsync(brandItemOid, new HashSet<Guid>() { standardOid }, ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}/standards")]
        [HttpPut]
        public async Task<ActionResult<IBrandItemResponseDto>> RemoveStandards(string platform, Guid brandItemOid, [FromBody] IEnumerable<Guid> body, CancellationToken ct = default)
        {
            // Building a HashSet drops duplicate ids and does not keep order. For example, [A, A,
            // B] reaches the service as {A, B}.
            var brandItemResponse = await brandItemService.RemoveStandardAsync(brandItemOid, new HashSet<Guid>(body), ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/{brandItemOid}/cqJobTemplate/{cqJobTemplateOid}")]
        [HttpDelete]
        public async Task<ActionResult<IBrandItemResponseDto>> RemoveCqJobTemplate(string platform, Guid brandItemOid, Guid cqJobTemplateOid, CancellationToken ct = default)
        {
            var brandItemResponse = await brandItemService.RemoveCqJobTemplateAsync(brandItemOid, cqJobTemplateOid, ct);

            return brandItemResponse;
        }

        [Route("{platform}/brandItem/propertyTypes")]
        [HttpGet]
        [ProducesResponseType(typeof(IReadOnlyCollection<ICustomPropertyResponseDto>), 200)]
        public async Task<ActionResult<IReadOnlyCollection<ICustomPropertyResponseDto>>> GetBrandItemPropertyTypes(string platform, CancellationToken ct = default)
        {
            // Property types come from PropertyFacade, not BrandItemService.
            var brandItemProps = await propertyFacade.GetBrandItemPropertyTypesAsync(ct);

            // OrderBy is a stable ascending sort, so entries with equal SortOrder keep the order
            // the facade returned. ToList then produces the read-only collection the action
            // declares.
            return brandItemProps.OrderBy(property => property.SortOrder).ToList();
        }

        /// <summary>
        /// Resolves a list of recipe OIDs to their related standards.
        /// </summary>
        /// <param name="platform">Platform name</param>
        /// <returns>Returns a map of recipe OID to related standard OID.</returns>
        [Route("{platform}/recipe/resolve-to-standards")]
        [HttpPost]
        [ProducesResponseType(typeof(IDictionary<Guid, Guid>), 200)]
        public async Task<ActionResult<IDictionary<Guid, Guid>>> ResolveRecipesToStandards(string platform, [FromBody] IEnumerable<Guid> recipeOids, CancellationToken ct = default)
        {
            // The recipe ids are materialized into a list, and the service's map from recipe id to
            // standard id is returned unchanged.
            var result = await brandItemService.ResolveRecipesToStandardsAsync(recipeOids.ToList(), ct);

            return new ActionResult<IDictionary<Guid, Guid>>(result);
        }
    }
}
