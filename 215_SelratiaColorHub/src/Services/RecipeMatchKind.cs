/*
 * Enumerates two recipe match outcomes, Create and Replace.
 */
namespace Selratia.ColorHub.Services;

public enum RecipeMatchKind
{
    Create,
    Replace,
}
