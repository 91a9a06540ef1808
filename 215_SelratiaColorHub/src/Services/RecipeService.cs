/*
 * Imports externally sourced recipe DTOs: each one is validated against known ingredients and
 * products, and only recipes whose source id and source sequence pair is not yet stored are saved.
 * The rest are reported as duplicates of the stored version or as invalid, with error messages.
 * Recipes are matched to colors and shades first by exact sample source id and then by three
 * successive delta E passes through the injected delta E service. The class also pages, counts,
 * searches, deletes unassigned and re-SKUs stored recipes. It holds only the injected repositories
 * and services, and every method reads current settings, such as the default illuminant/observer,
 * from IPosSettingsService when it runs.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.DomainEx.Enums;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Tuples;
using Selratia.Framework.Enum;
using Microsoft.Extensions.Logging;


namespace Selratia.ColorHub.Services;

public class RecipeService : IRecipeService
{
  private readonly ICollectionRepository collectionRepository;
  private readonly IColorAssignmentRepository colorAssignmentRepository;
  private readonly IColorRepository colorRepository;
  /// <summary>
  /// The delta E service is taken as a concrete type. The closest-recipe search calls its three
  /// matching passes in a fixed order.
  /// </summary>
  private readonly DeltaECalculationService deltaECalculationServiceService;
  private readonly IIngredientRepository ingredientRepository;
  private readonly ILogger logger;
  private readonly IPosSettingsService posSettingsService;
  private readonly IProductRepository productRepository;
  private readonly IPoolRecipeRepository recipeRepository;
  private readonly IShadeRepository shadeRepository;
  private readonly IShadeService shadeService;

  /// <summary>
  /// Only stores the injected dependencies. Nothing is loaded or validated here.
  /// </summary>
  public RecipeService
  (
    IPoolRecipeRepository recipeRepository
  , IColorAssignmentRepository colorAssignmentRepository
  , IColorRepository colorRepository
  , IProductRepository productRepository
  , IIngredientRepository ingredientRepository
  , IPosSettingsService posSettingsService
  , ILogger<RecipeService> logger
  , IShadeRepository shadeRepository
  , ICollectionRepository collectionRepository
  , IShadeService shadeService
  , DeltaECalculationService deltaECalculationServiceService
  )
  {
    this.recipeRepository = recipeRepository;
    this.productRepository = productRepository;
    this.ingredientRepository = ingredientRepository;
    this.posSettingsService = posSettingsService;
    this.colorAssignmentRepository = colorAssignmentRepository;
    this.logger = logger;
    this.shadeRepository = shadeRepository;
    this.colorRepository = colorRepository;
    this.collectionRepository = collectionRepository;
    this.shadeService = shadeService;
    this.deltaECalculationServiceService = deltaECalculationServiceService;
  }

  /// <summary>
  /// Each DTO is validated and mapped inside its own try, so one failing DTO only lands in
  /// invalidRecipes and errorMessages while the rest continue. Valid recipes are recalculated for
  /// the default illuminant/observer before persisting. They are then split into accepted (newly
  /// unique) and existing (their source id and sequence are already stored). Each existing recipe
  /// is compared with its stored counterpart.
  /// </summary>
  public async Task<CreateRecipesResult> CreateRecipes(IList<FromColibriRecipeDto> recipesToAddDtos, IngredientMap ingredientMap) {
    List<string> errorMessages = new();
    List<PoolRecipe> recipesToAddFiltered = new();
    List<PoolRecipe> invalidRecipes = new();
    IlluminantObserverEnum defaultIllObs = await posSettingsService.GetDefaultIlluminantObserver();
    // Both dictionaries are built with ToDictionary, so an ingredient map holding two ingredients
    // with the same Id or the same SourceId throws before any recipe is processed.
    Dictionary<Guid, Ingredient> ingredientsById = ingredientMap.GetIngredients().ToDictionary(ingredient => ingredient.Id, ingredient => ingredient);
    Dictionary<Guid, Ingredient> ingredientsBySourceOid = ingredientMap.GetIngredients().ToDictionary(ingredient => ingredient.SourceId, ingredient => ingredient);
    foreach (FromColibriRecipeDto recipeToAddDto in recipesToAddDtos) {
      try {
        // Validation runs before mapping, so the mapper only sees DTOs whose ingredients and
        // product coverage were checked.
        await ValidateRecipe(recipeToAddDto, ingredientsBySourceOid);
        PoolRecipe recipe = RecipeMapper.Map(recipeToAddDto, ingredientMap);
        recipe.RecalculateForIlluminantObserver(defaultIllObs);
        recipesToAddFiltered.Add(recipe);
      }
      catch (DomainException exception) {
        logger.LogError(exception, "Exception thrown while creating recipe.");
        errorMessages.Add(exception.ToString());
        invalidRecipes.Add(RecipeMapper.MapToLightweight(recipeToAddDto));
      }
      catch (Exception exception) {
        logger.LogError(exception, "Exception thrown while creating recipe '{recipeName}' / SKU '{sku}' .", recipeToAddDto.SourceName, recipeToAddDto.Sku);
        errorMessages.Add($"Exception thrown while creating recipe '{recipeToAddDto.SourceName}' / SKU '{recipeToAddDto.Sku}': {exception}");
        invalidRecipes.Add(RecipeMapper.MapToLightweight(recipeToAddDto));
      }
    }
    // Returns the recipes whose source id and sequence pair is not yet stored. Recipes whose Id
    // already exists are left out of the save, but they are still returned.
    List<PoolRecipe> persistedRecipes = await PersistRequiredRecipes(recipesToAddFiltered);

    List<PoolRecipeWithIngredients> acceptedRecipes = persistedRecipes.Select(recipe => {
      List<Ingredient> ingredients = recipe.Components.Select(component => ingredientsById[component.IngredientId]).ToList();
      return recipe.ToPoolRecipeWithIngredients(ingredients);
    }).ToList();
    // persistedRecipes holds the same instances taken from recipesToAddFiltered. Except therefore
    // leaves exactly the recipes skipped because their source sequence is already stored.
    List<PoolRecipeWithIngredients> existingRecipes = recipesToAddFiltered.Except(persistedRecipes).Select(recipe => {
      List<Ingredient> ingredients = recipe.Components.Select(component => ingredientsById[component.IngredientId]).ToList();
      return recipe.ToPoolRecipeWithIngredients(ingredients);
    }).ToList();
    Dictionary<Guid, List<PoolRecipe>> existingRecipesBySourceId = (await recipeRepository.BySourceIds(existingRecipes.Select(r => r.SourceId).ToList()))
      .GroupBy(r => r.SourceId)
      .ToDictionary(r => r.Key, r => r.ToList());
    List<DuplicatePoolRecipeWithIngredients> duplicateRecipes = new();
    foreach (PoolRecipeWithIngredients recipe in existingRecipes) {
      // The key is present because a recipe only lands in existingRecipes when a stored recipe
      // shares its SourceId. SingleOrDefault throws if two stored rows share both SourceId and
      // SourceSequence.
      PoolRecipe? recipeFromDb = existingRecipesBySourceId[recipe.SourceId].SingleOrDefault(per => per.SourceId == recipe.SourceId && per.SourceSequence == recipe.SourceSequence);
      if (recipeFromDb != null) {
        duplicateRecipes.Add(recipe.CompareSameVersionRecipe(recipeFromDb));
      }
    }

    return new CreateRecipesResult(acceptedRecipes, duplicateRecipes, invalidRecipes, errorMessages);
  }

  /// <summary>
  /// An exact sample match wins only when there is exactly one. With zero matches or with two or
  /// more, it logs a warning and falls back to a CIELAB neighbourhood search within deltaE, using
  /// the default illuminant/observer. Example: two recipes reference the color's sample, so the
  /// nearby search is used instead. Returns an empty list when the product or the color is unknown.
  /// </summary>
  public async Task<IList<PoolRecipeWithDelta>> GetAllRecipesCandidatesForColor(Guid productId, Guid colorId, double deltaE) {
    IlluminantObserverEnum defaultIllObs = await posSettingsService.GetDefaultIlluminantObserver();
    Product? product = await productRepository.FindById(productId);
    Color? color = await colorRepository.FindById(colorId);
    if (color == null || product == null) {
      return new List<PoolRecipeWithDelta>();
    }
    IList<PoolRecipeWithDelta> exactMatches = await GetExactMatchesWithIngredientIds([color], product.Components.ToList());
    if (exactMatches.Count == 1) {
      PoolRecipeWithDelta exactMatch = exactMatches.First();
      return (await GetRecipesWithIngredients(new List<PoolRecipeWithDelta> { exactMatch })).ToList();
    }
    logger.LogWarning("There were {Count} recipes found that reference the sample {ColorSourceId}", exactMatches.Count, color.SourceId);
    ColorCoordinate colorCoordinate = color.GetColorCoordinateForIlluminantObserver(defaultIllObs);
    IList<PoolRecipeWithDelta> recipesWithIngredientDTO = await recipeRepository.GetRecipeNearCielabCoordinates(colorCoordinate, product.Components.ToList(), deltaE);

    // The nearby search result is filtered again so that only recipes built entirely from this
    // product's ingredients survive.
    List<PoolRecipeWithDelta> result = (await GetRecipesWithIngredients(recipesWithIngredientDTO))
    .Where(recipe => recipe.Components.All(component => product.Components.Contains(component.IngredientId)))
    .ToList();
    return result;
  }

  /// <summary>
  /// The shades are fetched before the product null check, so that query still runs when the
  /// product is missing.
  /// </summary>
  public async Task<IList<ColorRecipe>> GetClosestRecipesForCollectionByProductId(Guid productId, IList<Guid> shadeIds) {
    IlluminantObserverEnum defaultIllObs = await posSettingsService.GetDefaultIlluminantObserver();
    Product? product = await productRepository.FindById(productId);
    IList<Shade> shades = await shadeRepository.FindByIds(shadeIds);
    if (product == null) {
      return new List<ColorRecipe>();
    }

    return await GetClosestRecipes(product, shades);
  }

  public async Task<IList<PoolRecipe>> GetRecipesById(IList<Guid> ids) {
    return await recipeRepository.FindByIds(ids);
  }
  public async Task<PoolRecipe?> GetRecipeById(Guid id) {
    return await recipeRepository.FindById(id);
  }

  /// <summary>
  /// Exactly one criterion may be filled. All empty gives an empty list. Example: SKUs and product
  /// ids both set throws NotSupportedException.
  /// </summary>
  public async Task<IList<PoolRecipeWithIngredients>> SearchRecipes(RecipeSearchFilter recipeSearchFilter) {
    IList<string> recipesSku = recipeSearchFilter.RecipeSkus;
    IList<Guid> productIds = recipeSearchFilter.ProductIds;
    IList<Guid> recipeIds = recipeSearchFilter.RecipeIds;
    if (recipesSku.Count == 0 && productIds.Count == 0 && recipeIds.Count == 0) {
      logger.LogDebug("Empty RecipeSearchFilter");
      return new List<PoolRecipeWithIngredients>();
    }

    if (recipesSku.Count > 0 && productIds.Count == 0 && recipeIds.Count == 0) {
      return await GetRecipesBySkus(recipesSku);
    }

    if (recipesSku.Count == 0 && productIds.Count > 0 && recipeIds.Count == 0) {
      return await GetRecipesByProductIds(productIds);
    }

    if (recipesSku.Count == 0 && productIds.Count == 0 && recipeIds.Count > 0) {
      return await GetRecipesByIds(recipeIds);
    }

    throw new NotSupportedException("Combining several recipe search criteria is not supported.");
  }
  public async Task<IList<PoolRecipeWithIngredients>> GetAllRecipesWithIngredients() {
    IList<PoolRecipe> recipes = await recipeRepository.GetAll();
    return await GetRecipesWithIngredients(recipes);
  }
  /// <summary>
  /// Returns an empty list when the recipe has no assignments, without touching the shade or
  /// collection repositories.
  /// </summary>
  public async Task<IList<RecipeCollectionShade>> GetPoolRecipeAssignmentDetails(Guid recipeId) {
    IList<ColorAssignment> assignments = await colorAssignmentRepository.GetAllAssignmentsForRecipe(recipeId);
    if (assignments.IsNullOrEmpty()) {
      return new List<RecipeCollectionShade>();
    }

    return await GetRecipeShadesAndCollections(assignments);
  }

  public async Task<IList<PoolRecipe>> GetAllRecipes() {
    return await recipeRepository.GetAll();
  }

  /// <summary>
  /// The ingredients indexer throws KeyNotFoundException if a component references an ingredient
  /// that FindByIds did not return.
  /// </summary>
  public async Task<IList<PoolRecipeDetails>> GetRecipesDetailsById(IList<Guid> ids) {
    IList<PoolRecipe> poolRecipes = await GetRecipesById(ids);
    List<Guid> ingredientIds = poolRecipes.SelectMany(recipe => recipe.Components).Select(component => component.IngredientId).Distinct().ToList();

    IList<Ingredient> foundIngredients = await ingredientRepository.FindByIds(ingredientIds);
    Dictionary<Guid, Ingredient> ingredients = foundIngredients.ToDictionary(ingredient => ingredient.Id, ingredient => ingredient);

    IList<PoolRecipeDetails> recipeDetails = new List<PoolRecipeDetails>();

    foreach (PoolRecipe recipe in poolRecipes) {
      recipeDetails.Add(new PoolRecipeDetails(recipe, recipe.Components.Select(component => ingredients[component.IngredientId]).ToList())
      );
    }

    return recipeDetails;
  }

  /// <summary>
  /// Fills the Ingredients property of the passed objects in place and returns the same list
  /// instance, so callers see the mutation on their own items.
  /// </summary>
  public async Task<IList<PoolRecipeWithDelta>> GetRecipesWithIngredients(
    IList<PoolRecipeWithDelta> poolRecipes
  )
  {
    List<Guid> ingredientIds = poolRecipes.SelectMany(recipe => recipe.Components).Select(component => component.IngredientId).Distinct().ToList();

    IList<Ingredient> foundIngredients = await ingredientRepository.FindByIds(ingredientIds);
    Dictionary<Guid, Ingredient> ingredientById = foundIngredients.ToDictionary(ingredient => ingredient.Id, ingredient => ingredient);

    return ComposeRecipeWithDeltaWithIngredients(poolRecipes, ingredientById);
  }

  /// <summary>
  /// A duplicate shade name found while building the name lookup is rethrown as
  /// CollectionHasDuplicateShadeNamesException carrying this collection id.
  /// </summary>
  public async Task<IList<ColorRecipe>> GetClosestRecipesOfCollectionByProductId(
    Guid productId
  , Guid collectionId
  )
  {
    Product? product = await productRepository.FindById(productId);
    if (product == null) {
      return new List<ColorRecipe>();
    }

    IList<Shade> shades = await shadeRepository.GetAllShadesByCollection(collectionId);
    try {
      return await GetClosestRecipes(product, shades);
    }
    catch (DuplicateShadeNameInShadesException ex) {
      throw new CollectionHasDuplicateShadeNamesException(collectionId, ex.ColorId, ex.ShadeName, ex.Message);
    }
  }

  /// <summary>
  /// Loads all ingredients for the recipes in one query. Each recipe is then converted with its own
  /// ingredient list for the default illuminant/observer.
  /// </summary>
  public async Task<IList<PoolRecipeWithIngredients>> GetRecipesWithIngredients(
    IList<PoolRecipe> recipes
  )
  {
    IlluminantObserverEnum defaultIllObs = await posSettingsService.GetDefaultIlluminantObserver();
    IList<Ingredient> ingredients = await GetIngredientsAsync(recipes);
    Dictionary<Guid, Ingredient> ingredientById = ingredients.ToDictionary(ingredient => ingredient.Id, ingredient => ingredient);
    return recipes.Select(recipe => {
      List<Ingredient> recipeIngredients = GetRecipeIngredients(recipe);

      return recipe.ToPoolRecipeWithIngredients(recipeIngredients, defaultIllObs);
    }).ToList();

    // Local helper over the captured ingredientById. If any one component's ingredient is missing,
    // the recipe gets an empty list rather than a partial one.
    List<Ingredient> GetRecipeIngredients(PoolRecipe recipe) {
      List<Ingredient> ingredients = [];
      foreach (RecipeComponent component in recipe.Components) {
        if (!ingredientById.TryGetValue(component.IngredientId, out Ingredient? ingredient)) {
          // The component's Id is logged, not its IngredientId.
          logger.LogWarning("Cannot find ingredient with id '{0}'.", component.Id);
          return [];
        }

        ingredients.Add(ingredient);
      }

      return ingredients;
    }
  }

  /// <summary>
  /// The repository returns one page plus the filtered total. That total is passed through
  /// unchanged as the response count, not the size of this page.
  /// </summary>
  public async Task<PoolRecipeManagerResponse> GetPagedPoolRecipes(
    string nameFilter
  , RecipeSearchAssignmentEnum searchAssignment
  , RecipeSortFieldEnum sortField
  , string sortOrder
  , int pageNumber
  , int pageSize
  )
  {
    (IList<PoolRecipeRepository.PoolRecipeAndColorAssignment> poolRecipesWithAssignments, int totalRecordsFiltered) =
      await recipeRepository.GetByPage(
          nameFilter
        , searchAssignment
        , sortField
        , sortOrder
        , pageNumber
        , pageSize
        );

    List<PoolRecipeWithColorAssignment> enhancedRecipes = new();

    foreach (PoolRecipeRepository.PoolRecipeAndColorAssignment recipeWithAssignment in poolRecipesWithAssignments) {
      // Called once per recipe on the page, so each recipe costs its own settings read and
      // ingredient query.
      IList<PoolRecipeWithIngredients> recipeWithIngredient = await GetRecipesWithIngredients(new List<PoolRecipe> { recipeWithAssignment.Recipe });
      enhancedRecipes.Add(new PoolRecipeWithColorAssignment(
          recipeWithIngredient.First()
        , recipeWithAssignment.ColorAssignment));
    }

    return PartitionRecipesByColorAssignment(enhancedRecipes, totalRecordsFiltered);
  }

  /// <summary>
  /// Assignments are grouped by RecipeId keeping the first, so a recipe with several assignments is
  /// counted once. Example: 10 recipe ids, 3 without assignment, gives totals 10, 7 and 3, plus the
  /// 3 ids.
  /// </summary>
  public async Task<PoolRecipeManagerCountResponse> GetCountRecipes() {
    IList<Guid> recipes = await recipeRepository.GetAllRecipeIds();
    IList<ColorAssignment> assignments = await colorAssignmentRepository.GetAll();
    Dictionary<Guid, ColorAssignment> assignmentsDict = assignments.GroupBy(assignment => assignment.RecipeId).Select(assign => assign.First()).ToDictionary(assign => assign.RecipeId, assign => assign);
    List<Guid> recipeIdsWithoutAssignment = recipes.Where(recipe => !assignmentsDict.ContainsKey(recipe)).ToList();
    return new PoolRecipeManagerCountResponse(recipes.Count, recipes.Count - recipeIdsWithoutAssignment.Count, recipeIdsWithoutAssignment.Count, recipeIdsWithoutAssignment);
  }

  public async Task<int> GetCountRecipesBySearch(
    string name
  , RecipeSearchAssignmentEnum recipeSearchAssignment
  , IList<Guid> recipesWithoutAssignmentIds
  )
  {
    // Trims before querying, so surrounding spaces in the filter do not affect the match.
    name = name.Trim();

    IList<PoolRecipe> queryResult = await recipeRepository.GetCountRecipesBySearch(
        name
      , recipeSearchAssignment
      , recipesWithoutAssignmentIds
      );
    // The count is taken from the materialised list, so every matching recipe is loaded to count
    // it.
    return queryResult.Count;
  }

  public async Task<PoolRecipeManagerResponse> GetAssignedAndUnassignedPoolRecipes() {
    IList<PoolRecipe> recipes = await recipeRepository.GetAll();
    List<PoolRecipeWithColorAssignment> recipeWithColorAssignments = new();

    // One query fetches the assignments for all recipes. FirstOrDefault below then picks the first
    // assignment per recipe.
    IList<ColorAssignment> colorAssignments = await colorAssignmentRepository.GetAllAssignmentsPerRecipes(recipes.Select(r => r.Id).ToHashSet());

    foreach (PoolRecipe recipe in recipes) {
      ColorAssignment? colorAssignment = colorAssignments.FirstOrDefault(r => r.RecipeId == recipe.Id);

      // Ingredients are queried once per recipe inside the loop.
      IList<Ingredient> ingredients = await ingredientRepository
          .FindByIds(recipe.Components.Select(c => c.IngredientId).ToList());

      recipeWithColorAssignments.Add(
        new PoolRecipeWithColorAssignment(
        recipe.ToPoolRecipeWithIngredients(ingredients.ToList())
        , colorAssignment));
    }

    return PartitionRecipesByColorAssignment(recipeWithColorAssignments, recipes.Count);
  }

  /// <summary>
  /// Recipes that still have any color assignment are kept. Ids not found by FindByIds are ignored.
  /// The response wraps whatever BulkDelete returns for the remaining recipes.
  /// </summary>
  public async Task<DeleteRecipeResponse> DeletePoolRecipe(IList<Guid> recipesIds) {
    IList<ColorAssignment> colorAssignments = await colorAssignmentRepository.GetAllAssignmentsPerRecipes(new HashSet<Guid>(recipesIds));
    HashSet<Guid> recipeIdsWithAssignation = new(colorAssignments.Select(ca => ca.RecipeId));
    List<PoolRecipe> recipesToDelete = (await recipeRepository.FindByIds(recipesIds))
        .Where(recipe => !recipeIdsWithAssignation.Contains(recipe.Id))
        .ToList();

    return new DeleteRecipeResponse(await recipeRepository.BulkDelete(recipesToDelete));
  }


  /// <summary>
  /// Same rule as DeletePoolRecipe, applied to every stored recipe.
  /// </summary>
  public async Task<DeleteRecipeResponse> DeleteAllUnassignedPoolRecipes() {
    IList<PoolRecipe> allRecipes = await recipeRepository.GetAll();
    HashSet<Guid> allRecipesIds = new(allRecipes.Select(r => r.Id));

    IList<ColorAssignment> colorAssignments = await colorAssignmentRepository.GetAllAssignmentsPerRecipes(allRecipesIds);
    HashSet<Guid> recipeIdsWithAssignation = new(colorAssignments.Select(ca => ca.RecipeId));
    List<PoolRecipe> recipesToDelete = allRecipes
         .Where(recipe => !recipeIdsWithAssignation.Contains(recipe.Id))
         .ToList();

    return new DeleteRecipeResponse(await recipeRepository.BulkDelete(recipesToDelete));
  }

  public async Task<IList<PoolRecipeWithDelta>> GetLatestVersion(
    Guid sourceId
  , IList<ColorCoordinate> targets
  , IList<Guid> ingredientIds
  )
  {
    IList<PoolRecipeWithDelta> recipesFromDb = (await recipeRepository.GetLatestVersion(sourceId, targets, ingredientIds));
    return (await GetRecipesWithIngredients(recipesFromDb)).ToList();
  }

  /// <summary>
  /// Only the SKU changes. An unknown id throws RecipeNotFoundException instead of returning null.
  /// </summary>
  public async Task<PoolRecipe> UpdateRecipe(Guid id, string newSku) {
    PoolRecipe? request = await recipeRepository.FindById(id);
    if (request == null) {
      throw new RecipeNotFoundException(id.ToString());
    }

    request.Sku = newSku;
    return await recipeRepository.Update(request);
  }

  /// <summary>
  /// Only recipes that are found and whose SKU actually differs are written, in one bulk update.
  /// Any failure is logged and swallowed, so callers never see an exception from here.
  /// </summary>
  public async Task UpdateForwardedRecipes(IList<RecipeChange> forwardedRecipes, CancellationToken ct) {
    try {
      Dictionary<Guid, PoolRecipe> recipes = (await recipeRepository.FindByIds(
        forwardedRecipes.Select(i => i.ExistingId).ToList())).ToDictionary(i => i.Id, j => j);
      List<PoolRecipe> recipesToUpdate = new();
      foreach (RecipeChange recipe in forwardedRecipes) {
        if (recipes.TryGetValue(recipe.ExistingId, out PoolRecipe? recipeFromDb) && recipe.Sku != recipeFromDb.Sku) {
          recipeFromDb.Sku = recipe.Sku;
          recipesToUpdate.Add(recipeFromDb);
        }
      }

      await recipeRepository.BulkUpdate(recipesToUpdate);
    }
    catch (Exception e) {
      logger.LogError(e, "Could not update recipes after forward");
    }
  }

  /// <summary>
  /// A recipe that throws while recalculating is logged and skipped. Only recipes reporting a
  /// change are written back, in one bulk update at the end.
  /// </summary>
  public async Task RecalculateRecipesForIlluminantObserver(IlluminantObserverEnum illuminantObserver) {
    IList<PoolRecipe> recipes = await recipeRepository.GetAll();
    List<PoolRecipe> hasChanged = new();
    foreach (PoolRecipe recipe in recipes) {
      try {
        bool changed = recipe.RecalculateForIlluminantObserver(illuminantObserver);
        if (changed) {
          hasChanged.Add(recipe);
        }
      }
      catch (Exception ex) {
        logger.LogError(ex, "Error recalculating color coordinates for recipe '{recipe}'.", recipe.Id);
      }
    }

    await recipeRepository.BulkUpdate(hasChanged);
  }

  /// <summary>
  /// Validates without persisting and collects one failure per rejected DTO instead of stopping.
  /// TryAdd keeps the first ingredient per SourceId, so duplicate source ids do not throw here as
  /// they do in CreateRecipes.
  /// </summary>
  public async Task<IReadOnlyList<RecipeValidationFailure>> ValidateRecipesForPush(IList<FromColibriRecipeDto> dtos) {
    HashSet<Guid> ingredientIds = new(dtos.SelectMany(dto => dto.Components.Select(c => c.IngredientSourceOid)));
    IList<Ingredient> ingredients = await ingredientRepository.GetEntitiesBySourceId(ingredientIds);
    Dictionary<Guid, Ingredient> ingredientsBySourceOid = new();
    foreach (Ingredient ingredient in ingredients) {
      ingredientsBySourceOid.TryAdd(ingredient.SourceId, ingredient);
    }

    List<RecipeValidationFailure> failures = new();
    foreach (FromColibriRecipeDto dto in dtos) {
      try {
        await ValidateRecipe(dto, ingredientsBySourceOid);
      }
      catch (Exception ex) {
        // GetBaseException walks to the innermost exception. Example: a RecipeCreationException
        // wrapping "Recipe has no components." gives the outer message followed by that text. When
        // the two messages are equal, it is given once.
        string root = ex.GetBaseException().Message;
        failures.Add(new RecipeValidationFailure(dto,
          root == ex.Message ? ex.Message : $"{ex.Message} {root}"));
      }
    }

    return failures;
  }

  /// <summary>
  /// Checks run in order: components present, every ingredient known, at least one product found
  /// for the ingredients, and, when several products are found, one product containing them all.
  /// Any failure, including repository errors, is rethrown as RecipeCreationException carrying the
  /// recipe's source name and SKU.
  /// </summary>
  private async Task ValidateRecipe(
    FromColibriRecipeDto recipeDto
  , IDictionary<Guid, Ingredient> ingredientBySourceOid
  ) {
    // Validate Ingredients

    // Does recipe have components
    try {
      if (!recipeDto.Components.Any()) {
        throw new ArgumentException("Recipe has no components.");
      }

      // Do all ingredients exist
      IReadOnlyList<Guid> missingIngredientIds = IngredientAvailability.FindMissingSourceIds(recipeDto, ingredientBySourceOid.Keys);
      if (missingIngredientIds.Count > 0) {
        // Only the first missing source id is reported, even when several are missing.
        throw new IngredientNotFoundException(missingIngredientIds[0], "");
      }

      // Product with all recipe components
      Dictionary<Guid, List<Guid>> productIdWithIngredientIds = await ingredientRepository.FindProductsForIngredientsBySourceId(
        recipeDto.Components.Select(c => c.IngredientSourceOid));

      // Only one or no product?
      if (productIdWithIngredientIds.Count == 0) {
        throw new ArgumentException("No products found for recipe ingredients.");
      }

      // With exactly one product found, this check is skipped and validation passes without
      // comparing that product's components.
      if (productIdWithIngredientIds.Count > 1)  {
        // More than on product => Try to find a Product that contains all components
        IList<Product> products = await productRepository.FindByIds(productIdWithIngredientIds.Select(pi => pi.Key));
        // The indexer cannot miss here because the missing-ingredient check above has already
        // passed.
        HashSet<Guid> requiredIngredientIds = recipeDto.Components.Select(c => ingredientBySourceOid[c.IngredientSourceOid].Id).ToHashSet();

        // Product.Components is compared against ingredient Ids, resolved from the recipe's
        // ingredient SourceIds.
        Product? productToUse = products.FirstOrDefault(product => requiredIngredientIds.All(id => product.Components.Contains(id)));
        if (productToUse == null) {
          throw new ArgumentException("Products do not contain all requested Ingredients. Products: " + string.Join(", ", products.Select(p => p.Name)) + ".");
        }
      }
    }
    catch (Exception exception) {
      throw new RecipeCreationException(recipeDto.SourceName, recipeDto.Sku, exception);
    }
  }


  /// <summary>
  /// ToDictionary throws if two colors share a SourceId. Colors whose SourceId is Guid.Empty are
  /// not queried, and an empty key list skips the repository call entirely.
  /// </summary>
  private async Task<IList<PoolRecipeWithDelta>> GetExactMatchesBySampleSourceId(IList<Color> colors) {
    Dictionary<Guid, Color> colorDict = colors.ToDictionary(c => c.SourceId, c => c);
    List<Guid> list = colorDict.Keys.Where(id => id != Guid.Empty).ToList();
    IList<PoolRecipe> rawMatches = list.Count == 0
      ? new List<PoolRecipe>()
      : await recipeRepository.FindBySampleSourceIds(list);

    return BuildExactMatches(colorDict, rawMatches);
  }

  /// <summary>
  /// In-memory variant over already loaded candidate recipes. Colors whose SourceId is Guid.Empty
  /// are dropped before the dictionary is built.
  /// </summary>
  private IList<PoolRecipeWithDelta> GetExactMatchesBySampleSourceId(
    IList<Color> colors
  , IList<PoolRecipe> candidateRecipes
  )
  {
    Dictionary<Guid, Color> colorDict = colors.Where(c => c.SourceId != Guid.Empty).ToDictionary(c => c.SourceId, c => c);
    List<PoolRecipe> rawMatches = candidateRecipes
      .Where(r => colorDict.ContainsKey(r.SampleSourceId))
      .ToList();

    return BuildExactMatches(colorDict, rawMatches);
  }

  /// <summary>
  /// Only samples matched by exactly one recipe become exact matches. Despite its name,
  /// duplicateColor holds those single-recipe groups. Example: two recipes with the same sample
  /// source id are logged and neither is returned. Matches carry zero for all three delta values.
  /// </summary>
  private IList<PoolRecipeWithDelta> BuildExactMatches(
    IDictionary<Guid, Color> colorDict
  , IList<PoolRecipe> rawMatches
  )
  {
    List<IGrouping<Guid, PoolRecipe>> grouped = rawMatches.GroupBy(r => r.SampleSourceId).ToList();
    List<IGrouping<Guid, PoolRecipe>> duplicateColor = grouped.Where(rg => rg.Count() == 1).ToList();

    foreach (IGrouping<Guid, PoolRecipe> dup in grouped.Except(duplicateColor)) {
      logger.LogWarning("Duplicate matches found for recipes with sample source id {SampleSourceId}. Cannot determine exact match", dup.Key);
    }

    return duplicateColor.SelectMany(r => r)
      .Select(r => r.ToPoolRecipeWithDelta(colorDict[r.SampleSourceId].Id, 0, 0, 0))
      .OfType<PoolRecipeWithDelta>()
      .ToList();
  }

  /// <summary>
  /// Keeps only exact matches whose every component is one of the given ingredient ids.
  /// </summary>
  private async Task<IList<PoolRecipeWithDelta>> GetExactMatchesWithIngredientIds(IList<Color> colors, IList<Guid> ingredientIds) {
    IList<PoolRecipeWithDelta> exactMatches = await GetExactMatchesBySampleSourceId(colors);
    return exactMatches.Where(r => r.Components.All(c => ingredientIds.Contains(c.IngredientId))).ToList();
  }

  /// <summary>
  /// Maps shades to recipes through the target color id. Several shades of one color share the
  /// recipe, and shades without a recipe are dropped. ToDictionary throws if two recipes target the
  /// same color.
  /// </summary>
  private static IList<ColorRecipe> GetColorRecipes(
    IList<PoolRecipeWithDelta> poolRecipeWithIngredients
  , IList<Shade> shades
  )
  {
    Dictionary<Guid, PoolRecipeWithDelta> poolRecipesWithIngredients = poolRecipeWithIngredients.ToDictionary(recipe => recipe.TargetColorId, recipe => recipe
      );
    return shades.Select(
      Shade => poolRecipesWithIngredients.TryGetValue(
          Shade.ColorId
        , out PoolRecipeWithDelta? poolRecipeForShade
          )
        ? new ColorRecipe(Shade.Id, poolRecipeForShade)
        : null).OfType<ColorRecipe>().ToList();
  }
  private async Task<IList<PoolRecipeWithIngredients>> GetRecipesBySkus(IList<string> skus) {
    IList<PoolRecipe> poolRecipes = await recipeRepository.FindBySkus(skus);
    return await GetRecipesWithIngredients(poolRecipes);
  }

  private async Task<IList<PoolRecipeWithIngredients>> GetRecipesByProductIds(IList<Guid> productIds) {
    IList<PoolRecipe> poolRecipes = await recipeRepository.FindByProductIds(productIds);
    return await GetRecipesWithIngredients(poolRecipes);
  }

  private async Task<IList<PoolRecipeWithIngredients>> GetRecipesByIds(IList<Guid> recipeIds) {
    IList<PoolRecipe> poolRecipes = await recipeRepository.FindByIds(recipeIds.ToList());
    return await GetRecipesWithIngredients(poolRecipes);
  }

  private IList<PoolRecipeWithDelta> ComposeRecipeWithDeltaWithIngredients(
    IList<PoolRecipeWithDelta> poolRecipes
  , Dictionary<Guid, Ingredient> ingredients
  )
  {
    foreach (PoolRecipeWithDelta recipe in poolRecipes) {
      recipe.Ingredients = recipe.Components.Select(component => ingredients[component.IngredientId]
            .ToIngredientWithAmount(component.Amount)).ToList();
    }

    return poolRecipes;
  }

  /// <summary>
  /// Shades whose color already has an assignment are skipped. The remaining colors are first
  /// matched exactly by sample source id against recipes that use the product's ingredients. When
  /// every color is matched, the delta E passes are skipped. Otherwise the unmatched colors go
  /// through FindBestMatchingRecipes. All winners are re-fetched and given ingredients before being
  /// mapped back to the unassigned shades.
  /// </summary>
  private async Task<IList<ColorRecipe>> GetClosestRecipes(
    Product product
  , IList<Shade> shades
  )
  {
    IList<Guid> ingredientIds = product.Components.ToList();

    // Check assignments
    IList<ColorAssignment> colorAssignments = await colorAssignmentRepository.GetColorAssignmentsByColorIds(
      shades.Select(s => s.ColorId).ToList());
    HashSet<Guid> colorsInAssignments = new(colorAssignments.Select(ca => ca.TargetColorId));
    List<Shade> unassignedShades = shades.Where(s => !colorsInAssignments.Contains(s.ColorId)).ToList();
    IList<Color> colors = await colorRepository.FindByIds(unassignedShades.Select(i => i.ColorId).ToList());


    // Fetch recipes once to use them with exact SampleId & incomplete SampleId
    IList<PoolRecipe> recipesUsingIngredients = await recipeRepository.GetRecipesUsingIngredients(ingredientIds);

    // Exact SampleId matches
    IList<PoolRecipeWithDelta> exactMatches = GetExactMatchesBySampleSourceId(colors, recipesUsingIngredients);

    // Incomplete SampleId matches
    List<Color> remainingColors = colors.Where(c => !exactMatches.Select(e => e.SampleSourceId).Contains(c.SourceId)).ToList();
    if (remainingColors.Count == 0) {
      IList<PoolRecipeWithDelta> winnersRehydrated = await RehydrateWinners(exactMatches);
      return GetColorRecipes(await GetRecipesWithIngredients(winnersRehydrated), unassignedShades);
    }

    IlluminantObserverEnum defaultIll = await posSettingsService.GetDefaultIlluminantObserver();
    // Built from the remaining colors, but names are looked up across all requested shades. A
    // duplicate name throws DuplicateShadeNameInShadesException.
    IDictionary<string, ColorCoordinate> colorCoordinateByShadeNameLut = GetColorCoordinateByShadeNameLut(remainingColors, shades, defaultIll);

    // Each recipe maps to a list of at most one coordinate: the one for the default
    // illuminant/observer, else its first coordinate, else an empty list when it has none.
    Dictionary<Guid, IList<RecipeColorCoordinate>> targetShadeCoordinatesByRecipes = recipesUsingIngredients
      .ToDictionary(
        r => r.Id,
        r => (IList<RecipeColorCoordinate>)new List<RecipeColorCoordinate?> { r.Coordinates.FirstOrDefault(c => c.IlluminantObserver == defaultIll) ?? r.Coordinates.FirstOrDefault() }
          .OfType<RecipeColorCoordinate>()
          .ToList());

    IList<PoolRecipeWithDelta> bestMatchingRecipes = await FindBestMatchingRecipes(
        recipesUsingIngredients
      , colorCoordinateByShadeNameLut
      , colorCoordinateByShadeNameLut.Values.ToList()
      , targetShadeCoordinatesByRecipes
      );

    IList<PoolRecipeWithDelta> allWinners = await RehydrateWinners(bestMatchingRecipes.Concat(exactMatches).ToList());
    return GetColorRecipes(await GetRecipesWithIngredients(allWinners), unassignedShades);
  }

  /// <summary>
  /// Replaces thin match objects with freshly loaded full recipes, keeping each match's target
  /// color and three delta values. Matches whose recipe no longer exists are logged and dropped, so
  /// the result can be shorter than the input.
  /// </summary>
  private async Task<IList<PoolRecipeWithDelta>> RehydrateWinners(IList<PoolRecipeWithDelta> thinMatches) {
    if (thinMatches.Count == 0) {
      return thinMatches;
    }

    HashSet<Guid> winnerIds = thinMatches.Select(m => m.Id).Distinct().ToHashSet();

    IList<PoolRecipe> fullRecipes = await recipeRepository.FindByIds(winnerIds.ToList());
    Dictionary<Guid, PoolRecipe> recipeById = fullRecipes.ToDictionary(r => r.Id);

    List<PoolRecipeWithDelta> rehydrated = new(thinMatches.Count);
    foreach (PoolRecipeWithDelta match in thinMatches) {
      if (!recipeById.TryGetValue(match.Id, out PoolRecipe? fullRecipe)) {
        logger.LogWarning(
          "RehydrateWinners: recipe {RecipeId} matched a shade but no longer exists",
          match.Id);
        continue;
      }

      rehydrated.Add(new PoolRecipeWithDelta(fullRecipe, match.TargetColorId, match.DeltaE, match.DeltaE2000, match.DeltaECmc));
    }

    return rehydrated;
  }

  /// <summary>
  /// Keys are shade names, and the first shade with the color's id supplies the name. Each
  /// coordinate is taken for the requested illuminant/observer and bound to its color. A second
  /// color resolving to an already used name is logged and throws.
  /// </summary>
  private IDictionary<string, ColorCoordinate> GetColorCoordinateByShadeNameLut(
    IList<Color> colors
  , IList<Shade> shades
  , IlluminantObserverEnum targetIllObs
  )
  {
    Dictionary<string, ColorCoordinate> colorNamesDict = new();
    foreach (Color color in colors) {
      string name = shades.First(shade => shade.ColorId == color.Id).Name;
      ColorCoordinate coordinate = color
        .GetColorCoordinateForIlluminantObserver(targetIllObs)
        .BindToColor(color);

      if (!colorNamesDict.TryAdd(name, coordinate)) {
        string message =
          $"Duplicate shade name detected for ColorId {color.Id} (ShadeName: {name}) when building LUT. " +
          $"Open target Collection in ColorHub to resolve the issue.";

        logger.LogError(message);

        throw new DuplicateShadeNameInShadesException(color.Id, name, message);
      }
    }

    return colorNamesDict;
  }

  /// <summary>
  /// Three passes with their own thresholds from settings: by color name, then by the recipes'
  /// target shade coordinates, then by color coordinates. Each later pass only receives the
  /// previous pass's rejected recipes. Grouping by TargetColorId keeps the first winner, so an
  /// earlier pass wins a color. Example: a color won in the name pass and again in the coordinate
  /// pass keeps the name pass recipe.
  /// </summary>
  private async Task<IList<PoolRecipeWithDelta>> FindBestMatchingRecipes(IList<PoolRecipe> validRecipes, IDictionary<string, ColorCoordinate> colorNamesDict, IList<ColorCoordinate> colorCoordinates, IDictionary<Guid, IList<RecipeColorCoordinate>> targetCoordinatesByRecipes) {
    RecipeAssignation recipesByColor = await deltaECalculationServiceService.GetClosesRecipesForColorsByName(validRecipes, colorNamesDict,
    await posSettingsService.GetMaximumDeltaForNames());

    RecipeAssignation recipesByTargetCoordinates
      = await deltaECalculationServiceService.GetClosesRecipesByTargetShade(recipesByColor.RejectedRecipes, colorCoordinates, targetCoordinatesByRecipes,
        await posSettingsService.GetMaximumDeltaTargetShade());

    RecipeAssignation recipesByColorCoordinates
      = await deltaECalculationServiceService.GetClosesRecipesForColors(recipesByTargetCoordinates.RejectedRecipes, colorCoordinates,
      await posSettingsService.GetMaximumDelta());

    return recipesByColor.AssignedRecipes
      .Concat(recipesByTargetCoordinates.AssignedRecipes)
      .Concat(recipesByColorCoordinates.AssignedRecipes)
      .ToList()
      .GroupBy(i => i.TargetColorId)
      .Select(x => x.First())
      .ToList();
  }

  /// <summary>
  /// Distinct ids keep the query to one row per ingredient even when recipes share ingredients.
  /// </summary>
  private async Task<IList<Ingredient>> GetIngredientsAsync(IEnumerable<PoolRecipe> recipes) {
    List<Guid> ingredientIds = recipes.SelectMany(recipe => recipe.Components)
      .Select(component => component.IngredientId).Distinct().ToList();
    return await ingredientRepository.FindByIds(ingredientIds);
  }

  /// <summary>
  /// A recipe is unique when no stored recipe has its SourceId with the same SourceSequence.
  /// Example: stored sequences 1 and 2 for a source mean an incoming sequence 3 is saved, while an
  /// incoming sequence 2 is left out. Unique recipes whose Id is already stored are not saved
  /// again, but they are still returned.
  /// </summary>
  private async Task<List<PoolRecipe>> PersistRequiredRecipes(IList<PoolRecipe> recipesToPersist) {
    IList<PoolRecipe> existingRecipesBySourceId = await recipeRepository.BySourceIds(recipesToPersist.Select(recipe => recipe.SourceId)
      .ToList());
    IList<PoolRecipe> recipesFromDb = await recipeRepository.FindByIds(recipesToPersist.Select(recipe => recipe.Id));
    Dictionary<Guid, List<PoolRecipe>> recipesBySourceId = existingRecipesBySourceId
      .GroupBy(recipe => recipe.SourceId)
      .ToDictionary(recipe => recipe.Key, recipe => recipe.ToList());
    Dictionary<Guid, List<PoolRecipe>> recipesById = recipesFromDb
      .GroupBy(recipe => recipe.Id)
      .ToDictionary(recipe => recipe.Key, recipe => recipe.ToList());
    List<PoolRecipe> uniqueRecipes = recipesToPersist.Where(recipe => IsUniqueRecipeSequence(recipesBySourceId, recipe)).ToList();
    List<PoolRecipe> recipesToAddForTracking = uniqueRecipes.Where(i => !recipesById.ContainsKey(i.Id)).ToList();
    await recipeRepository.BulkSave(recipesToAddForTracking);
    return uniqueRecipes;
  }

  /// <summary>
  /// True when the source id is unknown, or when every stored recipe of that source has a different
  /// sequence.
  /// </summary>
  private static bool IsUniqueRecipeSequence(
    Dictionary<Guid, List<PoolRecipe>> recipesFromDb
  , PoolRecipe recipeToPersist
  )
  {
    return !recipesFromDb.TryGetValue(recipeToPersist.SourceId, out List<PoolRecipe>? recipePerSourceId)
           || recipePerSourceId.All(i => i.SourceSequence != recipeToPersist.SourceSequence);
  }

  /// <summary>
  /// Splits by whether a color assignment is present. totalCount is passed through as given and is
  /// not recomputed from the list.
  /// </summary>
  private PoolRecipeManagerResponse PartitionRecipesByColorAssignment(
    IList<PoolRecipeWithColorAssignment> recipesWithColorAssignments
  , int totalCount
  )
  {
    List<PoolRecipeWithIngredients> poolRecipes = recipesWithColorAssignments.Where(recipe => recipe.ColorAssignment != null).Select(recipe => recipe.PoolRecipe).ToList();
    List<PoolRecipeWithIngredients> poolRecipesWithoutAssignment = recipesWithColorAssignments.Where(recipe => recipe.ColorAssignment == null).Select(recipe => recipe.PoolRecipe).ToList();
    return new PoolRecipeManagerResponse(poolRecipes, poolRecipesWithoutAssignment, totalCount);
  }

  /// <summary>
  /// For each assignment, finds shades of its target color and keeps only those that belong to a
  /// collection. It groups them into one entry per collection, and each entry carries that
  /// assignment's metamerism and delta E values. A collection id with no stored collection makes
  /// the indexer throw. The same collection can appear again for another assignment.
  /// </summary>
  private async Task<IList<RecipeCollectionShade>> GetRecipeShadesAndCollections(IEnumerable<ColorAssignment> assignments)
  {
    List<RecipeCollectionShade> recipeAndCollections = new();
    foreach (ColorAssignment colorAssignment in assignments) {
      IList<Shade> shadeList = await shadeRepository.GetAllShadesByColorId(colorAssignment.TargetColorId);
      IList<ShadeRgbDto> shadesRgbDto = await shadeService.GetAllShadesFromList(shadeList);

      IEnumerable<ShadeRgbDto> collectionShadesRgbDtos = shadesRgbDto.Where(s => s.CollectionId.HasValue);

      List<Guid> collectionIds = collectionShadesRgbDtos.Select(s => s.CollectionId.Value).Distinct().ToList();

      Dictionary<Guid, Collection> collectionById = (await collectionRepository.FindByIds(collectionIds)).ToDictionary(c => c.Id, c => c);

      Dictionary<Guid, RecipeCollectionShade> recipeAndCollectionByCollectionId = new();
      foreach (ShadeRgbDto shadeRgbDto in collectionShadesRgbDtos) {
        Guid collId = shadeRgbDto.CollectionId.Value;
        if (!recipeAndCollectionByCollectionId.TryGetValue(
              collId, out RecipeCollectionShade? entry)) {
          Collection coll = collectionById[collId];
          entry = new RecipeCollectionShade(
            coll.Name
            , coll.Id
            , new List<ShadeRgbDto>()
            , colorAssignment.Metamerism
            , colorAssignment.Metamerism2
            , colorAssignment.DeltaE2000
            , colorAssignment.DeltaE76
            , colorAssignment.DeltaECMC);
          recipeAndCollectionByCollectionId[coll.Id] = entry;
        }

        entry.ShadesList.Add(shadeRgbDto);
      }

      recipeAndCollections.AddRange(recipeAndCollectionByCollectionId.Values);
    }

    return recipeAndCollections;
  }
  /// <summary>
  /// Same repository call as GetRecipeBySku. Returns null when no recipe has the SKU.
  /// </summary>
  public async Task<PoolRecipe?> FindBySku(string sku) {
    return await recipeRepository.FindBySku(sku);
  }

  public async Task<PoolRecipe?> GetRecipeBySku(string sku) {
    return await recipeRepository.FindBySku(sku);
  }
}
