/*
 * Record carrying a job id, an optional color name and notes, and three numeric coordinates
 * labelled by a coordinate space and an illuminant-observer value.
 */
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Requests;

public record CreateManualTargetColorRequestDto(
    Guid JobId,
    string? ColorName,
    string? Notes,
    ColorCoordinateSpaceEnum ColorCoordinateSpace,
    IlluminantObserverEnum IlluminantObserver,
    double Coordinate1,
    double Coordinate2,
    double Coordinate3
);
