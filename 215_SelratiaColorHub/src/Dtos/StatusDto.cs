/*
 * Lifecycle status used in DTOs; Undefined is 0, the default value.
 */
namespace Selratia.ColorHub.Dtos;

public enum StatusDto
{
    Undefined = 0,
    Archived,
    Development,
    Production
}
