/*
 * Turns solid recipe rows into assessment recipe components ordered by sequence. Each amount is
 * read in the requested amount type, and each color preview is built through the injected factory.
 * MapRecipeComponents sorts and projects the rows, and MapRecipeComponent converts each one.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class ClassicMapper : IClassicMapper
{
    private readonly IProductionAssessmentFactory productionAssessmentFactory;

    public ClassicMapper(
        IProductionAssessmentFactory productionAssessmentFactory)
    {
        this.productionAssessmentFactory = productionAssessmentFactory;
    }

    public List<IAssessmentRecipeComponent> MapRecipeComponents(IEnumerable<SolidRecipe> solidRecipes, AmountType amountType)
    {
        // Sorting before projection yields components in recipe order whatever the input order is.
        // OrderBy is stable, so rows with equal Sequence keep their input order.
        return solidRecipes
            .OrderBy(i => i.Sequence)
            .Select(i => MapRecipeComponent(i, amountType))
            .ToList();
    }

    private IAssessmentRecipeComponent MapRecipeComponent(SolidRecipe ingredient, AmountType amountType)
    {
        // A null entry in solidRecipes is rejected here by the framework check, before any member
        // of it is read.
        Check.ArgumentNullCheck(ingredient, nameof(ingredient), nameof(MapRecipeComponent));
        var colorPreview = productionAssessmentFactory.CreateAssessmentColorPreview(ingredient.ColorPreview);
        // GetAmount receives the underlying enum of amountType, so the same row yields a different
        // amount for each amount type.
        return new AssessmentRecipeComponent(ingredient.ProductCode, ingredient.GetAmount(amountType.Enum), colorPreview, ingredient.Sequence, ingredient.IngredientName);
    }
}
