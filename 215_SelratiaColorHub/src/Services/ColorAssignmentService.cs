/*
 * Manages color-to-recipe assignments per product: it creates them with computed color differences
 * and metamerism indexes, updates, removes and queries them, and recalculates them all. Create and
 * Update persist first and then hand the assignment's color, recipe, product and ingredients to
 * the dispatch service through DispatchAssignments. The shade queries batch-load the assignments,
 * their target color coordinates, the assigned recipes plus the latest versions of their sources,
 * and the ingredients, then run ProcessShadeAssignments once per shade. Creation and queries use
 * the default illuminant/observer from settings, while RecalculateAssignmentsForIlluminantObserver
 * takes the illuminants as arguments.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Tuples;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.Settings;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using IlluminantObserverEnum = Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum;

namespace Selratia.ColorHub.Services
{
    /// <summary>
    /// The only instance state is the injected dependencies, all readonly; every method reloads
    /// what it needs from the repositories on each call, so nothing is kept between calls.
    /// </summary>
    public class ColorAssignmentService : IColorAssignmentService
    {
        /// <summary>
        /// Its CheckUpdateDelta flag is read once per shade query and decides whether a newer
        /// recipe version must also be at least as close to the target color before it is flagged
        /// for update.
        /// </summary>
        private readonly ICheckUpdateDeltaOption checkUpdateDeltaOption;
        private readonly IColorAssignmentRepository colorAssignmentRepository;
        private readonly IColorRepository colorRepository;
        /// <summary>
        /// Computes the plain distance between two coordinates that this class stores as DeltaE76;
        /// callers consistently pass the recipe coordinate first and the color coordinate second.
        /// </summary>
        private readonly DeltaECalculationService deltaECalculationServiceService;
        private readonly IDispatchAssignmentService dispatchAssignmentService;
        private readonly IIngredientRepository ingredientRepository;
        private readonly ILogger<ColorAssignmentService> logger;
        private readonly IPoolRecipeRepository poolRecipeRepository;
        private readonly IColorService colorService;
        private readonly IProductRepository productRepository;
        private readonly IRecipeService recipeService;
        private readonly IPosSettingsService settingsService;
        private readonly IShadeService shadeService;

        public ColorAssignmentService(IColorAssignmentRepository colorAssignmentRepository,
                                      IProductRepository productRepository,
                                      IColorRepository colorRepository,
                                      IPoolRecipeRepository poolRecipeRepository,
                                      ILogger<ColorAssignmentService> logger,
                                      IIngredientRepository ingredientRepository,
                                      IColorService colorService,
                                      IRecipeService recipeService,
                                      IShadeService shadeService,
                                      ICheckUpdateDeltaOption checkUpdateDeltaOption,
                                      DeltaECalculationService deltaECalculationServiceService,
                                      IPosSettingsService settingsService,
                                      IDispatchAssignmentService dispatchAssignmentService)
        {
            this.shadeService = shadeService;
            this.colorAssignmentRepository = colorAssignmentRepository;
            this.productRepository = productRepository;
            this.colorRepository = colorRepository;
            this.poolRecipeRepository = poolRecipeRepository;
            this.logger = logger;
            this.ingredientRepository = ingredientRepository;
            this.colorService = colorService;
            this.recipeService = recipeService;
            this.checkUpdateDeltaOption = checkUpdateDeltaOption;
            this.deltaECalculationServiceService = deltaECalculationServiceService;
            this.settingsService = settingsService;
            this.dispatchAssignmentService = dispatchAssignmentService;
        }

        /// <summary>
        /// Keys the result by TargetColorId, so ToDictionary throws ArgumentException if the
        /// repository returns two assignments with the same target color for this product.
        /// </summary>
        public async Task<IDictionary<Guid, ColorAssignment>> GetRecipeAssignments(Guid productId, IList<Guid> colorIds)
        {
            var colorAssignments = await colorAssignmentRepository.GetColorAssignments(productId, colorIds);
            return colorAssignments.ToDictionary(colorAssignment => colorAssignment.TargetColorId, colorAssignment => colorAssignment);
        }

        /// <summary>
        /// Copies the recipe id and the three delta values from the DTO without recomputing them;
        /// the metamerism fields are left unchanged. Returns null if the assignment does not exist,
        /// if its color or new recipe cannot be loaded, or if dispatch finds no product.
        /// </summary>
        public async Task<ColorAssignment?> Update(Guid assignmentId, ColorAssignmentUpdateRecipeDto recipeUpdateDto)
        {
            var assignment = await colorAssignmentRepository.FindById(assignmentId);

            if (assignment == null)
            {
                return null;
            }

            assignment.RecipeId = recipeUpdateDto.RecipeId;
            assignment.DeltaE76 = recipeUpdateDto.DeltaE76;
            assignment.DeltaE2000 = recipeUpdateDto.DeltaE2000;
            if (recipeUpdateDto.DeltaEcmc != null)
            {
                assignment.DeltaECMC = recipeUpdateDto.DeltaEcmc.Value;
            }
            else
            {
                // -1 is stored in place of a missing CMC value; real color differences are never
                // negative, so it cannot be mistaken for one.
                assignment.DeltaECMC = -1;
            }

            // The change is persisted before the color and recipe are loaded, so a null return
            // from the checks below leaves the stored update in place without it having been
            // dispatched.
            var assignmentUpdated = await colorAssignmentRepository.Update(assignment);

            // Both are loaded through ids on the updated assignment because dispatch needs the
            // full color and recipe entities, not only their ids.
            var color = await colorRepository.FindById(assignment.TargetColorId);
            var recipe = await poolRecipeRepository.FindById(assignment.RecipeId);

            if (color == null || recipe == null)
            {
                return null;
            }

            List<(ColorAssignment colorAssignment, Color color, PoolRecipe poolRecipe)> assignmentList =
            [
                (assignmentUpdated, color, recipe),
            ];

            // DispatchAssignments returns null only when the product is missing; otherwise the
            // updated entity is returned.
            var dispatched = await DispatchAssignments(assignmentList);
            return dispatched == null
                ? null
                : assignmentUpdated;
        }

        /// <summary>
        /// Finds the recipe currently assigned, takes its SourceId and asks the recipe service for
        /// the latest version of that source, measured against every coordinate of the target color
        /// and given the product's components. Each missing link (assignment, recipe, color,
        /// product) yields an empty list instead of an exception.
        /// </summary>
        public async Task<IList<PoolRecipeWithDelta>> GetUpdate(Guid assignmentId)
        {
            var assignment = await colorAssignmentRepository.FindById(assignmentId);
            if (assignment == null)
            {
                return new List<PoolRecipeWithDelta>();
            }

            var recipes = await recipeService.GetRecipesById(new List<Guid> { assignment.RecipeId });
            var linkedRecipe = recipes.FirstOrDefault();
            if (linkedRecipe == null)
            {
                return new List<PoolRecipeWithDelta>();
            }

            // SourceId is shared by all versions of one recipe, so the latest-version lookup goes
            // by it rather than by the assigned version's own id.
            var recipeId = linkedRecipe.SourceId;

            var colors = await colorService.FindColorsByIds(new List<Guid> { assignment.TargetColorId });
            var targetColor = colors.FirstOrDefault();
            if (targetColor == null)
            {
                return new List<PoolRecipeWithDelta>();
            }

            var product = await productRepository.FindById(assignment.ProductId);
            if (product == null)
            {
                return new List<PoolRecipeWithDelta>();
            }

            IReadOnlyList<Guid> productComponents = product.Components;

            var poolRecipesWithDelta = await recipeService.GetLatestVersion(recipeId, targetColor.Coordinates, productComponents.ToList());

            return poolRecipesWithDelta;
        }

        public async Task<IList<ColorAssignment>> Create(ColorAssignmentCreation colorAssignmentCreation)
        {
            // The incoming id may be either a hub product id or a template id: an existing product
            // is used as is, otherwise the product created from that template, and an id matching
            // neither throws.
            var templateProductId = colorAssignmentCreation.ProductId;
            var productExists = await productRepository.Exists(templateProductId);
            Guid hubProductId;
            if (productExists)
            {
                hubProductId = templateProductId;
            }
            else
            {
                var productFromTemplate = await productRepository.FindProductByTemplateId(templateProductId);
                if (productFromTemplate == null)
                {
                    throw new ProductWithSourceIdNotFoundExceptin(templateProductId.ToString());
                }

                hubProductId = productFromTemplate.Id;
            }

            // The three illuminant/observer settings are read once and shared by every item: the
            // default one drives all deltas, and all three together feed the metamerism
            // calculation.
            var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();
            var index1IllObs = await settingsService.GetIndex1IlluminantObserver();
            var index2IllObs = await settingsService.GetIndex2IlluminantObserver();

            var colorAssignmentList = new List<(ColorAssignment colorAssignment, Color color, PoolRecipe poolRecipe)>();

            var targetColorIds = colorAssignmentCreation.Items.Select(i => i.TargetColorId).ToList();
            // Colors and recipes are each fetched in one query and indexed by id, so the loop
            // below needs no per-item database lookups.
            var colors = await colorRepository.FindByIds(targetColorIds);
            Dictionary<Guid, Color> colorsDict = colors.ToDictionary(color => color.Id, color => color);

            var recipeIds = colorAssignmentCreation.Items.Select(i => i.RecipeId).ToList();
            var poolRecipes = await poolRecipeRepository.FindByIds(recipeIds);
            var poolRecipesDict = poolRecipes.ToDictionary(recipe => recipe.Id, recipe => recipe);

            var deltaEDefaults = await settingsService.GetColorimetricDefaultDeltaE2000();

            foreach (var colorAssignmentCreationItem in colorAssignmentCreation.Items)
            {
                // An item whose color or recipe the repository did not return makes the indexer
                // throw KeyNotFoundException; saving happens only after the loop, so nothing from
                // this call is stored in that case.
                var color = colorsDict[colorAssignmentCreationItem.TargetColorId];
                var poolRecipe = poolRecipesDict[colorAssignmentCreationItem.RecipeId];

                // ΔE2000 uses the Kl, Kc and Kh weighting factors from settings and recomputes
                // full CIE coordinates from Lab, whereas ΔE76 and ΔECMC below use the stored
                // coordinates directly.
                var deltaE2000 = CalculateDeltaE2000(color, poolRecipe, deltaEDefaults, defaultIllObs);

                var recipeColorCoordinates = poolRecipe.GetColorCoordinateForIlluminantObserver(defaultIllObs);
                var colorCoordinates = color.GetColorCoordinateForIlluminantObserver(defaultIllObs);
                var deltaE76 = deltaECalculationServiceService.CalculateDeltaE(recipeColorCoordinates, colorCoordinates);

                // Delta ECMC
                var recipeCieCoordinatesDto = new CieCoordinatesDto(
                    0d, 0d, 0d, 0d, 0d,
                    recipeColorCoordinates.Ciel,
                    recipeColorCoordinates.Ciea,
                    recipeColorCoordinates.Cieb,
                    recipeColorCoordinates.C,
                    recipeColorCoordinates.H,
                    IlluminantObserverHubComputeMapper.ToComputeEnum(recipeColorCoordinates.IlluminantObserver));
                // The five leading values stay at zero; only Lab, chroma, hue and the coordinate's
                // own illuminant/observer, mapped to the compute enum, are filled from the stored
                // coordinate, for both the recipe and the color.
                var colorCieCoordinatesDto = new CieCoordinatesDto(
                    0d, 0d, 0d, 0d, 0d,
                    colorCoordinates.Ciel,
                    colorCoordinates.Ciea,
                    colorCoordinates.Cieb,
                    colorCoordinates.C,
                    colorCoordinates.H,
                    IlluminantObserverHubComputeMapper.ToComputeEnum(colorCoordinates.IlluminantObserver));
                var calculator = new DeltaECmcCalculator();
                // The target color is passed first as the reference and the recipe second; ΔECMC
                // is not symmetric, so swapping them changes the result. Both weighting factors
                // are 1.0.
                var deltaECmcResult = calculator.Calculate(colorCieCoordinatesDto, recipeCieCoordinatesDto, 1.0, 1.0);

                // The result is read by position: its first entry becomes Metamerism and its
                // second Metamerism2 on the new assignment.
                var metamerisms = color.CalculateIndexOfMetamerism(poolRecipe, defaultIllObs, index1IllObs, index2IllObs);
                var colorAssignment = new ColorAssignment(
                    colorAssignmentCreationItem.RecipeId,
                    hubProductId,
                    colorAssignmentCreationItem.TargetColorId,
                    metamerisms[0],
                    metamerisms[1],
                    deltaE2000,
                    deltaE76)
                { DeltaECMC = deltaECmcResult.DeltaE };

                // Re-checks in the database that product, recipe and color exist; the first
                // invalid item throws and aborts the whole batch before anything is saved.
                if (!(await IsValid(colorAssignment)))
                {
                    logger.LogDebug("There is an invalid color assignment {@ColorAssignment}", colorAssignment);
                    throw new InvalidColorAssignment("There is an invalid color assignment");
                }

                colorAssignmentList.Add((colorAssignment, color, poolRecipe));
            }

            // All assignments are saved in one call and then dispatched; the dispatch result is
            // ignored here, so the saved assignments are returned even when no product was found
            // for dispatch.
            await colorAssignmentRepository.BulkSave(colorAssignmentList.Select(i => i.colorAssignment).ToList());
            logger.LogDebug("Created '{num}' assignments.", colorAssignmentList.Count);
            await DispatchAssignments(colorAssignmentList);
            return colorAssignmentList.Select(i => i.colorAssignment).ToList();
        }

        /// <summary>
        /// Returns null at the first missing color, assignment or recipe. The distance stored as
        /// DeltaE76 is recomputed from current coordinates under the default illuminant/observer,
        /// while ΔE2000 and ΔECMC are taken as stored on the assignment.
        /// </summary>
        public async Task<PoolRecipeWithDelta?> GetPoolRecipe(Guid productId, Guid colorId)
        {
            var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();
            var color = await colorRepository.FindById(colorId);
            if (color == null)
            {
                return null;
            }

            var cieLabCoordinate = color.GetCieLabCoordinateForIlluminantObserver(defaultIllObs);

            var colorAssignment = await colorAssignmentRepository.GetColorAssignment(productId, colorId);
            if (colorAssignment == null)
            {
                return null;
            }

            var recipe = await poolRecipeRepository.FindById(colorAssignment.RecipeId);
            if (recipe == null)
            {
                return null;
            }

            var deltaE = deltaECalculationServiceService.CalculateDeltaE(recipe.GetColorCoordinateForIlluminantObserver(defaultIllObs), cieLabCoordinate);
            var poolRecipeWithDelta = recipe.ToPoolRecipeWithDelta(colorId, deltaE, colorAssignment.DeltaE2000, colorAssignment.DeltaECMC);

            if (poolRecipeWithDelta == null)
            {
                return null;
            }

            var poolRecipesWithDelta = new List<PoolRecipeWithDelta> { poolRecipeWithDelta };

            // The recipe service fills in ingredients for a one-element list; an empty result
            // turns into null through FirstOrDefault.
            return (await recipeService.GetRecipesWithIngredients(poolRecipesWithDelta)).FirstOrDefault();
        }

        /// <summary>
        /// Looks the color up across all products: the first assignment returned for it decides the
        /// recipe. A missing color, recipe, second assignment or product throws, while a color with
        /// no assignment at all returns null.
        /// </summary>
        public async Task<PoolRecipeWithDeltaAndProductInfo?> GetRecipeAndProductInfo(Guid colorId)
        {
            var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();
            var color = await colorRepository.FindById(colorId);

            if (color == null)
            {
                logger.LogError("No color found with color id {ColorId}", colorId);
                throw new ColorsNotFoundException(new[] { colorId });
            }

            var assignments = await colorAssignmentRepository.GetColorAssignmentsByColorIds(new List<Guid> { colorId });
            var colorAssignment = assignments.FirstOrDefault();

            if (colorAssignment == null)
            {
                logger.LogError("No color assignment found with with color id {ColorId}", colorId);
                return null;
            }

            var recipeId = colorAssignment.RecipeId;
            var recipe = await poolRecipeRepository.FindById(recipeId);
            if (recipe == null)
            {
                logger.LogError("No recipe found with recipe id {RecipeId}", recipeId);
                throw new Exception($"No recipe found with recipe id {recipeId}");
            }

            // The assignment is fetched again by color and recipe; this second result, not the
            // first, supplies the product id and the stored ΔE2000 and ΔECMC.
            var assignment = await colorAssignmentRepository.GetColorAssignmentByColorIdAndRecipeId(color.Id, recipe.Id);
            if (assignment == null)
            {
                logger.LogError("No assignment found for color with id {ColorId} and recipe with id {RecipeId}", colorId, recipe.Id);
                throw new Exception($"No assignment found for color with id {colorId} and recipe with id {recipe.Id}");
            }

            var cieLabCoordinate = color.GetCieLabCoordinateForIlluminantObserver(defaultIllObs);

            var product = await productRepository.FindById(assignment.ProductId);
            if (product == null)
            {
                logger.LogError("Product not found for product with id {ProductId}", assignment.ProductId);
                throw new Exception($"Product not found for product with id {assignment.ProductId}");
            }

            var deltaE = deltaECalculationServiceService.CalculateDeltaE(recipe.GetColorCoordinateForIlluminantObserver(defaultIllObs), cieLabCoordinate);
            var poolRecipeWithDelta = recipe.ToPoolRecipeWithDelta(colorId, deltaE, assignment.DeltaE2000, assignment.DeltaECMC);

            var poolRecipesWithDelta = new List<PoolRecipeWithDelta> { poolRecipeWithDelta };
            var recipeWithDeltaAndIngredients = (await recipeService.GetRecipesWithIngredients(poolRecipesWithDelta)).FirstOrDefault();

            // Yields null when the recipe service returns no entry; otherwise attaches the
            // product's name, template name, id and the default illuminant/observer.
            return recipeWithDeltaAndIngredients?.ToPoolRecipeWithDeltaAndProductInfo(product.Name, product.TemplateName, product.Id, defaultIllObs);
        }

        /// <summary>
        /// Each result goes through the private Create overload, so the returned DTOs hold only the
        /// recipe, product and target color ids.
        /// </summary>
        public async Task<IList<ColorAssignmentDto>> Search(ColorAssignmentSearchFilter colorAssignmentSearchFilter)
        {
            var colorAssignments = await colorAssignmentRepository.SearchByFilter(colorAssignmentSearchFilter);
            return colorAssignments.Select(i => Create(i)).ToList();
        }

        /// <summary>
        /// Loads the assignments of the given recipes for every product and keeps only those of
        /// productId in memory.
        /// </summary>
        public async Task<IList<ColorAssignment>> GetAssignments(Guid productId, ISet<Guid> recipeIds)
        {
            var assignmentsPerProducts = await colorAssignmentRepository.GetAllAssignmentsPerRecipes(recipeIds);
            var assignments = assignmentsPerProducts.Where(i => i.ProductId == productId).ToList();
            return assignments;
        }

        /// <summary>
        /// Runs the per-product query for every product in turn, awaiting each before the next, and
        /// concatenates the results; each pass rereads the default illuminant/observer and the
        /// shade.
        /// </summary>
        public async Task<IList<ColorShadeAssignmentDto>> GetAssignedRecipesByShadeId(Guid shadeId)
        {
            var productIds = (await productRepository.GetAllProducts()).Select(p => p.Id);

            var assigned = new List<ColorShadeAssignmentDto>();
            foreach (var productId in productIds)
            {
                var productAssignedRecipes = await GetColorAssignmentsByShadeId(shadeId, productId);
                assigned.AddRange(productAssignedRecipes);
            }

            return assigned;

            async Task<IList<ColorShadeAssignmentDto>> GetColorAssignmentsByShadeId(Guid shadeId, Guid productId)
            {
                var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();
                var shades = await shadeService.GetShadesByIds(new List<Guid> { shadeId });
                var targetColorIds = shades.Select(shade => shade.ColorId).ToList();

                // Only this product's assignments for the shade's color are loaded; an empty
                // result still flows through and produces no DTO, since ProcessShadeAssignments
                // returns null when no assignment matches.
                var assignments = await colorAssignmentRepository.GetColorAssignments(productId, targetColorIds);

                var colorCoordinates = await GetColorCoordinates(assignments);
                // Ingredients are loaded after the recipes because they are gathered from every
                // recipe in the dictionary, latest versions included.
                var (recipes, latestBySource) = await GetRecipes(assignments);
                var ingredients = await GetIngredients(recipes);

                var shouldCheckUpdateDelta = checkUpdateDeltaOption.CheckUpdateDelta;

                // Shades without a usable assignment come back as null and are dropped; the ! only
                // tells the compiler the remaining entries are non-null.
                return shades
                    .Select(shade => ProcessShadeAssignments(shade, assignments, recipes, latestBySource, ingredients, colorCoordinates, defaultIllObs, shouldCheckUpdateDelta))
                    .Where(dto => dto is not null)
                    .ToList()!;
            }
        }

        /// <summary>
        /// Maps each distinct target color id to all of its stored coordinates, which
        /// ProcessShadeAssignments compares against a newer recipe version.
        /// </summary>
        async Task<Dictionary<Guid, List<ColorCoordinate>>> GetColorCoordinates(IEnumerable<ColorAssignment> assignments)
        {
            var colors = await colorRepository.FindByIds(assignments.Select(a => a.TargetColorId).Distinct().ToList());
            return colors.ToDictionary(color => color.Id, color => color.Coordinates.ToList());
        }

        /// <summary>
        /// Loading the latest versions next to the assigned ones lets ProcessShadeAssignments
        /// compare both from memory, and lets GetIngredients fetch the ingredients of both in one
        /// query.
        /// </summary>
        async Task<(Dictionary<Guid, PoolRecipe> ById, Dictionary<Guid, PoolRecipe> LatestBySource)> GetRecipes(IEnumerable<ColorAssignment> assignments)
        {
            var recipesList = await poolRecipeRepository.FindByIds(assignments.Select(a => a.RecipeId).Distinct().ToList());
            var latestRecipes = await poolRecipeRepository.GetLatestVersionsFromRecipe(recipesList.Select(r => r.SourceId).ToList());

            // Both the assigned recipes and the latest versions of their sources are keyed by
            // their own ids.
            var byId = recipesList.Concat(latestRecipes).DistinctBy(r => r.Id).ToDictionary(r => r.Id, r => r);
            // The highest version per source among them; on equal sequences the first in byId wins.
            var latestBySource = byId.Values.GroupBy(r => r.SourceId).ToDictionary(g => g.Key, g => g.MaxBy(r => r.SourceSequence)!);
            return (byId, latestBySource);
        }

        /// <summary>
        /// Collects ingredient ids from every recipe in the dictionary, deduplicated, so the
        /// components of any recipe there can be resolved later.
        /// </summary>
        async Task<Dictionary<Guid, Ingredient>> GetIngredients(Dictionary<Guid, PoolRecipe> recipes)
        {
            var ingredients = await ingredientRepository.FindByIds(recipes.Values.SelectMany(r => r.Components).Select(c => c.IngredientId).Distinct().ToList());
            return ingredients.ToDictionary(i => i.Id, i => i);
        }

        /// <summary>
        /// Builds the DTO for one shade from preloaded dictionaries only, without database access:
        /// it finds the shade's assignment, attaches ingredients and stored deltas to the assigned
        /// recipe, and marks whether a newer version of the same source should replace it. Returns
        /// null when the shade has no assignment with a loaded recipe or its color has no
        /// coordinates.
        /// </summary>
        ColorShadeAssignmentDto? ProcessShadeAssignments(ShadeRgbDto shade, IEnumerable<ColorAssignment> assignments, Dictionary<Guid, PoolRecipe> recipes, Dictionary<Guid, PoolRecipe> latestBySource, Dictionary<Guid, Ingredient> ingredients, Dictionary<Guid, List<ColorCoordinate>> colorCoordinates, IlluminantObserverEnum defaultIllObs, bool checkUpdateDelta)
        {
            // The first assignment for the shade's color whose recipe was loaded is used; any
            // further assignment for the same color is ignored.
            var relevantRecipe = assignments.FirstOrDefault(a => a.TargetColorId == shade.ColorId && recipes.ContainsKey(a.RecipeId));

            if (relevantRecipe is null) return null;

            var recipe = recipes[relevantRecipe.RecipeId];
            // Every component's ingredient must be in the dictionary; a missing one throws
            // KeyNotFoundException.
            var ingredientsList = recipe.Components.Select(c => ingredients[c.IngredientId]).ToList();

            var poolRecipe = recipe.ToPoolRecipeWithIngredients(ingredientsList).AddDelta(relevantRecipe.DeltaE76, relevantRecipe.DeltaE2000, relevantRecipe.DeltaECMC);
            // newRecipe is the highest version in the recipes dictionary sharing the assigned
            // recipe's source; poolRecipe is the assigned version itself.
            var newRecipe = latestBySource[recipe.SourceId];
            // The source lookup just before cannot miss when the dictionaries come from
            // GetRecipes, since latestBySource is grouped from the same recipes that hold the
            // assigned one.
            var newRecipeSourceSequence = newRecipe.SourceSequence;
            var oldDeltaE76 = relevantRecipe.DeltaE76;
            var newRecipeCoordinate = newRecipe.GetColorCoordinateForIlluminantObserver(defaultIllObs);

            // A color with no coordinates yields no DTO; this check also keeps First below from
            // throwing on an empty sequence.
            if (!colorCoordinates.TryGetValue(relevantRecipe.TargetColorId, out var coordinateList) || !coordinateList.Any())
            {
                return null;
            }

            var deltasToUpdate = coordinateList.Select(colorCoordinate => deltaECalculationServiceService.CalculateDeltaE(newRecipeCoordinate, colorCoordinate));

            // The smallest distance between the newer version and any coordinate of the target
            // color; the list is known to be non-empty here.
            var minDeltaEToUpdate = deltasToUpdate.OrderBy(delta => delta).Select(delta => delta).First();

            // Example: assigned sequence 2, newest 3, stored ΔE76 1.5. With a closest new distance
            // of 1.2 the result is true either way; with 1.8 it is false when the delta check is
            // on and true when off. When the newest version is the assigned one, the sequences are
            // equal and the result is false.
            var needsUpdate = (newRecipeSourceSequence > poolRecipe.SourceSequence) && (!checkUpdateDelta || minDeltaEToUpdate <= oldDeltaE76);
            // The flag is attached to the assigned version, so the DTO still describes the recipe
            // currently assigned, not the newer one.
            var poolRecipeWithDeltaNeedsUpdate = poolRecipe.NeedsUpdate(needsUpdate, defaultIllObs);

            return new ColorShadeAssignmentDto(relevantRecipe.Id, relevantRecipe.ProductId, shade, RecipeMapper.MapToPoolRecipeWithIngredientsAndDeltaNeedsUpdateDto(poolRecipeWithDeltaNeedsUpdate));
        }

        /// <summary>
        /// Unlike most lookups here, a missing product throws ArgumentException rather than
        /// returning null or an empty list.
        /// </summary>
        public async Task<IList<ColorShadeAssignmentDto>> GetAssignedRecipesFromColors(Guid productId, List<Guid> colorIds)
        {
            var product = await productRepository.FindById(productId);

            if (product == null)
            {
                throw new ArgumentException($"Product with Id {productId} not found");
            }

            var processedAssignments = await GetProcessedAssignedRecipes(productId, colorIds);

            return processedAssignments;
        }

        async Task<IList<ColorShadeAssignmentDto>> GetProcessedAssignedRecipes(Guid productId, List<Guid> colorIds)
        {
            var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();

            // Shades of all the given colors are loaded and turned into RGB DTOs; each one
            // produces at most one result below.
            IList<Selratia.ColorHub.Domain.ShadeAggregate.Shade> shades = await shadeService.GetAllShadesByColorIds(colorIds);

            var shadeRgbDtos = await shadeService.GetAllShadesFromList(shades);

            var assignments = await colorAssignmentRepository.GetColorAssignments(productId, colorIds);

            var colorCoordinates = await GetColorCoordinates(assignments);
            var (recipes, latestBySource) = await GetRecipes(assignments);
            var ingredients = await GetIngredients(recipes);

            var shouldCheckUpdateDelta = checkUpdateDeltaOption.CheckUpdateDelta;

            return shadeRgbDtos
                .Select(shade => ProcessShadeAssignments(shade, assignments, recipes, latestBySource, ingredients, colorCoordinates, defaultIllObs, shouldCheckUpdateDelta))
                .Where(dto => dto is not null)
                .ToList()!;
        }

        public async Task<IList<ColorAssignment>> GetAllAssignmentsPerProducts(List<Guid> productsId)
        {
            return await colorAssignmentRepository.GetAllAssignmentsPerProducts(productsId);
        }

        /// <summary>
        /// colorsRecipesDict maps a target color id to the recipe id expected on it; an assignment
        /// is deleted only when its recipe matches, so a color now assigned to another recipe keeps
        /// its assignment.
        /// </summary>
        public async Task<IList<ColorAssignment>> UnAssignRecipes(Guid productId, Dictionary<Guid, Guid> colorsRecipesDict)
        {
            var colorIds = colorsRecipesDict.Keys.ToList();
            var assignments = await colorAssignmentRepository.GetColorAssignments(productId, colorIds);

            var assignmentsToDelete = assignments
                .Where(assignment => colorsRecipesDict[assignment.TargetColorId] == assignment.RecipeId)
                .ToList();

            // Only the assignments the repository returns as deleted are used; their colors are
            // handed to DeleteColorsIfNotAssigned after the deletion, so the removed assignments
            // are already gone when that check runs.
            var deletedAssignments = await colorAssignmentRepository.BulkDelete(assignmentsToDelete);

            var deletedColors = deletedAssignments.Select(s => s.TargetColorId).ToList();
            await colorService.DeleteColorsIfNotAssigned(deletedColors);

            return deletedAssignments;
        }

        /// <summary>
        /// Runs all three existence checks without stopping early, so the log names every missing
        /// reference of an assignment, not just the first.
        /// </summary>
        private async Task<bool> IsValid(ColorAssignment colorAssignment)
        {
            var ret = true;
            if (!await productRepository.Exists(colorAssignment.ProductId))
            {
                logger.LogError("product {id} does not exist in db", colorAssignment.ProductId);
                ret = false;
            }

            if (!await poolRecipeRepository.Exists(colorAssignment.RecipeId))
            {
                logger.LogError("recipe '{id}' does not exist in db", colorAssignment.RecipeId);
                ret = false;
            }

            if (!await colorRepository.Exists(colorAssignment.TargetColorId))
            {
                logger.LogError("color '{id}' does not exist in db", colorAssignment.TargetColorId);
                ret = false;
            }

            return ret;
        }

        private ColorAssignmentDto Create(ColorAssignment colorAssignment)
        {
            return new ColorAssignmentDto(colorAssignment.RecipeId, colorAssignment.ProductId,
                colorAssignment.TargetColorId);
        }

        /// <summary>
        /// Builds the record sent by dispatch; the ingredient list of the whole batch is passed for
        /// each recipe, together with that recipe's Sku.
        /// </summary>
        private ColorAssignmentDpo Create(Color targetColor, PoolRecipe poolRecipe, Product product, IList<Ingredient> ingredients)
        {
            return new ColorAssignmentDpo
            {
                Product = ProductMapper.Map(product),
                TargetColor = ColorMapper.Map(targetColor),
                Recipe = RecipeMapper.MapPoolRecipeToDto(poolRecipe, ingredients, poolRecipe.Sku),
            };
        }

        /// <summary>
        /// Converts the color's and recipe's Lab values under the given illuminant/observer into
        /// full CIE coordinates, each with its own coordinate's illuminant, then computes ΔE2000
        /// with the Kl, Kc and Kh factors from settings. The color is the first argument, the
        /// recipe the second.
        /// </summary>
        private double CalculateDeltaE2000(Color color, PoolRecipe poolRecipe, DeltaE2000Default defaults, IlluminantObserverEnum defaultIllObs)
        {
            var deltaE2000Calculator = new DeltaE2000Calculator();
            var cieCoordinateCalculator = new CieCoordinateCalculator();
            var colorCoordinatesComponent = color.GetColorCoordinateForIlluminantObserver(defaultIllObs);
            var recipeCoordinatesComponent = poolRecipe.GetColorCoordinateForIlluminantObserver(defaultIllObs);
            var colorCieCoordinatesComponent = cieCoordinateCalculator.CalculateFromLab(colorCoordinatesComponent.Ciel, colorCoordinatesComponent.Ciea, colorCoordinatesComponent.Cieb, IlluminantObserverHubComputeMapper.ToComputeEnum(colorCoordinatesComponent.IlluminantObserver));
            var recipeCieCoordinatesComponent = cieCoordinateCalculator.CalculateFromLab(recipeCoordinatesComponent.Ciel, recipeCoordinatesComponent.Ciea, recipeCoordinatesComponent.Cieb, IlluminantObserverHubComputeMapper.ToComputeEnum(recipeCoordinatesComponent.IlluminantObserver));
            var deltaE2000Result = deltaE2000Calculator.Calculate(colorCieCoordinatesComponent, recipeCieCoordinatesComponent, defaults.Kl, defaults.Kc, defaults.Kh);
            return deltaE2000Result.DeltaE2000;
        }

        private async Task<IList<(ColorAssignment, Color, PoolRecipe)>?> DispatchAssignments(IList<(ColorAssignment, Color, PoolRecipe)> colorAssignments)
        {
            // An empty list is returned as is and non-null, so callers treat it as a successful
            // dispatch.
            if (colorAssignments.Count == 0)
            {
                logger.LogDebug("No assignments to dispatch.");
                return colorAssignments;
            }

            // Every entry is dispatched under the product of the first one; both callers build
            // lists that share a single product.
            var productId = colorAssignments.FirstOrDefault().Item1.ProductId;
            var product = await productRepository.FindById(productId);

            if (product == null)
            {
                // null tells callers that nothing was dispatched because the product is missing.
                return null;
            }

            // Ingredient ids are deduplicated across all recipes so they are fetched in a single
            // query.
            var ingredientIds = new HashSet<Guid>(colorAssignments.SelectMany(i => i.Item3.Components.Select(j => j.IngredientId)));
            var ingredients = await ingredientRepository.FindByIds(ingredientIds.ToList());
            var assignmentsDto = colorAssignments.Select(i => Create(i.Item2, i.Item3, product!, ingredients)).ToArray();
            var dispatched = await dispatchAssignmentService.DispatchAssignments(assignmentsDto);

            logger.LogDebug("Dispatched assignments: {num}", dispatched.Count);

            return colorAssignments;
        }

        /// <summary>
        /// Recomputes ΔE2000, ΔECMC, ΔE76 and both metamerism indexes of every stored assignment
        /// with the given illuminants instead of the settings, then writes all of them back in one
        /// bulk update. Nothing is dispatched.
        /// </summary>
        public async Task RecalculateAssignmentsForIlluminantObserver(
            IlluminantObserverEnum defaultIlluminantObserver,
            IlluminantObserverEnum index1IlluminantObserver,
            IlluminantObserverEnum index2IlluminantObserver
        )
        {
            var colorAssignments = await colorAssignmentRepository.GetAll();
            var deltaE2000Defaults = await settingsService.GetColorimetricDefaultDeltaE2000();
            var illuminantObserverHubCompute = IlluminantObserverHubComputeMapper.ToComputeEnum(defaultIlluminantObserver);
            var deltaECmcCalculator = new DeltaECmcCalculator();

            foreach (var assignment in colorAssignments)
            {
                try
                {
                    var color = await colorRepository.FindById(assignment.TargetColorId);
                    var recipe = await poolRecipeRepository.FindById(assignment.RecipeId);
                    // A missing color or recipe is logged as a warning and the assignment keeps
                    // its old values, which are still written by the final bulk update.
                    if (color == null || recipe == null)
                    {
                        var message = color == null
                           ? $"Color '{assignment.TargetColorId}' not found when recalculating color assignment '{assignment.Id}'"
                           : $"Recipe '{assignment.RecipeId}' not found when recalculating color assignment '{assignment.Id}'";
                        logger.LogWarning(message);
                        continue;
                    }

                    var recipeCoordinates = recipe.GetColorCoordinateForIlluminantObserver(defaultIlluminantObserver);
                    var colorCoordinates = color.GetColorCoordinateForIlluminantObserver(defaultIlluminantObserver);

                    // Both DTOs carry the passed-in default illuminant, mapped once before the
                    // loop, whereas Create uses each coordinate's own illuminant.
                    var recipeCieCoordinatesDto = new CieCoordinatesDto(
                        0d, 0d, 0d, 0d, 0d,
                        recipeCoordinates.Ciel,
                        recipeCoordinates.Ciea,
                        recipeCoordinates.Cieb,
                        recipeCoordinates.C,
                        recipeCoordinates.H,
                        illuminantObserverHubCompute);
                    var colorCieCoordinatesDto = new CieCoordinatesDto(
                        0d, 0d, 0d, 0d, 0d,
                        colorCoordinates.Ciel,
                        colorCoordinates.Ciea,
                        colorCoordinates.Cieb,
                        colorCoordinates.C,
                        colorCoordinates.H,
                        illuminantObserverHubCompute);
                    // ΔE2000 uses the defaultIlluminantObserver argument, like the other deltas.
                    assignment.DeltaE2000 = CalculateDeltaE2000(color, recipe, deltaE2000Defaults, defaultIlluminantObserver);
                    // The color is again the reference, first argument, with both CMC weighting
                    // factors at 1.0, as in Create.
                    assignment.DeltaECMC = deltaECmcCalculator.Calculate(colorCieCoordinatesDto, recipeCieCoordinatesDto, 1.0, 1.0).DeltaE;
                    assignment.DeltaE76 = deltaECalculationServiceService.CalculateDeltaE(recipeCoordinates, colorCoordinates);
                    // The first two entries of the result become Metamerism and Metamerism2,
                    // computed from the default and the two index illuminants passed in.
                    var metamerisms = color.CalculateIndexOfMetamerism(recipe, defaultIlluminantObserver, index1IlluminantObserver, index2IlluminantObserver);
                    assignment.Metamerism = metamerisms[0];
                    assignment.Metamerism2 = metamerisms[1];
                }
                catch (Exception ex)
                {
                    // Values assigned before the failing step stay on the entity and are written
                    // with the rest by the bulk update.
                    logger.LogError(ex, "Error recalculating delta values for color assignment '{assignmentId}'.", assignment.Id);
                    continue;
                }
            }

            // Writes back every loaded assignment, including those skipped or only partly
            // recalculated above.
            await colorAssignmentRepository.BulkUpdate(colorAssignments);
        }
    }
}
