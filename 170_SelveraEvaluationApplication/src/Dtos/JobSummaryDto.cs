/*
 * Job list summary: ids, name, status, user, last-update text, and standard name and RGB.
 */
using System;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record JobSummaryDto(
    Guid JobId,
    int JobDisplayId,
    string JobName,
    JobStatusEnum Status,
    string UserName,
    string LastUpdate,
    string StandardName,
    string StandardRgb);
