/*
 * Exposes an authorized JSON POST endpoint at api/Recipe/Recipe that passes the ink recipe save
 * request to the injected importer.
 */
using Selratia.Services.Concerns.Abstractions.DTOs.Recipe;
using Selratia.Services.RecipeCreation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Specify.API.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    [Produces("application/json")]
    public class RecipeController : ControllerBase
    {
        private readonly InkMatchRecipeImporter resultService;

        public RecipeController(InkMatchRecipeImporter resultService)
        {
            this.resultService = resultService;
        }

        [HttpPost("Recipe")]
        public async Task<ActionResult> SaveInkRecipeAsync([FromBody] InkRecipeSaveRequestDto result, CancellationToken ct)
        {
            // The importer's exceptions are not caught here and go on to the ASP.NET Core
            // pipeline, so a 200 with an empty body is sent only after the save has finished
            // without throwing.
            await resultService.SaveInkRecipeAsync(result, ct);
            return Ok();
        }
    }
}
