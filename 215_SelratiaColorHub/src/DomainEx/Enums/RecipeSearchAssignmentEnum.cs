/*
 * Assignment filter for recipe searches; All is 0, the default value.
 */
namespace Selratia.ColorHub.DomainEx.Enums;

public enum RecipeSearchAssignmentEnum
{
    All = 0,
    Assigned,
    Unassigned
}
