/*
 * Classifies the undertone as yellow or blue, or returns Undefined, either from XYZ or from a dM
 * value already computed, such as one from IJetnessDmCalculator.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IJetnessVerbalDmUndertoneAssessment
{
    JetnessVerbalDmUndertoneAssessmentEnum Calculate(IHasXYZxy xyz);

    JetnessVerbalDmUndertoneAssessmentEnum UndertoneAssessment(double jetnessDm);
}
