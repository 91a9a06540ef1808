/*
 * Exposes REST endpoints for creating, confirming, removing and looking up color-to-recipe
 * assignments, each scoped by a platform segment in the route. Every action follows the same
 * order: parse string route or body ids into Guids and return 400 on the first one that fails,
 * then set the platform on the injected provider, then make one call to the assignment service and
 * shape its result into an HTTP response. No state is kept between requests beyond the two
 * injected dependencies.
 */
using Asp.Versioning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions;
using Selratia.ColorHub.Tuples;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;

namespace Selratia.ColorHub.Controllers.RestControllers
{
    [ApiController]
    [Authorize]
    [ApiVersion("1.0")]
    [Route("api")]
    [Transactional]
    public class ColorAssignmentController : ControllerBase
    {
        /// <summary>
        /// Performs all assignment reads and writes; each action makes exactly one call to it.
        /// </summary>
        readonly IColorAssignmentService colorAssignmentService;
        /// <summary>
        /// Receives the platform id from the route on every request, always after the id checks and
        /// before the service call.
        /// </summary>
        readonly IColibriPlatformProvider platformProvider;

        public ColorAssignmentController(
          IColorAssignmentService colorAssignmentService,
          IColibriPlatformProvider platformProvider)
        {
            this.colorAssignmentService = colorAssignmentService;
            this.platformProvider = platformProvider;
        }

        [HttpGet("{platform}/pool-recipes/assignments/{assignmentId}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<IList<PoolRecipeWithDelta>>> GetUpdateColorAssignmentRecipe(
             string platform,
             string assignmentId)
        {
            // A value that is not a Guid, for example "abc", fails TryParse and ends the request
            // with 400 before the platform is set.
            Guid assignmentIdUid;
            if (!Guid.TryParse(assignmentId, out assignmentIdUid))
            {
                return BadRequest("invalid assignment id");
            }

            this.platformProvider.SetPlatformId(platform);

            // The service's list is returned unchanged as the 200 body.
            var result = await this.colorAssignmentService.GetUpdate(assignmentIdUid);

            return new ActionResult<IList<PoolRecipeWithDelta>>(result);
        }

        [HttpPatch("{platform}/pool-recipes/assignments/{assignmentId}/confirm/recipe/{recipeId}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<Domain.AssignmentAggregate.ColorAssignment>> UpdateColorAssignmentRecipe(
            string platform,
            string assignmentId,
            string recipeId,
            [FromBody]
            ColorAssignmentUpdateRecipeDto dto)
        {
            Guid assignmentIdUid;
            if (!Guid.TryParse(assignmentId, out assignmentIdUid))
            {
                return BadRequest("invalid assignment id");
            }

            // Unlike the assignment id, the recipeId segment is not parsed here; only the
            // assignment id and the body reach the service.
            this.platformProvider.SetPlatformId(platform);

            var result = await this.colorAssignmentService.Update(assignmentIdUid, dto);
            // A null result from the service is the not-found case and becomes 404; the message
            // repeats the raw id string from the route.
            if(result != null)
            {
                return result;
            }

            return NotFound($"assigment with Id='{assignmentId}' not found");
        }

        [HttpPost("{platform}/pool-recipes/{recipeId}/products/{productId}/colors/{colorId}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<Domain.AssignmentAggregate.ColorAssignment>> CreateColorAssignment(
          string platform,
          string recipeId,
          string productId,
          string colorId)
        {
          // The three ids are checked in route order (recipe, product, color), so with several bad
          // ids only the first failure is reported.
          Guid recipeIdUid;
          if (!Guid.TryParse(recipeId, out recipeIdUid))
          {
            return this.BadRequest("invalid recipe id");
          }

          Guid productIdUid;
          if (!Guid.TryParse(productId, out productIdUid))
          {
            return this.BadRequest("invalid product id");
          }

          Guid colorIdUid;
          if (!Guid.TryParse(colorId, out colorIdUid))
          {
            return this.BadRequest("invalid color id");
          }

          this.platformProvider.SetPlatformId(platform);

          // The single-color route is expressed as a batch creation with a one-item array pairing
          // the color with the recipe.
          IList<Domain.AssignmentAggregate.ColorAssignment> result = await this.colorAssignmentService.Create(new ColorAssignmentCreation(productIdUid, new[] { new ColorAssignmentCreationItem(colorIdUid, recipeIdUid) }));

          // Single() expects the service to return exactly one assignment for the one item sent
          // and throws otherwise.
          return result.Single();
        }

        [HttpGet("{platform}/pool-recipes/colors/{colorId}")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<Domain.RecipeAggregate.PoolRecipeWithDeltaAndProductInfo>> GetRecipeAndProductInfo(
            string platform,
            string colorId)
        {
            Guid colorIdUid;
            if (!Guid.TryParse(colorId, out colorIdUid))
            {
                return this.BadRequest("invalid color id");
            }

            this.platformProvider.SetPlatformId(platform);

            // There is no null check here, unlike GetPoolRecipe, so a null result is passed
            // through as the response value rather than mapped to 404.
            Domain.RecipeAggregate.PoolRecipeWithDeltaAndProductInfo result =
                await this.colorAssignmentService.GetRecipeAndProductInfo(colorIdUid);

            return result;
        }

        [HttpPost]
        [Route("{platform}/products/{productId}/color-assignments")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<IList<Domain.AssignmentAggregate.ColorAssignment>>> CreateColorAssignments(
            string platform,
            string productId,
            [FromBody]
            IList<ColorAssignmentDto> dtos)
        {
            Guid productIdUid;
            if(!Guid.TryParse(productId, out productIdUid))
            {
                return this.BadRequest("invalid product id");
            }

            // Each body entry must carry parseable ColorId and RecipeId strings; one bad entry
            // rejects the whole batch before anything is created.
            if(dtos.Any(c => !Guid.TryParse(c.ColorId, out var _)))
            {
                return this.BadRequest("not all ColorIds are defined");
            }

            // An empty body list passes both checks and goes to the service as an empty item
            // array.
            if (dtos.Any(c => !Guid.TryParse(c.RecipeId, out var _)))
            {
                return this.BadRequest("not all RecipeIds are defined");
            }

            this.platformProvider.SetPlatformId(platform);

            var result = 
                await this.colorAssignmentService.Create(
                    new ColorAssignmentCreation(productIdUid, 
                        dtos.Select(i=>new ColorAssignmentCreationItem(Guid.Parse(i.ColorId), Guid.Parse(i.RecipeId))).ToArray()));

            return new ActionResult<IList<Domain.AssignmentAggregate.ColorAssignment>>(result);
        }

        [HttpPost]
        [Route("{platform}/products/{productId}/color-assignments/remove")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<IList<Domain.AssignmentAggregate.ColorAssignment>>> UnAssignRecipes(
            string platform,
            string productId,
            [FromBody]
            IList<ColorAssignmentDto> dtos)
        {
            // Body ids are checked before the product id here, the reverse of
            // CreateColorAssignments, so a request with both kinds of bad input gets the ColorIds
            // message.
            if (dtos.Any(c => !Guid.TryParse(c.ColorId, out var _)))
            {
                return this.BadRequest("not all ColorIds are defined");
            }

            if (dtos.Any(c => !Guid.TryParse(c.RecipeId, out var _)))
            {
                return this.BadRequest("not all RecipeIds are defined");
            }

            Guid productIdUid;
            if (!Guid.TryParse(productId, out productIdUid))
            {
                return this.BadRequest("invalid product id");
            }

            this.platformProvider.SetPlatformId(platform);

            // Keys the removal request by color id; two entries with the same ColorId make
            // ToDictionary throw an ArgumentException, while the same RecipeId under different
            // colors is allowed.
            var dict = dtos.ToDictionary(dto => Guid.Parse(dto.ColorId), dto => Guid.Parse(dto.RecipeId));

            var result = await this.colorAssignmentService.UnAssignRecipes(productIdUid, dict);
            return new ActionResult<IList<Domain.AssignmentAggregate.ColorAssignment>>(result);
        }

        [HttpGet]
        [Route("{platform}/shade/{shadeId}/recipes")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<IList<ColorShadeAssignmentDto>>> GetColorAssignmentsByShadeId(
            string shadeId)
        {
            Guid shadeIdUid;
            if (!Guid.TryParse(shadeId, out shadeIdUid))
            {
                return this.BadRequest("invalid shade id");
            }

            // The route has a platform segment but the method has no parameter for it, so the
            // value is read from route data; a missing value yields null through the
            // null-conditional.
            this.platformProvider.SetPlatformId(this.RouteData.Values["platform"]?.ToString());

            var result = await this.colorAssignmentService.GetAssignedRecipesByShadeId(shadeIdUid);

            return new ActionResult<IList<ColorShadeAssignmentDto>>(result);
        }

        [HttpPost]
        [Route("{platform}/colors/allAssignations")]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<IList<ColorShadeAssignmentDto>>> GetColorAssignmentsFromParent(
            string platform,
            MultipleShadeAssignmentFetchRequest data)
        {
            // An empty ColorIds list is rejected with 400; ProductId is passed to the service
            // without any check.
            if (data.ColorIds.Count == 0)
            {
                return BadRequest("No Color IDs specified in request");
            }

            platformProvider.SetPlatformId(platform);

            // Assignments are fetched for the given product across all listed colors in one
            // service call.
            var result = await colorAssignmentService.GetAssignedRecipesFromColors(data.ProductId, data.ColorIds);

            return new ActionResult<IList<ColorShadeAssignmentDto>>(result);
        }

        [HttpGet]
        [Route("{platform}/products/{productId}/colors/{colorId}/recipe")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(500)]
        [Produces("application/json")]
        [ApiExplorerSettings(GroupName = "bff")]
        public async Task<ActionResult<PoolRecipeWithDelta>> GetPoolRecipe(
            string platform,
            string productId,
            string colorId)
        {
            // Product id is checked before color id, so a request with both invalid reports the
            // product.
            Guid productIdUid;
            if (!Guid.TryParse(productId, out productIdUid))
            {
                return this.BadRequest("invalid product id");
            }

            Guid colorIdUid;
            if (!Guid.TryParse(colorId, out colorIdUid))
            {
                return this.BadRequest("invalid color id");
            }

            this.platformProvider.SetPlatformId(platform);

            var result =
                await this.colorAssignmentService.GetPoolRecipe(productIdUid, colorIdUid);

            // A null result means no recipe is assigned for that product and color pair and is
            // returned as 404.
            if (result != null)
            {
                return result;
            }

            return NotFound($"recipe with colorId='{colorId}' and productId='{productId}' not found");
        }
    }
}
