/*
 * Exposes product endpoints under api/{platform}/products for a push caller and a
 * backend-for-frontend group, plus the request and response DTOs for recipes used elsewhere. Each
 * action first hands the route's platform segment to the injected platform provider and only then
 * calls the product service. That provider is the state shared between the controller and the
 * service call, so the order of the two calls matters within every action. Route ids arrive as
 * strings and are turned into Guids before they reach the service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Dtos.ProductPush;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.DomainEx.Enums;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;


namespace Selratia.ColorHub.Controllers.RestControllers
{
    [ApiController]
    [Authorize]
    [ApiVersion("1.0")]
    [Route("api")]
    [Transactional]
    public class ProductsController : ControllerBase
    {
        /// <summary>
        /// Receives the platform id from the route on every request, before the service call that
        /// follows it.
        /// </summary>
        private readonly IColibriPlatformProvider platformProvider;
        private readonly IProductService productService;

        public ProductsController(IProductService productService, IColibriPlatformProvider platformProvider)
        {
            this.productService = productService;
            this.platformProvider = platformProvider;
        }

        [HttpPut("{platform}/products")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [ApiExplorerSettings(GroupName = "privatePush")]
        [Produces("application/json")]
        public async Task<ActionResult> PushProduct(string platform, [FromBody] FromColibriProductDto dto)
        {
            // Must run before PushProduct so that the platform is already set on the provider when
            // the service runs. The action answers 200 with no body once the push completes.
            platformProvider.SetPlatformId(platform);
            await productService.PushProduct(dto);
            return Ok();
        }

        [HttpGet("{platform}/products")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<IList<ProductDetails>> GetAllProducts(string platform)
        {
            platformProvider.SetPlatformId(platform);
            // Returns the service's list unchanged, with no paging or filtering here.
            var products = await productService.ListProducts();
            return products;
        }

        [HttpGet("{platform}/products/name/{name}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ProductDetails> SearchProductByName(string platform, string name)
        {
            platformProvider.SetPlatformId(platform);
            // Returns a single ProductDetails, not a list, even though the local variable is
            // plural.
            var products = await productService.SearchProductByName(name);
            return products;
        }

        [HttpGet("{platform}/products/{id}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ProductDetails> GetProductById(string platform, string id)
        {
            platformProvider.SetPlatformId(platform);
            // Guid.Parse throws FormatException for a malformed id, for example "abc", so such a
            // request fails before the service is called.
            var product = await productService.GetProductById(Guid.Parse(id));
            return product;
        }

        [HttpPatch("{platform}/products/{id}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]

        public async Task<ProductDetails> EditProduct(string platform, string id, [FromBody] ChangeProductDto dto)
        {
            platformProvider.SetPlatformId(platform);
            // Only the Name from the body reaches the service; no other field of ChangeProductDto
            // is used here.
            var product = await productService.EditProduct(Guid.Parse(id), dto.Name);
            return product;
        }


        [HttpDelete("{platform}/products/{id}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<IList<ProductDetails>> DeleteProduct(string platform, string id)
        {
            platformProvider.SetPlatformId(platform);
            // The response is a list of ProductDetails, not the deleted item, so callers get a
            // list back after the delete.
            var products = await productService.DeleteProduct(Guid.Parse(id));
            return products;
        }


        [HttpPost]
        [Route("{platform}/products/{id}/cans")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public Task<ActionResult<ProductDetails>> AddCansToProduct(string platform, string id, [FromBody] IList<CreateCanDto> dtos)
        {
            platformProvider.SetPlatformId(platform);
            return Task.FromResult<ActionResult<ProductDetails>>(StatusCode(400));
        }

        [HttpDelete("{platform}/products/{id}/cans/{canId}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ProductDetails> DeleteCanFromProduct(string platform, string id, string canId)
        {
            platformProvider.SetPlatformId(platform);
            // Both route ids are parsed before the call, product id first. If either one is
            // malformed, Guid.Parse throws and the service is not reached.
            var product = await productService.DeleteCan(Guid.Parse(id), Guid.Parse(canId));
            return product;
        }

        [HttpPost("{platform}/products/nameCheck")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<bool> NameExists(string platform, [FromBody] PosProductCheckNameDto dto)
        {
            platformProvider.SetPlatformId(platform);
            // Answers only true or false for the given name; the product itself is not returned.
            var nameExists = await productService.NameExists(dto.Name);
            return nameExists;
        }

        /// <summary>
        /// Shares the name NameExists with the action above. C# tells the two apart by their DTO
        /// parameter type, and their routes differ (nameCheck versus templateCheck). It checks
        /// ProductTemplateOid, not a name.
        /// </summary>
        [HttpPost("{platform}/products/templateCheck")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<bool> NameExists(string platform, [FromBody] PosProductCheckTemplateOidDto dto)
        {
            platformProvider.SetPlatformId(platform);
            var templateOidExists = await productService.TemplateOidExists(dto.ProductTemplateOid);
            return templateOidExists;
        }
    }

    #region "Ingredients and recipes"

    public class ShadeDto
    {
        /// <summary>
        /// The initializer makes ShadeId an empty string when the property is never set, rather
        /// than null.
        /// </summary>
        public string ShadeId { get; set; } = string.Empty;
    }

    public class DeleteRecipeItem
    {
        public string Id { get; set; } = string.Empty;
    }

    public class DeleteRecipeDto
    {
        /// <summary>
        /// Stores the given list as is; no copy is made and no null check is done.
        /// </summary>
        public DeleteRecipeDto(IList<DeleteRecipeItem> recipeIds)
        {
            RecipeIds = recipeIds;
        }
        public IList<DeleteRecipeItem> RecipeIds { get; set; }   
    }

    public class ProductionRecipeSearchDto
    {
        public string SearchQuery { get; set; } = string.Empty;
        /// <summary>
        /// An int that is 0 when it is not supplied.
        /// </summary>
        public int NumResults { get; set; }
    }

    public class RecipeByPageDTO
    {
        public string NameFilter { get; set; } = string.Empty;
        /// <summary>
        /// AssignedFilter and SortField default to the enum value 0 when they are not supplied.
        /// </summary>
        public RecipeSearchAssignmentEnum AssignedFilter { get; set; }
        public RecipeSortFieldEnum SortField { get; set; }
        /// <summary>
        /// SortOrder is free text, not an enum, so no set of accepted values is enforced here.
        /// </summary>
        public string SortOrder { get; set; } = string.Empty;
        /// <summary>
        /// PageNumber, ItemCount and PageSize are plain ints that default to 0. No range is checked
        /// in this class.
        /// </summary>
        public int PageNumber { get; set; }
        public int ItemCount { get; set; }
        public int PageSize { get; set; }
    }

    /// <summary>
    /// DTO for returning recipes split into assigned and unassigned recipes
    /// </summary>
    public class PoolRecipeManagerResponseDto
    {
        /// <summary>
        /// TotalCount is taken as a separate argument and is not computed from the two lists. It
        /// can therefore differ from assignedRecipes.Count + unassignedRecipes.Count, for example
        /// when only one page of results is returned.
        /// </summary>
        public PoolRecipeManagerResponseDto(List<PoolRecipeWithIngredientsDto> assignedRecipes, List<PoolRecipeWithIngredientsDto> unassignedRecipes, int totalCount)
        {
            AssignedRecipes = assignedRecipes;
            UnassignedRecipes = unassignedRecipes;
            TotalCount = totalCount;
        }

        /// <summary>
        /// Get-only properties, so they can be set only through the constructor.
        /// </summary>
        public List<PoolRecipeWithIngredientsDto> AssignedRecipes { get; }
        public List<PoolRecipeWithIngredientsDto> UnassignedRecipes { get; }

        public int TotalCount { get; }
    }
    #endregion

}
