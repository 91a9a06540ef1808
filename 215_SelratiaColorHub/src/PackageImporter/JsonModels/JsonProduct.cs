/*
 * Describes a package product by its source id, name and template name, and lists the SKUs of its
 * ingredients; the constructor stores these values as given.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonProduct
    {
        public JsonProduct(Guid sourceOid, string name, string templateName, List<string> ingredientSkus)
        {
            SourceOid = sourceOid;
            Name = name;
            TemplateName = templateName;
            IngredientSkus = ingredientSkus;
        }
        public Guid SourceOid { get; set; }
        public string Name { get; set; }
        public string TemplateName { get; set; }
        public List<string> IngredientSkus { get; set; }
    }
}
