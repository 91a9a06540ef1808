/*
 * Returns point-of-sale products for the platform named in the route: all of them through a GET,
 * or those matching a posted search through a POST to the search route. Both actions store the
 * platform on the provider before calling IProductService, then map each domain product to a
 * PosProductDto with ProductMapper.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class ProductsController : ControllerBase
{
    private readonly ILogger<ProductsController> logger;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly IProductService productService;

    public ProductsController(ILogger<ProductsController> logger,
        IColibriPlatformProvider platformProvider,
        IProductService productService)
    {
        this.logger = logger;
        this.platformProvider = platformProvider;
        this.productService = productService;
    }

    #region Post

    [HttpPost("{platform}/search")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<List<PosProductDto>> SearchProducts(string platform, PosProductSearchDto searchDto)
    {
        Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchProducts));

        if (this.logger.IsEnabled(LogLevel.Debug)) {
            this.logger.LogDebug("search products");
        }

        this.platformProvider.SetPlatformId(platform);

        // The filter takes the recipe SKUs and the name from the body, in that positional order;
        // no other field of the body is read.
        var products = await this.productService.FindProducts(new ProductSearchFilter(searchDto.RecipeSkus, searchDto.Name));

        return products.Select(i => ProductMapper.Map(i)).ToList();
    } 

    #endregion
    
    #region Get

    /// <summary>
    /// GET {platform} and POST {platform}/search differ in both verb and path, so the two routes do
    /// not collide.
    /// </summary>
    [HttpGet("{platform}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<List<PosProductDto>> GetAllProducts(string platform)
    {
        if (this.logger.IsEnabled(LogLevel.Debug)) {
            this.logger.LogDebug("get all products");
        }

        // There is no body to check here; the route value is stored before GetAllProducts is
        // called.
        this.platformProvider.SetPlatformId(platform);

        var products = await this.productService.GetAllProducts();

        // ToList materializes the result, so the full catalogue is mapped before serialization.
        return products.Select(i => ProductMapper.Map(i)).ToList();
    } 

    #endregion
}
