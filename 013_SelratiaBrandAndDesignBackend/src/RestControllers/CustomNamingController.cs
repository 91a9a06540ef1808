/*
 * Exposes the tag-to-string lookups of CustomNamingService over HTTP: one action resolves a single
 * tag, the other returns the whole nested dictionary. Both actions share a method name and differ
 * only by route and parameters. The platform route segment is accepted but not passed on to the
 * service.
 */
using Selratia.BrandAndDesign.Abstractions.Exceptions.Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

/// <summary>
/// Tag- string correspondence
/// </summary>
[Authorize]
[Produces("application/json")]
[ApiController]
[Route("api/v1")]
public class CustomNamingController : ControllerBase
{
    private readonly CustomNamingService customNamingService;

    public CustomNamingController(CustomNamingService customNamingService)
    {
        this.customNamingService = customNamingService;
    }

    /// <summary>
    /// Gets the corresponding string.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>The corresponding string</returns>
    [HttpGet("{platform}/CustomNaming/{tag}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<string>> GetCorrespondingString(string platform, string tag, CancellationToken ct = default)
    {
        // A null from the service is treated as an unknown tag, so a TagNotFoundException is
        // thrown instead of returning an empty 200 result.
        return await customNamingService.GetCorrespondingStringAsync(tag, ct) ?? throw new TagNotFoundException(tag);
    }

    /// <summary>
    /// Gets the dictionary of corresponding strings.
    /// </summary>
    [HttpGet("{platform}/CustomNaming")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<Dictionary<string, Dictionary<string, string>>>> GetCorrespondingString(string platform, CancellationToken ct = default)
    {
        // Returns the service's dictionary as it is; the controller adds no filtering or
        // reshaping.
        return await customNamingService.GetDictionaryAsync(ct);
    }
}
