/*
 * Turns incoming recipe DTOs into stored recipes and builds a production view of one stored
 * recipe. The push methods collect the ingredient source ids, load those ingredients once into an
 * IngredientMap, and pass the DTOs to the recipe service. One variant also maps the accepted and
 * already existing recipes, dispatches them, and marks as forwarded only what the dispatcher
 * returned. The production lookup goes from recipe to ingredients, color assignment, product,
 * target color, shades and collections. It then computes a delta E under the configured default
 * illuminant/observer and maps the result.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Tuples;
using Microsoft.Extensions.Logging;


namespace Selratia.ColorHub.Facades;

public class RecipeFacade
{
    private readonly ICollectionRepository collectionRepository;
    private readonly IColorAssignmentRepository colorAssignmentRepository;
    private readonly IColorRepository colorRepository;
    private readonly DeltaECalculationService deltaECalculationServiceService;
    private readonly IDispatchRecipeService dispatchRecipeService;
    private readonly IIngredientRepository ingredientRepository;
    private readonly ILogger<RecipeFacade> logger;
    private readonly IProductRepository productRepository;
    private readonly IPoolRecipeRepository recipeRepository;
    private readonly IRecipeService recipeService;
    private readonly IPosSettingsService settingsService;
    private readonly IShadeRepository shadeRepository;
    private readonly IShadeService shadeService;

    public RecipeFacade(
        ILogger<RecipeFacade> logger,
        IDispatchRecipeService dispatchRecipeService,
        IIngredientRepository ingredientRepository,
        IRecipeService recipeService,
        IPoolRecipeRepository recipeRepository,
        IColorAssignmentRepository colorAssignmentRepository,
        IProductRepository productRepository,
        IColorRepository colorRepository,
        IShadeRepository shadeRepository,
        ICollectionRepository collectionRepository,
        DeltaECalculationService deltaECalculationServiceService,
        IPosSettingsService settingsService,
        IShadeService shadeService)
    {
        this.logger = logger;
        this.dispatchRecipeService = dispatchRecipeService;
        this.ingredientRepository = ingredientRepository;
        this.recipeService = recipeService;
        this.recipeRepository = recipeRepository;
        this.colorAssignmentRepository = colorAssignmentRepository;
        this.productRepository = productRepository;
        this.colorRepository = colorRepository;
        this.shadeRepository = shadeRepository;
        this.collectionRepository = collectionRepository;
        this.deltaECalculationServiceService = deltaECalculationServiceService;
        this.settingsService = settingsService;
        this.shadeService = shadeService;
    }

    /// <summary>
    /// Create-then-forward pipeline. The order matters: recipes must exist before they can be
    /// mapped and dispatched. Only the DTOs returned by DispatchRecipes are marked forwarded and
    /// reported back. Recipes the service lists under missing ingredients are never added to the
    /// forward list, so they are never dispatched.
    /// </summary>
    public async Task<PosRecipeCreationAndForwardResponseDto> PushAndForwardRecipes(
        IList<FromColibriRecipeDto> dtos, CancellationToken ct = default)
    {
        logger.LogDebug("Request to create and forward {Num} recipes", dtos.Count);

        // get ingredients
        HashSet<Guid> ingredientIds = [.. dtos.SelectMany(d => d.Components.Select(i => i.IngredientSourceOid))];
        // The ids come from a HashSet, so an ingredient used by several recipes is requested only
        // once. The same list later feeds both the mappers and the IngredientMap.
        IList<Domain.IngredientAggregate.Ingredient> ingredients =
            await ingredientRepository.GetEntitiesBySourceId(ingredientIds);
        IngredientMap ingredientMap = new(ingredients);

        // create recipes
        CreateRecipesResult created = await recipeService.CreateRecipes(dtos, ingredientMap);
        logger.LogDebug("Created {Num} recipes", created.AcceptedRecipes.Count);

        // prepare the list of recipes we want to forward: Forward all recipes created, regardless of if they are
        // "new" or already exist. Do NOT send recipes that have missing ingredients
        List<PosRecipeDto> recipesToForward = [];

        // FIRST: process all the freshly created recipes
        foreach (PoolRecipeWithIngredients? recipe in created.AcceptedRecipes)
        {
            // Freshly accepted recipes are mapped with the full ingredient list and carry their
            // own Sku into the dispatched DTO.
            PosRecipeDto recipeDto = RecipeMapper.MapPoolRecipeToDto(recipe, ingredients, recipe.Sku);
            recipesToForward.Add(recipeDto);
        }

        // SECOND: process all the recipes that already exist
        foreach (DuplicatePoolRecipeWithIngredients? recipe in created.AlreadyExistingRecipes)
        {
            // Existing recipes go through a separate mapper because they arrive as
            // DuplicatePoolRecipeWithIngredients, but they are forwarded exactly like new ones.
            PosRecipeDto recipeDto = RecipeMapper.MapPoolRecipeWithIngredientsToDto(recipe, ingredients, recipe.Sku);
            recipesToForward.Add(recipeDto);
        }

        // forward
        logger.LogDebug("Going to dispatch {Num} recipes", recipesToForward.Count);
        // The spread copies the list into an array for the dispatcher. The returned array, not
        // recipesToForward, drives the update below and the response.
        PosRecipeDto[] dispatched = await dispatchRecipeService.DispatchRecipes([.. recipesToForward], ct);
        logger.LogDebug("Dispatched {Num} recipes", dispatched.Length);

        // update recipes that got forwarded
        await recipeService.UpdateForwardedRecipes([.. dispatched.Select(i => new RecipeChange(
            i.RecipeId, i.Sku))
        ], ct);

        // return result
        return new PosRecipeCreationAndForwardResponseDto(
            created.AcceptedRecipes.Map(ingredientMap),
            created.AlreadyExistingRecipes.Map(ingredientMap),
            created.MissingIngredientRecipes.Map(ingredientMap),
            created.ErrorMessages,
            dispatched);
    }

    /// <summary>
    /// Same creation path as PushAndForwardRecipes, minus dispatching. Nothing is sent and nothing
    /// is marked as forwarded. The response holds the three recipe groups, mapped through the
    /// IngredientMap, plus the service's error messages.
    /// </summary>
    public async Task<PosRecipeCreationResponseDto> PushRecipes(
        IList<FromColibriRecipeDto> dtos)
    {
        logger.LogDebug("Request to create {Num} recipes", dtos.Count);

        // get ingredients
        HashSet<Guid> ingredientIds = [.. dtos.SelectMany(d => d.Components.Select(i => i.IngredientSourceOid))];
        IList<Domain.IngredientAggregate.Ingredient> ingredients =
            await ingredientRepository.GetEntitiesBySourceId(ingredientIds);
        IngredientMap ingredientMap = new(ingredients);

        // create recipes
        CreateRecipesResult created = await recipeService.CreateRecipes(dtos, ingredientMap);
        logger.LogDebug("Created {Num} recipes", created.AcceptedRecipes.Count);

        // return result
        return new PosRecipeCreationResponseDto(
            created.AcceptedRecipes.Map(ingredientMap),
            created.AlreadyExistingRecipes.Map(ingredientMap),
            created.MissingIngredientRecipes.Map(ingredientMap),
            created.ErrorMessages);
    }

    /// <summary>
    /// A DTO is rejected only when both identifiers are absent. For example, Sku "  " with SourceId
    /// Guid.Empty is rejected. Sku "" with a non-empty SourceId is kept, and so is a real Sku with
    /// Guid.Empty.
    /// </summary>
    public async Task<PosRecipeCreationResponseDto> PushRecipesRejectingUnidentifiable(
        IList<FromColibriRecipeDto> dtos)
    {
        // split off recipes that have neither sku nor source-oid
        List<FromColibriRecipeDto> unidentifiable = [.. dtos.Where(dto =>
            string.IsNullOrWhiteSpace(dto.Sku) && dto.SourceId == Guid.Empty)
        ];
        // LINQ Except is a set difference, so DTOs that compare equal under FromColibriRecipeDto's
        // equality also collapse to a single entry here.
        List<FromColibriRecipeDto> identifiable = [.. dtos.Except(unidentifiable)];

        // process identifiable recipes through the normal pipeline
        PosRecipeCreationResponseDto response = identifiable.Count > 0
            ? await PushRecipes(identifiable)
            : new PosRecipeCreationResponseDto([], [], [], []);

        // add error messages for recipes that were rejected
        List<string> rejectionMessages = [.. unidentifiable.Select(dto =>
            $"Recipe '{dto.SourceName}' cannot be matched or created: neither SKU nor Source-OID provided."
        )];
        // Rejection messages are appended after any errors from the normal pipeline. When every
        // DTO is unidentifiable, they are the only messages in the otherwise empty response.
        response.ErrorMessages = [.. response.ErrorMessages.Concat(rejectionMessages)];

        return response;
    }

    /// <summary>
    /// The query text and result cap go straight to the repository's name/SKU search. Each hit is
    /// then mapped to a search DTO, keeping the repository's order.
    /// </summary>
    public async Task<IList<PosProductionRecipeSearchDto>> FindRecipesBySourceNameOrSku(
        string query, int numResults)
    {
        IList<PoolRecipe> recipes = await recipeRepository.FindRecipeByNameAndSku(query, numResults);
        return recipes.Select(RecipeMapper.MapProductionRecipeSearchDto).ToList();
    }

    /// <summary>
    /// Failures surface in different ways. A missing recipe or missing ingredient data throws
    /// RecipeNotFoundException. No assignments at all throws a plain Exception. A missing matching
    /// assignment, product, color or searched color returns null.
    /// </summary>
    public async Task<PosProductionRecipeDto> GetAllRecipesWithIngredientsForProduction(Guid id)
    {
        // Read once up front so that the delta E and the final DTO mapping use the same
        // illuminant/observer.
        IlluminantObserverEnum defaultIllObs = await settingsService.GetDefaultIlluminantObserver();
        PoolRecipe? recipe = await recipeRepository.FindById(id);
        if (recipe == null)
        {
            logger.LogWarning("Cannot find recipe with id '{Id}'", id);
            throw new RecipeNotFoundException(id.ToString());
        }

        // The single recipe is wrapped in a list for the batch service, and only the first result
        // is used.
        IList<PoolRecipeWithIngredients> recipesWithIngredients = await recipeService.GetRecipesWithIngredients(new List<PoolRecipe>() { recipe });
        PoolRecipeWithIngredients? poolRecipeWithIngredients = recipesWithIngredients.FirstOrDefault();

        if (poolRecipeWithIngredients == null)
        {
            logger.LogWarning("Cannot find recipe with ingredients with id '{Id}'", id);
            throw new RecipeNotFoundException(id.ToString());
        }

        //Assignments
        HashSet<Guid> recipeIds = [recipe.Id];

        IList<ColorAssignment> assignments = await colorAssignmentRepository.GetAllAssignmentsPerRecipes(recipeIds);

        if (assignments.Count == 0)
            throw new Exception("No color assignments for this recipe available");

        // Although the query was limited to this recipe's id, the match is checked again. The
        // first assignment found wins if several exist.
        ColorAssignment? colorAssignmentByRecipe = assignments.FirstOrDefault(ca => ca.RecipeId == recipe.Id);

        if (colorAssignmentByRecipe == null)
        {
            logger.LogDebug("No assignment for recipe '{Id}'", recipe.Id);
            return null;
        }

        Product? productByRecipe = await productRepository.FindById(colorAssignmentByRecipe.ProductId);

        //Colors
        Color? colorByRecipe = await colorRepository.FindById(colorAssignmentByRecipe.TargetColorId);

        // Both lookups are awaited before this check, so neither missing entity short-circuits the
        // other query.
        if (colorByRecipe == null || productByRecipe == null)
            return null;

        //Shades
        IList<Shade> shadesByColors = await shadeRepository.GetAllShadesByColorId(colorByRecipe.Id);

        //Collection
        IList<Collection> collectionsByRecipe = await collectionRepository.FindByIds(shadesByColors.Select(s => s.CollectionId ?? Guid.Empty));

        // The shade used is the first one belonging to the first collection the repository
        // returned. Shades without a collection were queried as Guid.Empty. First() throws
        // InvalidOperationException when no collection comes back or no shade matches it.
        Shade shadeByRecipe = shadesByColors.Where(s => s.CollectionId == collectionsByRecipe.First().Id).ToList().First();

        //Shade Rgb
        Selratia.ColorHub.Dtos.ColorDto colorDto = new(colorByRecipe.Id, colorByRecipe.SourceId,
            [.. colorByRecipe.Coordinates.Select(ColorCoordinateMapper.ToCoordinateDto)],
            colorByRecipe.SpectralData,
            RgbMapper.ToRgbDto(colorByRecipe.PreviewRgb),
            colorByRecipe.MeasGeometryType,
            colorByRecipe.InstrumentType,
            colorByRecipe.InstrumentSerialNumber,
            colorByRecipe.Aperture,
            colorByRecipe.Cutoff,
            colorByRecipe.Contrast,
            null,
            bandpassCorrected: colorByRecipe.BandpassCorrected.ConvertToDto());
        // The shade service combines the chosen shade with the color DTO built above. The result
        // supplies the Shade.Id and Shade.ColorId used in the final color search.
        ShadeRgbDto shadeRgbDto = await shadeService.ToShadeWithColorAsync(shadeByRecipe, colorDto);
        // Compute de
        CieLabCoordinate targetLab =
            colorByRecipe.GetCieLabCoordinateForIlluminantObserver(defaultIllObs);

        // Difference between the recipe's own coordinate and the assigned target color's CIELab
        // value, both taken under defaultIllObs.
        double deltaE =
            deltaECalculationServiceService.CalculateDeltaE(
                recipe.GetColorCoordinateForIlluminantObserver(defaultIllObs), targetLab);

        // return result
        PoolRecipeWithIngredientsAndProductCollectionShade poolRecipeWithIngredientsAndProductCollectionShade = new(
            recipe.Id,
            recipe.SourceId,
            recipe.SourceName,
            recipe.SourceSequence,
            recipe.Opacity,
            recipe.Thickness,
            recipe.SpectralData,
            recipe.Unit,
            recipe.Coordinates,
            recipe.Components,
            recipe.Properties,
            recipe.PreviewRgb,
            recipe.Quality,
            recipe.MeasGeometryTypeEnum,
            poolRecipeWithIngredients.Ingredients,
            recipe.CreationDate,
            recipe.ModificationDate,
            recipe.Sku,
            recipe.Contrast,
            recipe.SampleSourceId,
            productByRecipe,
            collectionsByRecipe.First(),
            shadeRgbDto,
            deltaE,
            recipe.BandpassCorrected
        );
        // This id comes from the shade DTO, not from shadeByRecipe directly. It is the only filter
        // value passed to the color search below.
        Guid shadeRgbId = poolRecipeWithIngredientsAndProductCollectionShade.Shade.Id;

        // The search uses only the shade-id filter; the other three filter lists are empty. From
        // the results, only the color whose Id equals the shade's ColorId is accepted.
        Color? color = (await colorRepository.SearchByFilter(
                new Domain.Search.ColorSearchFilter(
                    [],
                    [],
                    [],
                    [shadeRgbId])))
            .FirstOrDefault(i => i.Id == poolRecipeWithIngredientsAndProductCollectionShade.Shade.ColorId);

        if (color == null)
            return null;

        // The final DTO combines the assembled recipe data with the searched color, the recipe's
        // Sku and the same default illuminant/observer used for delta E.
        return poolRecipeWithIngredientsAndProductCollectionShade.MapProductionRecipeDto(color,
            poolRecipeWithIngredientsAndProductCollectionShade.Sku,
            defaultIllObs);
    }
}
