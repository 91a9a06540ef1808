/*
 * Turns the Dm value from the injected calculator into a verbal undertone: negative means blue and
 * positive means yellow.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class JetnessVerbalDmUndertoneAssessment : IJetnessVerbalDmUndertoneAssessment
{
    private IJetnessDmCalculator jetnessDmCalculator;

    public JetnessVerbalDmUndertoneAssessment(IJetnessDmCalculator jetnessDmCalculator)
    {
        this.jetnessDmCalculator = jetnessDmCalculator;
    }

    public JetnessVerbalDmUndertoneAssessmentEnum Calculate(IHasXYZxy xyz)
    {
        double jetnessDm = jetnessDmCalculator.Calculate(xyz);
        return UndertoneAssessment(jetnessDm);
    }

    public JetnessVerbalDmUndertoneAssessmentEnum UndertoneAssessment(double jetnessDm)
    {
        // Exactly zero falls through to Undefined, and so does NaN, because every comparison with
        // NaN is false. Example: Dm −5.39 gives BlueUndertone.
        if (jetnessDm < 0.0)
        {
            return JetnessVerbalDmUndertoneAssessmentEnum.BlueUndertone;
        }

        if (jetnessDm > 0.0)
        {
            return JetnessVerbalDmUndertoneAssessmentEnum.YellowUndertone;
        }

        return JetnessVerbalDmUndertoneAssessmentEnum.Undefined;
    }
}
