using System;
using System.Collections.Generic;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Represents a job for measurements.
/// </summary>
/// <param name="Id">The unique id of the job.</param>
/// <param name="JobDisplayId">The display id of the job.</param>
/// <param name="JobName">The name of the job.</param>
/// <param name="CreationDate">The date at which the job has been created.</param>
/// <param name="ModificationDate">The date at which the job has been modified.</param>
/// <param name="CreatedBy">The user who created the job.</param>
/// <param name="Status">The current status of the job.</param>
/// <param name="MeasurementControl">All relevant information for managing the measurements.</param>
/// <param name="MeasurementSettings">Additional measurement parameters.</param>
/// <param name="SavingSettings">The saving settings for the job.</param>
/// <param name="PassFailStrategy">The used strategy to define a measurement as pass or fail.</param>
/// <param name="JobLimitsOverrideTargetLimits">Explicit mark to define that job tolerance limits overrides any target limits.</param>
/// <param name="CustomProperties">An alphabetic sorted list of additional attached custom properties.</param>
/// <param name="Targets">A list of all related targets.</param>
/// <param name="Tolerances">The illuminant limits for the job.</param>
public record JobDto(
    Guid Id,
    int JobDisplayId,
    string JobName,
    DateTimeOffset CreationDate,
    DateTimeOffset ModificationDate,
    string CreatedBy,
    JobStatusEnum Status,
    JobMeasurementControlDto MeasurementControl,
    JobMeasurementSettingsDto MeasurementSettings,
    JobSavingSettingsDto SavingSettings,
    PassFailStrategyEnum PassFailStrategy,
    bool JobLimitsOverrideTargetLimits,
    IReadOnlyList<CustomPropertyDto> CustomProperties,
    IReadOnlyList<TargetDto> Targets,
    IReadOnlyList<Responses.ToleranceIlluminantLimitDto> Tolerances);
