/*
 * Turns the components of a Lab/LCh colour difference into a direction word and a graded magnitude
 * for lightness, a, b, chroma and hue. Each assessment returns None/None when its delta is NaN or
 * its magnitude is below MinDelta. Otherwise it picks the direction from the delta's sign and the
 * grade from QuantificationAssessment. The hue assessment also takes the standard colour's LCh,
 * because the word for a hue shift depends on where the standard sits on the hue circle.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums.Assessment;
using System;


namespace Selratia.Compute.Services.Colorimetry;

public class ColorAssessmentCalculator : IColorAssessmentCalculator
{
    /// <summary>
    /// Deltas below this value get no direction, and QuantificationAssessment grades values up to
    /// and including it as None. So a delta of exactly 0.1 gets a direction but a None grade.
    /// </summary>
    private const double MinDelta = 0.1;

    public ColorLAssessmentDto LAssessment(DeltaELabCHResultDto colorDiff)
    {
        if (Math.Abs(colorDiff.DeltaL) < MinDelta || double.IsNaN(colorDiff.DeltaL))
        {
            return new ColorLAssessmentDto(ColorLAssessmentEnum.None, ColorAssessmentQuantificationEnum.None);
        }

        // Example: ΔL = -0.9 gives Darker with the grade Noticeable.
        return new ColorLAssessmentDto(colorDiff.DeltaL < 0 ? ColorLAssessmentEnum.Darker : ColorLAssessmentEnum.Lighter,
            QuantificationAssessment(colorDiff.DeltaL));
    }

    public ColorAAssessmentDto AAssessment(DeltaELabCHResultDto colorDiff)
    {
        if (Math.Abs(colorDiff.DeltaA) < MinDelta || double.IsNaN(colorDiff.DeltaA))
        {
            return new ColorAAssessmentDto(ColorAAssessmentEnum.None, ColorAssessmentQuantificationEnum.None);
        }

        return new ColorAAssessmentDto(colorDiff.DeltaA < 0 ? ColorAAssessmentEnum.Greener : ColorAAssessmentEnum.Redder,
            QuantificationAssessment(colorDiff.DeltaA));
    }

    public ColorBAssessmentDto BAssessment(DeltaELabCHResultDto colorDiff)
    {
        if (Math.Abs(colorDiff.DeltaB) < MinDelta || double.IsNaN(colorDiff.DeltaB))
        {
            return new ColorBAssessmentDto(ColorBAssessmentEnum.None, ColorAssessmentQuantificationEnum.None);
        }

        return new ColorBAssessmentDto(colorDiff.DeltaB < 0 ? ColorBAssessmentEnum.Bluer : ColorBAssessmentEnum.Yellower,
            QuantificationAssessment(colorDiff.DeltaB));
    }

    public ColorCAssessmentDto CAssessment(DeltaELabCHResultDto colorDiff)
    {
        if (Math.Abs(colorDiff.DeltaC) < MinDelta || double.IsNaN(colorDiff.DeltaC))
        {
            return new ColorCAssessmentDto(ColorCAssessmentEnum.None, ColorAssessmentQuantificationEnum.None);
        }
        return new ColorCAssessmentDto(colorDiff.DeltaC < 0 ? ColorCAssessmentEnum.Duller : ColorCAssessmentEnum.Brighter,
            QuantificationAssessment(colorDiff.DeltaC));
    }

    public ColorHAssessmentDto HAssessment(DeltaELabCHResultDto colorDiff, IHasLabCh standardCoord)
    {
        var standardCoordH = standardCoord.h;
        var deltaH = colorDiff.DeltaH;
        var deltaA = colorDiff.DeltaA;
        var deltaB = colorDiff.DeltaB;
        if (Math.Abs(deltaH) < MinDelta || double.IsNaN(colorDiff.DeltaH))
        {
            return new ColorHAssessmentDto(ColorHAssessmentEnum.None, ColorAssessmentQuantificationEnum.None);
        }

        var assessment = ColorHAssessmentEnum.None;

        // Hue sectors are used only when the standard's chroma exceeds both |ΔC| and |ΔH|.
        // Otherwise the direction comes from the ratio of Δb to Δa.
        if (standardCoord.C > Math.Abs(colorDiff.DeltaC) && standardCoord.C > Math.Abs(deltaH))
        {
            // The first sector wraps through 0°, covering hues above 327.6 and up to 41.4. Each
            // sector maps positive and negative ΔH to its own pair of words.
            if (standardCoordH > 327.6 || standardCoordH <= 41.4)
            {
                assessment = deltaH > 0 ? ColorHAssessmentEnum.Yellower : ColorHAssessmentEnum.Bluer;
            }
            else if (standardCoordH > 41.4 && standardCoordH <= 68.4)
            {
                assessment = deltaH > 0 ? ColorHAssessmentEnum.Yellower : ColorHAssessmentEnum.Redder;
            }
            else if (standardCoordH > 68.4 && standardCoordH <= 119)
            {
                assessment = deltaH > 0 ? ColorHAssessmentEnum.Greener : ColorHAssessmentEnum.Redder;
            }
            else if (standardCoordH > 119 && standardCoordH <= 216)
            {
                assessment = deltaH > 0 ? ColorHAssessmentEnum.Bluer : ColorHAssessmentEnum.Yellower;
            }
            else if (standardCoordH > 216 && standardCoordH <= 309.6)
            {
                assessment = deltaH > 0 ? ColorHAssessmentEnum.Redder : ColorHAssessmentEnum.Greener;
            }
            else if (standardCoordH > 309.6 && standardCoordH <= 327.6)
            {
                assessment = deltaH > 0 ? ColorHAssessmentEnum.Redder : ColorHAssessmentEnum.Bluer;
            }
        }
        else
        {
            // The hue variable is reused to hold |Δb/Δa|. Example: Δa=1 and Δb=-0.3 give 0.3,
            // below 0.4, so Redder. Δa=-1 and Δb=-1 give 1, between the bounds, so BluerGreener.
            // Δa=0 with a nonzero Δb gives an infinite ratio and a Bluer or Yellower result.
            standardCoordH = Math.Abs(deltaB / deltaA);
            if (standardCoordH < 0.4)
            {
                assessment = deltaA < 0 ? ColorHAssessmentEnum.Greener : ColorHAssessmentEnum.Redder;
            }
            else if (standardCoordH > 2.5)
            {
                assessment = deltaB < 0 ? ColorHAssessmentEnum.Bluer : ColorHAssessmentEnum.Yellower;
            }
            else
            {
                if (deltaB < 0)
                {
                    assessment = deltaA < 0 ? ColorHAssessmentEnum.BluerGreener : ColorHAssessmentEnum.BluerRedder;
                }
                else
                {
                    assessment = deltaA < 0 ? ColorHAssessmentEnum.YellowerGreener : ColorHAssessmentEnum.YellowerRedder;
                }
            }
        }
        // The grade always comes from |ΔH|, whichever branch chose the direction.
        return new ColorHAssessmentDto(assessment, QuantificationAssessment(deltaH));
    }

    /// <summary>
    /// Grades |delta| into bands with inclusive upper bounds: up to 0.1 None, up to 0.5 Trace, 0.8
    /// Slightly, 1.2 Noticeable, 2 Appreciable, 3.5 Much, and above that VeryMuch. Example: 2.0 is
    /// Appreciable and 2.01 is Much.
    /// </summary>
    private ColorAssessmentQuantificationEnum QuantificationAssessment(double delta)
    {
        delta = Math.Abs(delta);
        if (delta <= MinDelta || double.IsNaN(delta)) return ColorAssessmentQuantificationEnum.None;
        if (delta > MinDelta && delta <= 0.5) return ColorAssessmentQuantificationEnum.Trace;
        if (delta > 0.5 && delta <= 0.8) return ColorAssessmentQuantificationEnum.Slightly;
        if (delta > 0.8 && delta <= 1.2) return ColorAssessmentQuantificationEnum.Noticeable;
        if (delta > 1.2 && delta <= 2) return ColorAssessmentQuantificationEnum.Appreciable;
        if (delta > 2 && delta <= 3.5) return ColorAssessmentQuantificationEnum.Much;
        if (delta > 3.5) return ColorAssessmentQuantificationEnum.VeryMuch;

        return ColorAssessmentQuantificationEnum.None;
    }
}
