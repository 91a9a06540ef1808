using System.Collections.Generic;

namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Represents a limit condition with evaluation parameters and tolerances.
/// </summary>
/// <param name="Name">The name of the limit condition.</param>
/// <param name="EvaluationCondition">The evaluation condition parameters.</param>
/// <param name="Tolerances">The tolerance settings for this limit condition.</param>
public record ImportExportLimitCondition(
    string Name,
    ImportExportEvaluationCondition EvaluationCondition,
    IReadOnlyCollection<ImportExportTolerance> Tolerances);
