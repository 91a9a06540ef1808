/*
 * Serves, adds and deletes images of brand items, with BrandItemService doing the storage work and
 * BrandItemImageMapper shaping the results. The GET action sets the platform on the shared
 * platform provider before it looks up the image, and it always labels the returned bytes as JPEG.
 * New images arrive either as form data or as a JSON body that the controller deserializes itself.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.BrandAndDesign.Backend.RestControllers;


[Authorize]
[Produces("application/json")]
[ApiController]
[Route("api/v1")]
public class BrandItemImagesController : ControllerBase
{
    private readonly BrandItemService brandItemService;
    private readonly IColibriPlatformProvider selratiaPlatformProvider;

    public BrandItemImagesController(BrandItemService brandItemService, IColibriPlatformProvider selratiaPlatformProvider)
    {
        this.brandItemService = brandItemService;
        this.selratiaPlatformProvider = selratiaPlatformProvider;
    }

    [Route("{platform}/brandItem-images/{imageOid}")]
    [HttpGet]
    public FileContentResult GetImageByPath(string platform, Guid imageOid)
    {
        // The platform is set before the lookup, so anything that reads the provider during
        // FindImage sees this request's platform.
        selratiaPlatformProvider.SetPlatformId(platform);

        return new FileContentResult(
            brandItemService.FindImage(imageOid).ImageBlob,
            "image/jpeg");
    }

    [Route("{platform}/brandItem/{brandItemOid}/images")]
    [HttpPost]
    public ActionResult<IAddImageToBrandItemResponseDto> AddImageToBrandItem(string platform, Guid brandItemOid, [FromForm] AddImageToBrandItemRequestDto body)
    {
        return new OkObjectResult(BrandItemImageMapper.Map(brandItemService.AddImageToBrandItem(brandItemOid, body)));
    }

    [Route("{platform}/brandItem/{brandItemOid}/selratia-images")]
    [HttpPost]
    public ActionResult<IAddImageToBrandItemResponseDto> SelratiaAddImageToBrandItem(string platform, Guid brandItemOid)
    {
        // The JSON body is read straight from the request stream with Newtonsoft instead of
        // through model binding. A body that deserializes to null, such as the literal null,
        // raises ArgumentNullException.
        var stream = Request.Body;
        var jsonSerializer = new Newtonsoft.Json.JsonSerializer();

        var body = jsonSerializer.Deserialize<AddSelratiaImageToBrandItemRequestDto>(
            new Newtonsoft.Json.JsonTextReader(new StreamReader(stream))) ?? throw new ArgumentNullException("Body");

        return new OkObjectResult(BrandItemImageMapper.Map(brandItemService.AddImageToBrandItem(brandItemOid, body)));
    }

    [Route("{platform}/brandItem/{brandItemOid}/images/{imageOid}")]
    [HttpDelete]
    public ActionResult DeleteImageFromBrandItem(string platform, Guid brandItemOid, Guid imageOid)
    {
        // Answers 200 with no body once DeleteImage returns; any exception DeleteImage throws
        // propagates to the caller.
        brandItemService.DeleteImage(brandItemOid, imageOid);
        return new OkResult();
    }
}
