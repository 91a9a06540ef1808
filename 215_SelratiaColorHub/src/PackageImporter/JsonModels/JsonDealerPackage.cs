/*
 * Root object of a dealer package, with three header strings and one list per section. Records in
 * different lists refer to one another by SKU or by color and recipe number, not by object
 * reference.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonDealerPackage
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Every list starts empty, so code walking a section meets null only if it is set to null
        /// explicitly; Name, Version and Description have no default and start as null.
        /// </summary>
        public List<JsonProduct> Products { get; set; } = new List<JsonProduct>();
        public List<JsonCollection> Collections { get; set; } = new List<JsonCollection>();
        public List<JsonShade> Shades { get; set; } = new List<JsonShade>();
        public List<JsonColor> Colors { get; set; } = new List<JsonColor>();
        public List<JsonRecipe> Recipes { get; set; } = new List<JsonRecipe>();
        public List<JsonColorAssignment> ColorAssignments { get; set; } = new List<JsonColorAssignment>();
        public List<JsonIngredient> Ingredients { get; set; } = new List<JsonIngredient>();

    }
}
