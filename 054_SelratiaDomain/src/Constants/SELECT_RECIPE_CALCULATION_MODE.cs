namespace Selratia.Domain.Constants;

/// <summary>
/// How a batch recipe is calculated, as written to a formulation parameter's BatchCalculationMode.
/// </summary>
public enum SELECT_RECIPE_CALCULATION_MODE
{
    DIRECT_TO_RECIPE
}
