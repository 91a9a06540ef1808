/*
 * Describes one package ingredient as the JSON file stores it. JsonRecipeComponent and JsonProduct
 * name ingredients by SKU strings, and JsonRecipeMapper resolves component SKUs through a
 * SKU-to-id map, so this Sku has to match those strings for a recipe to import.
 */
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Domain.IngredientAggregate;
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonIngredient
    {

        public JsonIngredient(string name, string sku, string type, double density, int r, int g, int b, StatusDto status, ColorGroupEnum colorGroupEnum, Guid sourceId, bool discontinued)
        {
            Name = name;
            Sku = sku;
            Type = type;
            Density = density;
            R = r;
            G = g;
            B = b;
            Status = status;
            ColorGroupEnum = colorGroupEnum;
            SourceId = sourceId;
            Discontinued = discontinued;
        }
        public string Name { get; set; }
        public string Sku { get; set; }
        public string Type { get; set; }
        public double Density { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public StatusDto Status { get; set; }
        public ColorGroupEnum ColorGroupEnum { get; set; }
        public Guid SourceId { get; set; }
        /// <summary>
        /// Kept apart from Status; both are stored as given and nothing here reconciles them.
        /// </summary>
        public bool Discontinued { get; set; }
    }
}
