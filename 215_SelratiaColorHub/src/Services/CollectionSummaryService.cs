/*
 * Builds a per-product assignment summary for one collection: for each product it counts how many
 * of the collection's shade color ids have a recipe assigned and how many do not.
 */
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class CollectionSummaryService(ICollectionRepository collectionRepository, 
                                      IProductService productService, 
                                      IColorAssignmentService colorAssignmentService,
                                      IShadeRepository shadeRepository) : ICollectionSummaryService
{
    public async Task<CollectionSummaryDto?> GetCollectionSummary(string collectionId)
    {
        // Guid.Parse throws FormatException on a malformed id string; a well-formed id with no
        // collection returns null.
        var collection = await collectionRepository.FindById(Guid.Parse(collectionId));
        if (collection is null)
        {
            return null;
        }
        
        var numberOfShades = collection.ShadeIds.Count;
        int numberOfUnassignedShades = 0;
        
        var colorIds = await shadeRepository.GetAllShadeColorIdsByCollection(collection.Id);

        var products = await productService.ListProducts();
        var productSummaries = new List<CollectionProductSummaryDto>();
        
        foreach (var productDetails in products)
        {
            var colorRecipes = await colorAssignmentService.GetRecipeAssignments(productDetails.Product.Id, colorIds);
            // Unassigned is the collection's shade count minus the product's assigned recipes, and
            // the total sums this over all products: 10 shades with 7 and 10 recipes in two
            // products gives 3 + 0 = 3.
            var numberOfUnassigned = numberOfShades - colorRecipes.Count;
            productSummaries.Add(new CollectionProductSummaryDto(productDetails.Product.Id, productDetails.Product.Name, colorRecipes.Count, numberOfUnassigned));
            numberOfUnassignedShades += numberOfUnassigned;
        }
        
        

        return new CollectionSummaryDto(collection.Id, numberOfShades, numberOfUnassignedShades, productSummaries);
    }
}
