/*
 * Immutable settings for a batch correction, exposed through IAssessmentCorrectionOptions. It
 * holds the correction and formulation kinds, four optional numeric limits, and a contrast range.
 * The range is held in two value wrappers whose base rejects NaN when they are built. Each
 * property is get-only and copied from its primary constructor parameter, so nothing changes after
 * construction.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Values;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentCorrectionOptions(
    BatchCorrectionTypeEnum batchCorrectionTypeEnum, FormulationTypeEnum formulationType, double? targetAmount,
    double? maxAdditionAmount, double? maxAdditionDeltaE, double? maximumCapacity,
    ContrastLowerLimit contrastLowerLimit, ContrastUpperLimit contrastUpperLimit,
    IReadOnlyList<string>? fixedIngredientSkus = null) : IAssessmentCorrectionOptions
{
    public BatchCorrectionTypeEnum BatchCorrectionTypeEnum { get; } = batchCorrectionTypeEnum;
    public FormulationTypeEnum FormulationType { get; } = formulationType;
    public double? TargetAmount { get; } = targetAmount;
    public double? MaxAdditionAmount { get; } = maxAdditionAmount;
    public double? MaxAdditionDeltaE { get; } = maxAdditionDeltaE;
    public double? MaximumCapacity { get; } = maximumCapacity;
    public ContrastLowerLimit ContrastLowerLimit { get; } = contrastLowerLimit;
    public ContrastUpperLimit ContrastUpperLimit { get; } = contrastUpperLimit;
    /// <summary>
    /// Defaults to null when the argument is omitted, not to an empty list, so check for null
    /// before enumerating.
    /// </summary>
    public IReadOnlyList<string>? FixedIngredientSkus { get; } = fixedIngredientSkus;
}
