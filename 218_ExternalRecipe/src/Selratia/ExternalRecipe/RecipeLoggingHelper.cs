using System.Data;
using System.Globalization;
using System.Linq;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;

namespace Selratia.ExternalRecipe
{
    /// <summary>
    /// Writes recipes to the debug log, so that what the recipe wizard hands on (e.g. the predicted
    /// recipe built from a physical sample) can be followed in the log file.
    /// </summary>
    public static class RecipeLoggingHelper
    {
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(RecipeLoggingHelper));

        /// <summary>
        /// One line per sample (name, OID) and one per recipe row in sequence order: ingredient,
        /// concentration, formulation concentration and the two fix flags. Nothing is written
        /// when debug logging is off or the recipe is null.
        /// </summary>
        public static void PrintRecipe(SampleBO recipe)
        {
            if (recipe == null || Log == null || !Log.IsDebugEnabled)
            {
                return;
            }

            foreach (var sampleRow in recipe.Sample.Where(r => r.RowState != DataRowState.Deleted))
            {
                Log.DebugFormat("Recipe of sample {0} ({1}):", sampleRow.IsNameNull() ? "" : sampleRow.Name, sampleRow.Sample_OID);
                foreach (var recipeRow in sampleRow.GetSolidRecipeRows().Where(r => r.RowState != DataRowState.Deleted).OrderBy(r => r.Sequence))
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture,
                        "  {0}: concentration {1}, formulation concentration {2}, fixed {3}, fixed formulation concentration {4}",
                        recipeRow.IngredientName,
                        recipeRow.IsConcentrationNull() ? "-" : recipeRow.Concentration.ToString(CultureInfo.InvariantCulture),
                        recipeRow.IsFormulationConcentrationNull() ? "-" : recipeRow.FormulationConcentration.ToString(CultureInfo.InvariantCulture),
                        !recipeRow.IsIsFixedNull() && recipeRow.IsFixed,
                        !recipeRow.IsFixFormulationConcentrationNull() && recipeRow.FixFormulationConcentration);
                }
            }
        }
    }
}
