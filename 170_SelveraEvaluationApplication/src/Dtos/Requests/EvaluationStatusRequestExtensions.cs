/*
 * Extension methods give three update request types a shared IsArchiving check, each true only
 * when its status equals JobStatusEnum.Archived.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Requests;

public static class EvaluationStatusRequestExtensions {
    public static bool IsArchiving(this UpdateJobRequestDto request) => request.JobStatus == JobStatusEnum.Archived;
    public static bool IsArchiving(this UpdateJobStatusRequestDto request) => request.Status == JobStatusEnum.Archived;
    /// <summary>
    /// The template status is read from the nested template and uses the same JobStatusEnum as
    /// jobs.
    /// </summary>
    public static bool IsArchiving(this UpdateTemplateRequestDto request) => request.Template.TemplateStatus == JobStatusEnum.Archived;
}
