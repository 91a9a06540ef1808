/*
 * Recipe sort field; None, the default 0, means that no field is chosen.
 */
namespace Selratia.ColorHub.DomainEx.Enums;

public enum RecipeSortFieldEnum
{
    None = 0,
    SourceName,
    Thickness,
    Opacity
}
