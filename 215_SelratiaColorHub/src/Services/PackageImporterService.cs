/*
 * Imports a dealer package by turning each JSON section into domain entities, then replacing all
 * stored data with them. Cross-references are resolved through in-memory maps from package color
 * numbers, SKUs and recipe numbers to Guids. Every section is mapped before anything is deleted,
 * so a missing key or a duplicate entry throws while the existing data is still in place. Sections
 * that others look up are processed first: collections, ingredients and recipes build the maps
 * that shades, products and assignments need. Color Ids are generated up front so that colors,
 * shades and assignments share the same Id for each color number.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.PackageImporter.JsonModels;
using Selratia.ColorHub.PackageImporter.Mappers;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services
{
    public class PackageImporterService(
            IProductRepository productRepository,
            ICollectionRepository collectionRepository,
            IShadeRepository shadeRepository,
            IIngredientRepository ingredientRepository,
            ICanRepository canRepository,
            IColorRepository colorRepository,
            IPoolRecipeRepository recipeRepository,
            IColorAssignmentRepository colorAssignmentRepository)
            : IPackageImporterService
    {
        private readonly IProductRepository productRepository = productRepository;

        private readonly ICollectionRepository collectionRepository = collectionRepository;

        private readonly IShadeRepository shadeRepository = shadeRepository;

        private readonly IIngredientRepository ingredientRepository = ingredientRepository;

        private readonly ICanRepository canRepository = canRepository;

        private readonly IColorRepository colorRepository = colorRepository;

        private readonly IPoolRecipeRepository recipeRepository = recipeRepository;

        private readonly IColorAssignmentRepository colorAssignmentRepository = colorAssignmentRepository;

        public async Task ImportDealerPackage(JsonDealerPackage jsonDealerPackage)
        {
            // Color Ids are created before any entity because colors, shades and assignments all
            // look them up by ColorNumber. Two colors with the same number make ToDictionary throw
            // here.
            var colorIdMap = this.MapNumberToId(jsonDealerPackage.Colors,
                        (jsonColor) => jsonColor.ColorNumber);

            (var collections, var shadeSkuToCollectionIdMap) = this.ProcessCollections(jsonDealerPackage.Collections);
            var colors = this.ProcessColors(jsonDealerPackage.Colors, colorIdMap);
            var shades = this.ProcessShades(jsonDealerPackage.Shades, colorIdMap, shadeSkuToCollectionIdMap);
            (var ingredients, var ingredientSkuIdMap) = this.ProcessIngredients(jsonDealerPackage.Ingredients);
            // Products need the ingredient SKU map. The finished product list is passed on because
            // assignments find their product by name, not through a map.
            var products = this.ProcessProducts(jsonDealerPackage.Products, ingredientSkuIdMap);
            (var recipes, var recipeNumberIdMap) = this.ProcessRecipes(jsonDealerPackage.Recipes, ingredientSkuIdMap);
            var colorAssignments = this.ProcessColorAssignments(jsonDealerPackage.ColorAssignments, recipeNumberIdMap, colorIdMap, products);

            // Deletion starts only after every Process step has succeeded, so bad package data
            // fails before anything is removed.
            await this.DeleteExistingData();

            // Entities are saved after the ones whose Ids they hold: collections and colors before
            // shades, ingredients before products and recipes, and assignments last.
            await this.collectionRepository.BulkSave(collections);
            await this.colorRepository.BulkSave(colors);
            await this.shadeRepository.BulkSave(shades);
            await this.ingredientRepository.BulkSave(ingredients);
            await this.productRepository.BulkSave(products);
            await this.recipeRepository.BulkSave(recipes);
            await this.colorAssignmentRepository.BulkSave(colorAssignments);
        }

        /// <summary>
        /// Empties each repository that the import writes to, so the saved package fully replaces
        /// the previous data.
        /// </summary>
        private async Task DeleteExistingData()
        {
            await this.collectionRepository.DeleteAllAsync();
            await this.colorAssignmentRepository.DeleteAllAsync();
            await this.colorRepository.DeleteAllAsync();
            await this.shadeRepository.DeleteAllAsync();
            await this.ingredientRepository.DeleteAllAsync();
            await this.productRepository.DeleteAllAsync();
            await this.recipeRepository.DeleteAllAsync();
        }

        private IList<Product> ProcessProducts(
            IList<JsonProduct> jsonProducts,
            Dictionary<string, Guid> ingredientSkuIdMap)
        {
            var products = new List<Product>();
            foreach (var jsonProduct in jsonProducts)
            {
                var product = JsonProductMapper.ToEntity(jsonProduct);
                // SKUs with no matching ingredient are dropped without an error. For example, SKUs
                // [A, X] with only A imported give a one-element Id list.
                var ingredientIds = jsonProduct.IngredientSkus.Where(
                    sku => ingredientSkuIdMap.ContainsKey(sku)).Select(
                        sku => ingredientSkuIdMap[sku]).ToList();

                product.AddIngredients(ingredientIds);
                products.Add(product);
            }

            return products;
        }

        private IList<Shade> ProcessShades(
            IList<JsonShade> jsonShades,
            Dictionary<int, Guid> colorNumberToIdMap,
            Dictionary<string, Guid> shadeSkuToCollectionIdMap)
        {
            var shades = new List<Shade>();
            foreach (var jsonShade in jsonShades)
            {
                // Shades with a null or empty Sku are skipped. All others must have a known
                // ColorNumber and a Sku listed in some collection, or the dictionary indexer
                // throws KeyNotFoundException.
                if (!string.IsNullOrEmpty(jsonShade.Sku))
                {
                    Shade shade = JsonShadeMapper.ToEntity(
                        shade: jsonShade,
                        colorId: colorNumberToIdMap[jsonShade.ColorNumber],
                        collectionId: shadeSkuToCollectionIdMap[jsonShade.Sku],
                        brandItemId: null);
                    shades.Add(shade);
                }
            }

            return shades;
        }

        /// <summary>
        /// Each color takes the Id already reserved in the map instead of a new one, so shade and
        /// assignment references match the saved color.
        /// </summary>
        private IList<Color> ProcessColors(
            IList<JsonColor> jsonColors,
            Dictionary<int, Guid> colorNumberToIdMap)
        {
            var colors = new List<Color>();
            foreach (var jsonColor in jsonColors)
            {
                Color color = JsonColorMapper.ToEntity(
                    jsonColor: jsonColor,
                    colorId: colorNumberToIdMap[jsonColor.ColorNumber]);
                colors.Add(color);
            }

            return colors;
        }

        /// <summary>
        /// The collection Id comes from the mapper and is recorded for every shade SKU the
        /// collection lists. A shade SKU that appears in two collections makes Add throw
        /// ArgumentException.
        /// </summary>
        private (IList<Collection> collections, Dictionary<string, Guid> shadeSkuToCollectionIdMap) ProcessCollections(IList<JsonCollection> jsonCollections)
        {
            var shadeSkuToCollectionIdMap = new Dictionary<string, Guid>();
            var collections = new List<Collection>();
            foreach (JsonCollection jsonCollection in jsonCollections)
            {
                var collection = JsonCollectionMapper.ToEntity(jsonCollection);
                collections.Add(collection);
                foreach (string shadeSku in jsonCollection.ShadeSkus)
                {
                    shadeSkuToCollectionIdMap.Add(shadeSku, collection.Id);
                }
            }

            return (collections, shadeSkuToCollectionIdMap);
        }

        private (IList<Ingredient> ingredients, Dictionary<string, Guid> ingredientSkuIdMap) ProcessIngredients(IList<JsonIngredient> jsonIngredients)
        {
            var ingredients = new List<Ingredient>();

            var ingredientSkuIdMap = new Dictionary<string, Guid>();
            foreach (var jsonIngredient in jsonIngredients)
            {
                Ingredient ingredient = JsonIngredientMapper.ToEntity(jsonIngredient);
                ingredients.Add(ingredient);

                // The map is keyed by the entity's Sku as the mapper set it. A duplicate SKU in
                // the package throws ArgumentException.
                ingredientSkuIdMap.Add(ingredient.Sku, ingredient.Id);
            }

            return (ingredients, ingredientSkuIdMap);
        }

        /// <summary>
        /// The recipe mapper gets the SKU-to-Id map to resolve its own ingredient references. The
        /// returned map lets assignments find a recipe by its number, and a repeated recipe number
        /// throws.
        /// </summary>
        private (IList<PoolRecipe> recipes, Dictionary<int, Guid> recipeNumberIdMap) ProcessRecipes(IList<JsonRecipe> jsonRecipes, Dictionary<string, Guid> ingredientIdSkuMap)
        {
            var recipes = new List<PoolRecipe>();
            var recipeNumberIdMap = new Dictionary<int, Guid>();
            foreach (var jsonRecipe in jsonRecipes)
            {
                var recipe = JsonRecipeMapper.ToEntity(
                    jsonRecipe,
                    ingredientIdSkuMap);

                recipes.Add(recipe);

                recipeNumberIdMap.Add(jsonRecipe.RecipeNumber, recipe.Id);
            }

            return (recipes, recipeNumberIdMap);
        }

        private IList<ColorAssignment> ProcessColorAssignments(
            IList<JsonColorAssignment> jsonColorAssignments,
            Dictionary<int, Guid> recipeNumberIdMap,
            Dictionary<int, Guid> colorNumberIdMap,
            IList<Product> products)
        {
            var colorAssignments = new List<ColorAssignment>();
            foreach (var jsonColorAssignment in jsonColorAssignments)
            {
                // The recipe number and color number must both exist in their maps, or the indexer
                // throws.
                var colorAssignment = JsonColorAssignmentMapper.ToEntity(
                    jsonColorAssignment,
                    recipeNumberIdMap[jsonColorAssignment.RecipeNumber],
                    colorNumberIdMap[jsonColorAssignment.ColorNumber],
                    products.First(p => p.Name == jsonColorAssignment.Product).Id);

                colorAssignments.Add(colorAssignment);
            }

            return colorAssignments;
        }

        /// <summary>
        /// Gives every item a new sequential Guid keyed by its number, for example colors 101 and
        /// 102 each get a fresh Guid. A repeated number throws ArgumentException.
        /// </summary>
        private Dictionary<int, Guid> MapNumberToId<T>(
            IEnumerable<T> items,
            Func<T, int> keySelector)
        {
            return items.ToDictionary(
                keySelector: keySelector,
                elementSelector: _ => Domain.SequentialGuidCreatorStatic.NewGuid());
        }
    }
}
