/*
 * Value-equality record holding five nullable coordinates plus an illuminant-observer setting and
 * a spectrum evaluation type.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public record AssessmentColorCoordLabCh(
    double? L, double? A, double? B, double? C, double? H,
    IlluminantObserverEnum IlluminantObserver,
    SpectrumEvaluationTypeEnum SpectrumEvaluationType);
