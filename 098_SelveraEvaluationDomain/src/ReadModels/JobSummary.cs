using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.ReadModels;

/// <summary>
/// Lightweight projection of a <see cref="Models.JobAggregate.Job"/>.  Carries only
/// summary columns — no batches, no measurement settings, no pass/fail blobs.
/// </summary>
public record JobSummary(
	Guid JobId,
	int JobDisplayId,
	string JobName,
	JobStatusEnum Status,
	string LastModifiedBy,
	DateTime ModificationDate,
	string StandardName,
	string StandardRgb);
