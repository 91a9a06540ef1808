/*
 * Converts solid recipes into a list of assessment recipe components, with an amount type supplied
 * for the conversion.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IClassicMapper
{
    List<IAssessmentRecipeComponent> MapRecipeComponents(IEnumerable<SolidRecipe> solidRecipes, AmountType amountType);
}
