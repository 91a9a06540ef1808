namespace Selratia.Domain.Constants;

/// <summary>
/// How the amounts of a manually entered recipe are given: as solids, or as formulation (batch)
/// amounts taken as given. The values are those of the input type radio group.
/// </summary>
public enum RECIPE_INPUT_TYPE
{
    SOLIDS = 0,
    FORMULATION_AMOUNT = 1,
}
