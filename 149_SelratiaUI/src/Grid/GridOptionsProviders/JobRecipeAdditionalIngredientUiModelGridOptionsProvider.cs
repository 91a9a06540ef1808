/*
 * Closes the generic additional-ingredient grid provider over JobRecipeIngredient and only
 * forwards the three constructor dependencies. Job recipe ingredient rows therefore get the same
 * four columns and the same scrollbar setting.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;

namespace Selratia.Ui.Grid.GridOptionsProviders;
public class JobRecipeAdditionalIngredientUiModelGridOptionsProvider
    : AdditionalIngredientUiModelGridOptionsProvider<JobRecipeIngredient>
{
    public JobRecipeAdditionalIngredientUiModelGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory
    )
        : base(logger, propertyTypeCache, filterOptionFactory) { }
}
