/*
 * Carries one manually entered color for a job: three coordinates read in the chosen color space
 * under the chosen illuminant and observer pairing.
 */
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;


namespace Selvera.Evaluation.Application.Dtos.Requests;

public record ManualColorDataRequestDto(
    Guid JobId,
    ColorCoordinateSpaceEnum ColorCoordinateSpace,
    IlluminantObserverEnum IlluminantObserver,
    double Coordinate1,
    double Coordinate2,
    double Coordinate3
    );
