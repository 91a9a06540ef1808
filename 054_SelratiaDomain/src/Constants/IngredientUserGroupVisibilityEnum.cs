/*
 * Per user group visibility with explicit values; Undefined 0 is the default.
 */
namespace Selratia.Domain.Constants;

public enum IngredientUserGroupVisibilityEnum
{
    Undefined = 0,
    Visible = 1,
    Hidden = 2
}
