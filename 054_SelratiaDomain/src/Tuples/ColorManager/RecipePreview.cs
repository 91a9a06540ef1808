/*
 * Immutable recipe preview with name, SKU and three integer color channels R, G and B, which are
 * assigned without any range checks.
 */
namespace Selratia.Domain.Tuples.ColorManager
{
    public class RecipePreview
    {
        public RecipePreview(string name, string sku, int r, int g, int b)
        {
            this.Name = name;
            this.Sku = sku;
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public string Name { get; }

        public string Sku { get; }

        public int R { get; }
        
        public int G { get; }

        public int B { get; }
    }
}
