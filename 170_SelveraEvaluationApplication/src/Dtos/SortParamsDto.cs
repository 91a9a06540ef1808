/*
 * Record pairing a column id with the direction to sort that column.
 */
using Selvera.Evaluation.Application.Dtos.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record SortParamsDto(
    string ColId,
    SortDirectionEnum Sort
);
