/*
 * Data classes for an imported recipe: a named recipe holds a list of solid-recipe lines, each
 * with a name, two number strings and an amount, with no logic.
 */
using Selratia.Domain.Abstractions.Tracking;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.DalvoLin
{
    public class DalvoLinRecipe : ModelBase
    {
        public string Name { get; set; }

        public List<DalvoLinSolidRecipe> SolidRecipes { get; set; }
    }

    /// <summary>
    /// One solid-recipe line in a Elbenor ink recipe.
    /// </summary>
    public class DalvoLinSolidRecipe : ModelBase
    {
        public string Name { get; set; }

        public string CrsNumber { get; set; }

        public string RlcNumber { get; set; }

        public double Amount { get; set; }
    }
}
