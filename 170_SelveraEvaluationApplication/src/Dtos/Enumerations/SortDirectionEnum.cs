/*
 * Sort order for requests; Asc is the zero default value.
 */
namespace Selvera.Evaluation.Application.Dtos.Enumerations;

public enum SortDirectionEnum
{
    Asc,
    Desc
}
