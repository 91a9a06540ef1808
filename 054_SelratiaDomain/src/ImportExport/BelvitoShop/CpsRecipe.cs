using System.Collections.Generic;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.BelvitoShop
{
    /// <summary>
    /// Recipe for the BelvitoShop exchange: base, can size, product, unit and keys, plus its colorant
    /// lines. Colorants is a public field rather than a property, so it starts as null until
    /// assigned.
    /// </summary>
    public class CpsRecipe : ModelBase
    {
        public string Base { get; set; }
        public string CanSize { get; set; }
        public string Product { get; set; }
        public string SubProduct { get; set; }
        public string Unit { get; set; }
        public string Fraction { get; set; }
        public ICollection<CpsColorant> Colorants;
        public bool WeightMode { get; set; }
        public string Key1 { get; set; }
        public string Key2 { get; set; }
        public string Key3 { get; set; }
        public string Comment { get; set; }
    }

  

}
