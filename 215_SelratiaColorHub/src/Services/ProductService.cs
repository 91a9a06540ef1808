/*
 * Keeps products and their ingredients and cans in step with incoming product DTOs, and serves
 * them back as ProductDetails. PushProduct picks create or update by template id, and
 * UpdateProduct merges the DTO's ingredients into the stored ones. Read methods load products from
 * the repository, then fetch their ingredients and cans in one batch each through the ingredient
 * and can services. They resolve them per product through dictionaries keyed by Id. Deleting a
 * product or a can is refused while dealer package aliases or color assignments still refer to it.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.Search;

namespace Selratia.ColorHub.Services;

public class ProductService : IProductService
{
    private readonly ICanAliasService canAliasService;
    private readonly ICanService canService;
    private readonly IColorAssignmentRepository colorAssignmentRepository;
    private readonly IDealerPackageRepository dealerPackageRepository;
    private readonly IIngredientService ingredientService;
    private readonly IProductAliasRepository productAliasRepository;
    private readonly IProductRepository repository;

    public ProductService(
        IProductRepository repository,
        IIngredientService ingredientService,
        ICanService canService,
        ICanAliasService canAliasService,
        IDealerPackageRepository dealerPackageRepository,
        IProductAliasRepository productAliasRepository,
        IColorAssignmentRepository colorAssignmentRepository)
    {
        this.repository = repository;
        this.productAliasRepository = productAliasRepository;
        this.colorAssignmentRepository = colorAssignmentRepository;
        this.ingredientService = ingredientService;
        this.canService = canService;
        this.canAliasService = canAliasService;
        this.dealerPackageRepository = dealerPackageRepository;
    }

    /// <summary>
    /// Upsert keyed on ProductTemplateOid: an unknown template creates a product with brand-new
    /// ingredients, and a known one goes through UpdateProduct.
    /// </summary>
    public async Task PushProduct(FromColibriProductDto dto)
    {
        if (!await this.repository.ExistsByTemplateId(dto.ProductTemplateOid))
        {
            await this.CreateProduct(dto);
            return;
        }

        await this.UpdateProduct(dto);
    }

    public async Task<IList<ProductDetails>> ListProducts()
    {
        // Each item here already carries its ingredients next to the Entity, so only cans need a
        // separate lookup.
        var products = await this.repository.GetAllWithIngredients();

        // Collects can ids across all products, deduplicated so each can is requested once in a
        // single GetCans call.
        var anCanIds = products.SelectMany(product => product.Entity.Cans).Distinct().ToList();

        var cansInProducts = await this.canService.GetCans(anCanIds);
        // ToDictionary throws on a repeated key, so this relies on GetCans returning each Id once.
        var cans = cansInProducts.ToDictionary(can => can.Id, can => can);

        var productDetails = products.Select(product =>
        {
            var ingredients = product.Ingredients.ToList();
            // Can ids that GetCans did not return are skipped, and the product's order is kept:
            // product cans [A, B] with only A found yields [A].
            var cansOfProduct = product.Entity.Cans.Where(can => cans.ContainsKey(can)).Select(can => cans[can])
                .ToList();

            return new ProductDetails(product.Entity, ingredients, cansOfProduct);
        }).ToList();

        return productDetails;
    }

    public async Task<ProductDetails> GetProductById(Guid id)
    {
        // If no product has this id, First throws InvalidOperationException rather than
        // ProductNotFoundException.
        var product = await this.GetProductsById(new List<Guid> { id });
        return product.First();
    }

    public async Task<IList<ProductDetails>> GetProductsById(IList<Guid> ids)
    {
        // Ids without a stored product produce no entry, so the result can be shorter than ids.
        var products = await this.repository.FindProductsById(ids);
        var ingredientIds = products.SelectMany(prod => prod.Components).Distinct().ToList();

        var cansGuids = products.SelectMany(product => product.Cans).Distinct().ToList();

        var ingredientInProducts = await this.ingredientService.GetIngredients(ingredientIds);
        var ingredients = ingredientInProducts.ToDictionary(ing => ing.Id, ing => ing);

        var cansInProducts = await this.canService.GetCans(cansGuids);
        var cans = cansInProducts.ToDictionary(can => can.Id, can => can);

        var productDetails = products.Select(prod =>
        {
            // Follows the product's Components order and drops component ids that GetIngredients
            // did not return.
            var ings = prod.Components.Where(component => ingredients.ContainsKey(component))
                .Select(component => ingredients[component]).ToList();
            var cansOfProduct = prod.Cans.Where(can => cans.ContainsKey(can)).Select(can => cans[can]).ToList();

            return new ProductDetails(prod, ings, cansOfProduct);
        }).ToList();

        return productDetails;
    }

    public async Task<ProductDetails> GetProductBySourceId(Guid id)
    {
        // Looks the product up by its template id, not by its internal Id; a miss throws
        // ProductNotFoundException.
        var product = await this.repository.FindProductByTemplateId(id);
        if (product == null)
        {
            throw new ProductNotFoundException();
        }

        // Distinct only trims the service requests; the per-product lists below still walk
        // Components and Cans as stored, so a component listed twice appears twice.
        var ingredientIds = product.Components.Distinct().ToList();
        var cansGuids = product.Cans.Distinct().ToList();

        var ingredientInProducts = await this.ingredientService.GetIngredients(ingredientIds);
        var ingredients = ingredientInProducts.ToDictionary(ing => ing.Id, ing => ing);

        var cansInProducts = await this.canService.GetCans(cansGuids);
        var cans = cansInProducts.ToDictionary(can => can.Id, can => can);

        var ings = product.Components.Where(component => ingredients.ContainsKey(component))
            .Select(component => ingredients[component]).ToList();
        var cansOfProduct = product.Cans.Where(can => cans.ContainsKey(can)).Select(can => cans[can]).ToList();

        return new ProductDetails(product, ings, cansOfProduct);
    }

    public async Task<ProductDetails> SearchProductByName(string name)
    {
        // Resolves the name to a product, then passes its SourceId to GetProductBySourceId, which
        // looks it up again by template id and assembles the details.
        var product = await this.repository.FindOneByName(name);
        if (product == null)
        {
            throw new ProductNotFoundException();
        }

        return await this.GetProductBySourceId(product.SourceId);
    }

    /// <summary>
    /// Returns the full product list on every successful path, including when the id is unknown, so
    /// a repeated delete still answers with the list.
    /// </summary>
    public async Task<IList<ProductDetails>> DeleteProduct(Guid id)
    {
        var product = await this.repository.FindById(id);
        if (product == null)
        {
            return await this.ListProducts();
        }

        // Any product alias blocks deletion; the message names each distinct dealer package that
        // holds one.
        var productAlias = await this.productAliasRepository.GetProductAliasesByProductId(id);
        if (productAlias.Count > 0)
        {
            var dealerPackageIds = productAlias.Select(al => al.DealerPackageId).Distinct().ToList();
            var dealerPackageNames = await this.dealerPackageRepository.GetDealerPackageNames(dealerPackageIds);
            throw new ProductAliasExistForProduct(
                $"Cannot remove product {product.Name}, it is included in the following dealerPackages ({string.Join(", ", dealerPackageNames)})");
        }

        // Second guard: any color assignment on the product also blocks deletion, checked only
        // after the alias check passes.
        var includedInMultipleSources = await this.colorAssignmentRepository.ProductHasColorAssignments(id);
        if (includedInMultipleSources)
        {
            throw new ProductHasAssignedRecipes(
                "This Product contains multiple recipe assignments, make sure to delete them first");
        }

        await this.repository.Delete(product);
        // Ingredient clean-up runs only after the product is deleted.
        await this.ingredientService.CleanUpNonRelatedIngredients();

        return await this.ListProducts();
    }

    /// <summary>
    /// Only the name changes; ingredients and cans are fetched before the update and reused in the
    /// returned details.
    /// </summary>
    public async Task<ProductDetails> EditProduct(Guid id, string name)
    {
        var product = await this.repository.FindById(id);
        if (product == null)
        {
            throw new ProductNotFoundException();
        }

        var ingredients = await this.ingredientService.GetIngredients(product.Components.ToList());
        var cans = await this.canService.GetCans(product.Cans);

        product.Name = name;

        return new ProductDetails(await this.repository.Update(product), ingredients, cans);
    }

    public async Task<ProductDetails> DeleteCan(Guid productId, Guid canId)
    {
        // The dealer package check comes before the product is loaded, so a linked can is refused
        // even when productId does not exist.
        var linkedDealerPackages = await this.CheckForLinkedDealerPackages(canId);
        if (linkedDealerPackages.Any())
        {
            throw new CanLinkedToPackage(
                $"Cannot remove can, it is included in the following dealerPackages ({string.Join(", ", linkedDealerPackages)})");
        }

        var product = await this.repository.FindById(productId);
        if (product == null)
        {
            throw new ProductNotFoundException();
        }

        // Removes every occurrence of canId from this product's list.
        product.Cans = product.Cans.Where(can => can != canId).ToList();

        var canRemoved = await this.repository.Update(product);
        // Queried after the update, so this product no longer counts; if no product still uses the
        // can, the can itself is deleted. For example, with a can shared by two products, the
        // first removal keeps it and the second deletes it.
        var productsByCan = await this.repository.FindProductsByCanId(canId);

        if (productsByCan.Count == 0)
        {
            await this.canService.DeleteCan(canId);
        }

        // Details are built from the product returned by Update, so the removed can is absent.
        var cans = await this.canService.GetCans(canRemoved.Cans);
        var ingredients = await this.ingredientService.GetIngredients(canRemoved.Components.ToList());

        return new ProductDetails(canRemoved, ingredients, cans);
    }

    /// <summary>
    /// Thin pass-throughs to the repository follow, with no extra lookups.
    /// </summary>
    public Task<IList<Product>> GetProductsByRecipeSkus(IReadOnlyCollection<string> recipeSkus)
    {
        return this.repository.FindProductsByRecipeSkus(recipeSkus);
    }

    public Task<IList<Product>> GetAllProducts()
    {
        return this.repository.GetAllProducts();
    }

    public async Task<bool> NameExists(string name)
    {
        return await this.repository.ExistsByName(name);
    }

    public async Task<bool> TemplateOidExists(Guid templateOid)
    {
        return await this.repository.ExistsByTemplateId(templateOid);
    }

    public async Task<IList<Product>> FindProducts(ProductSearchFilter productSearchFilter)
    {
        return await this.repository.SearchByFilter(productSearchFilter);
    }

    private async Task CreateProduct(FromColibriProductDto dto)
    {
        // Every DTO ingredient becomes a new Ingredient, with SourceOid passed as the first two
        // constructor arguments and the type and color group mapped.
        var ingredients = dto.Ingredients.Select(i => new Ingredient(
            i.SourceOid,
            i.SourceOid,
            i.Name,
            i.Sku,
            IngredientTypeMapper.Map(i.IngredientType),
            i.Density,
            new Rgb(i.R, i.G, i.B),
            ColorGroupMapper.Map(i.ColorGroup),
            i.Discontinued
        )).ToList();

        // The product's component list holds the new ingredients' Ids in DTO order.
        var product = new Product(
            dto.ProductTemplateOid,
            dto.TemplateName,
            dto.Name,
            ingredients.Select(i => i.Id).ToList()
        );

        // Ingredients are created before the product that references them is saved.
        await this.ingredientService.CreateIngredients(ingredients);
        await this.repository.Save(product);
    }

    private async Task UpdateProduct(FromColibriProductDto dto)
    {
        var product = await this.repository.FindProductByTemplateId(dto.ProductTemplateOid);
        if (product == null)
        {
            throw new ProductNotFoundException();
        }

        // ToDictionary throws if the DTO repeats a SourceOid; the built Ingredient objects only
        // carry values to copy or create.
        var dtoIngredients = dto.Ingredients.ToDictionary(i => i.SourceOid, i => new Ingredient(
            i.SourceOid,
            i.SourceOid,
            i.Name,
            i.Sku,
            IngredientTypeMapper.Map(i.IngredientType),
            i.Density,
            new Rgb(i.R, i.G, i.B),
            ColorGroupMapper.Map(i.ColorGroup),
            i.Discontinued
        ));

        var ingredientsOfProduct =
            await this.ingredientService.GetIngredients(product.Components.ToList()); // GET ING OF TEMPLATE
        // Stored ingredients are keyed by SourceId so they can be matched against the DTO's
        // SourceOid keys.
        var ingredients =
            ingredientsOfProduct.ToDictionary(i => i.SourceId, i => i); // DICT WITH ING SOURCE OID, ING

        // Lazy query; it is evaluated when passed to CreateIngredients below.
        var ingredientsToAdd = dtoIngredients.Values.Where(i => !ingredients.ContainsKey(i.SourceId));

        var updatedIngredients = new List<Ingredient>();
        // Matched ingredients keep their identity and get every DTO field copied over, including
        // Discontinued.
        foreach (var ingredient in ingredients.Values)
        {
            if (dtoIngredients.TryGetValue(ingredient.SourceId, out var dtoIngredient))
            {
                ingredient.Density = dtoIngredient.Density;
                ingredient.Group = dtoIngredient.Group;
                ingredient.Name = dtoIngredient.Name;
                ingredient.Sku = dtoIngredient.Sku;
                ingredient.Type = dtoIngredient.Type;
                ingredient.PreviewRgb = dtoIngredient.PreviewRgb;
                ingredient.Discontinued = dtoIngredient.Discontinued;
                updatedIngredients.Add(ingredient);
            }
        }

        // Stored ingredients missing from the DTO are marked discontinued rather than removed;
        // ones already discontinued are skipped, so they are not sent again. Example: stored A, B,
        // C and DTO B, C, D gives B and C updated, A discontinued and D created.
        var discontinuedIngredients =
            ingredients.Values.Where(i => !dtoIngredients.ContainsKey(i.SourceId) && !i.Discontinued).ToList();
        foreach (var ingredient in discontinuedIngredients)
        {
            ingredient.Discontinued = true;
        }

        // The returned created ingredients supply the ids appended to the product below.
        var createdIngredients =
            await this.ingredientService.CreateIngredients(
                ingredientsToAdd
                    .ToList());

        // Updated and newly discontinued ingredients go to the service in one call.
        await this.ingredientService.UpdateIngredients(updatedIngredients.Concat(discontinuedIngredients).ToList());

        // Only TemplateName is refreshed from the DTO; the product's Name stays as stored.
        product.TemplateName = dto.TemplateName;
        // New ingredient ids are appended, and discontinued ones stay in Components.
        product.AddIngredients(createdIngredients.Select(i => i.Id).ToList());

        await this.repository.Update(product);
    }

    /// <summary>
    /// Returns the names of dealer packages reached through the can's aliases, or an empty list
    /// when the can has none.
    /// </summary>
    private async Task<IList<string>> CheckForLinkedDealerPackages(Guid canId)
    {
        var canAliases = await this.canAliasService.FindByCanId(canId);
        if (canAliases.Any())
        {
            var dealerPackageIds = canAliases.Select(al => al.DealerPackageId).Distinct().ToList();
            var dealerPackageNames = await this.dealerPackageRepository.GetDealerPackageNames(dealerPackageIds);
            return dealerPackageNames;
        }

        return new List<string>();
    }
}
