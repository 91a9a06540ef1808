using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Static;
/// <summary>
/// Orders ingredients by their sequence in the CQ recipe, with solvent and technical binder given
/// fixed sort keys.
/// </summary>
public static class IngredientUiModelOrder<TIngredient> where TIngredient : class, IRecipeIngredient
{
    /// <summary>
    /// This method order the ingredients for an IngredientUiModel
    /// If CQ: sort by ingredient sequence number in the CQ recipe
    /// If not: solvent on the top and tb at the bottom 
    /// </summary>
    public static List<IngredientUiModel<TIngredient>> Order(List<IngredientUiModel<TIngredient>> listToOrder, JobMeasurementRecipe jobMeasurementRecipe)
    {
        // Keys must be unique: two ingredients with the same sequence, or a CQ sequence equal to
        // 120 or 10000, make Add throw.
        var sortedDict = new Dictionary<int, IngredientUiModel<TIngredient>>();
        var combinatoricsParameters = jobMeasurementRecipe.CombinatoricsParameters;
        foreach (var ium in listToOrder)
        {
            var cqIngredient = combinatoricsParameters.Ingredients.FirstOrDefault(i => i.IngredientOid == ium.IngredientOid);
            if (cqIngredient == null)
            {
                if (ium.IngredientOid == INGREDIENT_GUID.SOLVENT_OID)
                {
                    // Put solvent in the top
                    sortedDict.Add(+120, ium);
                } else if (ium.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID)
                {
                    // Put technical binder in the bottom
                    sortedDict.Add(+10000, ium);
                }
                else
                {
                    // Throwing here, JobMeasurementRecipe needs to be updated when concentrates are associated to measurements, before calling this method
                    throw new InvalidOperationException($"Ingredient '{ium.IngredientName}' ({ium.IngredientOid}) not found.");
                }
            }
            else
            {
                sortedDict.Add(cqIngredient.Sequence, ium);
            }
        }

        // Renumbers from 1 after sorting, for example keys 3, 120, 10000 become sequences 1, 2, 3.
        var sequence = 1;
        var listOrdered = new List<IngredientUiModel<TIngredient>>();
        foreach (var sd in sortedDict.OrderBy(i=>i.Key))
        {
            sd.Value.Sequence = sequence;
            sequence++;
            listOrdered.Add(sd.Value);
        }
        return listOrdered;
    }
}
