/*
 * Describes one template as an immutable positional record: a Guid and an int display id, name,
 * status and job type enumerations, user, default flag and two timestamps.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Record equality compares all nine values, including both timestamps.
/// </summary>
public record TemplateSummaryDto(Guid Id, 
                                  int TemplateDisplayId,
                                  string Name,
                                  JobStatusEnum TemplateStatus,
                                  JobTypeEnum JobType,
                                  string User,
                                  bool IsDefaultTemplate,
                                  DateTimeOffset CreationDate,
                                  DateTimeOffset ModificationDate);
