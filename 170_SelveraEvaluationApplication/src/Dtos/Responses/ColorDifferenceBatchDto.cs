/*
 * Response record carrying a batch's id, name, tolerance tier and its delta Lab coordinates.
 */
using Selvera.Evaluation.Domain;

namespace Selvera.Evaluation.Application.Dtos.Responses;

public record ColorDifferenceBatchDto(
    Guid Id, 
    string Name, 
    ToleranceTierEnum Tier,
    LabCoordinatesDto DeltaCoordinates);
