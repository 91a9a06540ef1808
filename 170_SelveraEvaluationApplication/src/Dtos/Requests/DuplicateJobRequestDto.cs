/*
 * Record giving a new job name and a flag for including standards and measurements.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests;

public record DuplicateJobRequestDto(string NewJobName, bool IncludeStandardsAndMeasurements);
