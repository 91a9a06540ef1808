
/*
 * Bundles a JobDto, preview settings and batch counters into one record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetJobResponseDto(JobDto Job, JobPreviewSettingsDto PreviewSettings, BatchCountersDto BatchCounters);
