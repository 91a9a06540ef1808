/*
 * Pairs a Cnt string with a Qnt double; CpsRecipe holds these in its Colorants collection.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.BelvitoShop
{
    public class CpsColorant : ModelBase
    {
        public string Cnt { get; set; }
        public double Qnt { get; set; }
    }
}
