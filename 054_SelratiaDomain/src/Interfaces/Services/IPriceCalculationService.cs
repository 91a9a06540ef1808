using Selratia.Domain.Tuples.PriceCalculation;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Provides methods to calculate amounts and prices.
/// </summary>
public interface IPriceCalculationService
{
    /// <summary>
    /// Synchronous; the prefilled and dispensed recipes are passed separately as ingredient code
    /// and amount pairs.
    /// </summary>
    CalculationResult Calculate(PriceCalculationParameters parameters, IList<IngredientCodeAmountTuple> prefilledRecipe, IList<IngredientCodeAmountTuple> dispensedRecipe, IProgress<ProgressInformation> progress);
}
