/*
 * Points to a batch row by its id, with an optional measurement sequence number.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record BatchRowReferenceDto(Guid Id, int? MeasurementSequenceNumber);
