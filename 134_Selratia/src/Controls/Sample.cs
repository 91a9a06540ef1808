/*
 * Holds one measured color sample built on Coordinates and grades it against a standard. Three of
 * the four constructors start the sample in the undefined state, and the one taking only Lab and a
 * viewing condition also derives R, G and B. SetState computes a color difference of the chosen
 * DELTA_TYPE from the standard to this sample. It then sorts that difference into passed,
 * borderline or failed by comparing it with the borderline and limit values, and stores the state
 * with a matching display color. For Lab and LCH, the helpers first turn each component difference
 * into one of three fixed scores, so the same thresholds apply.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;
using Constants = Selratia.Domain.Constants;
using LightFactory = Selratia.Computation.Colorimetry.LightFactory;
using DeltaECmcCalculator = Selratia.Computation.Colorimetry.Implementations.DeltaECmcCalculator;
using DeltaE94Calculator = Selratia.Computation.Colorimetry.Implementations.DeltaE94Calculator;

namespace Selratia.Controls;

public class Sample : Coordinates
{
	public static Color COLOR_PASSED = Color.Green;
	public static Color COLOR_FAILED = Color.Red;
	public static Color COLOR_BORDERLINE = Color.Orange;
	public static Color COLOR_UNDEFINED = Color.Gray;

    private static readonly DeltaE2000Calculator DeltaE2000Calculator = new DeltaE2000Calculator();
    /// <summary>
    /// Resolved once when the type is initialized; only the E2000 branch of SetState uses it.
    /// </summary>
    private static readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper = ServiceLocator.ObjectFactory?.Create<IStdIlluminantObserverMapper>();

    public int index;

	private IPassed state;
	private Color color;
	private bool isInactive;

	public Sample()
	{
		index = 0;
		state = Constants.Passed.UNDEFINED;
		color = COLOR_UNDEFINED;
	}

	public Sample(double L, double a, double b, int index, bool specularIncluded, IIlluminantObserver coordCalcCondition, BandpassCorrectedState bandpassCorrected) : base(L, a, b, bandpassCorrected)
	{
        // Lab is converted to LabCh, then to XYZ against the white point of the given illuminant
        // and observer, then to RGB against that same white point.
        IColorCoordLabCh labch = ColorCoordinateCalculator.LabChFromLab(L, a, b);
        IColorCoordXYZxy whitePoint = ColorCoordinateCalculator.GetWhitePoint(
			LightFactory.GetInstance(36, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected));
        IColorCoordRGB rgb = ColorCoordinateCalculator.StandardRGBFromXYZ(ColorCoordinateCalculator.XYZxyFromLabCh(labch, whitePoint), whitePoint);
        R = rgb.R;
		G = rgb.G;
		B = rgb.B;

		this.index = index;
		state = Constants.Passed.UNDEFINED;
		color = COLOR_UNDEFINED;
	}

	public Sample(double L, double a, double b, int R, int G, int B, int index) : base(L, a, b, R, G, B)
	{
		this.index = index;
		state = Constants.Passed.UNDEFINED;
		color = COLOR_UNDEFINED;
	}

	public Sample(ColorCoordinateDS coord, DELTA_TYPE deltaType, int index) : base(coord, deltaType)
	{
		// Unlike the other constructors, this one leaves state at null and color at an empty Color
		// until SetState runs.
		this.index = index;
	}

	public Color Color
	{
		[DebuggerStepThrough] get => color;
	}

	public IPassed State
	{
		[DebuggerStepThrough] get => state;
	}

	public bool IsInactive
	{
		[DebuggerStepThrough] get => isInactive;
		[DebuggerStepThrough] set => isInactive = value;
	}

	/// <summary>
	/// k needs at least two entries for CMC, three for E94 and E2000, and six for Lab and LCH;
	/// fewer makes the indexing throw.
	/// </summary>
	public void SetState(Coordinates std, DELTA_TYPE deltaType, double eLimit, double eBorderLine, double[] k, BandpassCorrectedState bandpassCorrected)
	{
		double dE;

        IColorCoordLabCh coord1 = ColorCoordinateCalculator.LabChFromLab(std.L, std.a, std.b);
        IColorCoordLabCh coord2 = ColorCoordinateCalculator.LabChFromLab(L, a, b);
        // Holds the per-component differences, which only the Lab and LCH branches read.
        IDeltaELabCHResult colorDiff = ColorDifferenceCalculator.DeltaLabCH(coord1, coord2);
        // The ratio of borderline to limit, for example 0.8 / 1.0 = 0.8; GetDelta uses it to
        // narrow each tolerance window.
        double borderlineFactor = eBorderLine / eLimit;
		switch (deltaType)
		{
			case DELTA_TYPE.CMC:
                {
                    dE = DeltaECmcCalculator.CalcCmc(coord1, coord2, k[0], k[1]).DeltaCMC;
                    break;
                }
            case DELTA_TYPE.E94:
                {
                    dE = DeltaE94Calculator.CalcE94(coord1, coord2, k[0], k[1], k[2]).DeltaE94;
					break;
                }
            case DELTA_TYPE.E2000:
				{
                    // E2000 takes its observer from the global settings, not from any parameter.
                    StdIlluminantObserver observer = ColorimetryGlobals.StdIllObs;
                    IlluminantObserver observerCompute = stdIlluminantObserverMapper.ToCompute(observer);
                    dE = DeltaE2000Calculator.Calculate(ColorCoordLabChExtensions.ToLabChDto(coord1, observerCompute), ColorCoordLabChExtensions.ToLabChDto(coord2, observerCompute), k[0], k[1], k[2]).DeltaE2000;
					break;
                }
            case DELTA_TYPE.FMC2:
                {
                    // FMC2 compares in XYZ, so both coordinates are converted against a white
                    // point built from the global observer and illuminant; only bandpassCorrected
                    // comes from the caller.
                    IColorCoordXYZxy whitePoint = ColorCoordinateCalculator.GetWhitePoint(
                            LightFactory.GetInstance(36, (int)ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT, bandpassCorrected));
                    IColorCoordXYZxy xyzxyStd = ColorCoordinateCalculator.XYZxyFromLabCh(coord1, whitePoint);
                    IColorCoordXYZxy xyzxy = ColorCoordinateCalculator.XYZxyFromLabCh(coord2, whitePoint);
                    dE = DeltaEFMC2Calculator.CalcFmc2(xyzxyStd, xyzxy);
                    break;
                }
            case DELTA_TYPE.Lab:
                {
                    double dL = GetDeltaL(colorDiff, k, eLimit, eBorderLine, borderlineFactor);
                    double dA = GetDeltaA(colorDiff, k, eLimit, eBorderLine, borderlineFactor);
                    double dB = GetDeltaB(colorDiff, k, eLimit, eBorderLine, borderlineFactor);
                    // The largest component score wins, so any one component outside its full
                    // window fails the whole sample.
                    dE = Math.Max(dL, Math.Max(dA, dB));
                    break;
                }
            case DELTA_TYPE.LCH:
                {
                    double dL = GetDeltaL(colorDiff, k, eLimit, eBorderLine, borderlineFactor);
                    double dH = GetDeltaH(colorDiff, k, eLimit, eBorderLine, borderlineFactor);
                    double dC = GetDeltaC(colorDiff, k, eLimit, eBorderLine, borderlineFactor);
                    dE = Math.Max(dL, Math.Max(dH, dC));
                    break;
                }
            default:
				{
                    dE = ColorDifferenceCalculator.DeltaCieLab(coord1, coord2);
					break;
				}
		}

		// These two types always end undefined, whatever value the default branch produced for dE.
		if(deltaType is DELTA_TYPE.UNKNOWN or DELTA_TYPE.CIELab)
		{
			state = Constants.Passed.UNDEFINED;
			color = COLOR_UNDEFINED;
			return;
		}

		// A value equal to the borderline still passes, and values up to and including eLimit
		// count as borderline.
		if (dE <= eBorderLine)
		{
			state = Constants.Passed.PASSED;
			color = COLOR_PASSED;
			return;
		} 
		if (dE <= eLimit && dE > eBorderLine)
		{
			state = Constants.Passed.BORDERLINE;
			color = COLOR_BORDERLINE;
			return;
		} 
		if (dE > eLimit)
		{
			state = Constants.Passed.FAILED;
			color = COLOR_FAILED;
			return;
		}
		
		// Reached only when a NaN takes part in the comparisons, because every other dE falls into
		// one of the three ranges above.
		state = Constants.Passed.UNDEFINED;
		color = COLOR_UNDEFINED;
    }

    private static double GetDeltaL(IDeltaELabCHResult colorDiff, double[] k, double eLimit, double eBorderLine, double borderlineFactor)
	{
		// k[0] is negated to form the lower bound, and k[1] is the upper bound.
		return GetDelta(colorDiff.DeltaL, -k[0], k[1], eLimit, eBorderLine, borderlineFactor);
	}

    private static double GetDeltaA(IDeltaELabCHResult colorDiff, double[] k, double eLimit, double eBorderLine, double borderlineFactor)
    {
        return GetDelta(colorDiff.DeltaA, -k[2], k[3], eLimit, eBorderLine, borderlineFactor);
    }

    private static double GetDeltaB(IDeltaELabCHResult colorDiff, double[] k, double eLimit, double eBorderLine, double borderlineFactor)
    {
        return GetDelta(colorDiff.DeltaB, -k[4], k[5], eLimit, eBorderLine, borderlineFactor);
    }

    /// <summary>
    /// For LCH, k[2],k[3] hold the C tolerances and k[4],k[5] the h tolerances.
    /// </summary>
    private static double GetDeltaC(IDeltaELabCHResult colorDiff, double[] k, double eLimit, double eBorderLine, double borderlineFactor)
    {
        return GetDelta(colorDiff.DeltaC, -k[2], k[3], eLimit, eBorderLine, borderlineFactor);
    }

    private static double GetDeltaH(IDeltaELabCHResult colorDiff, double[] k, double eLimit, double eBorderLine, double borderlineFactor)
    {
        // The hue difference uses the same k[4] and k[5] slots that DeltaB uses for Lab.
        return GetDelta(colorDiff.DeltaH, -k[4], k[5], eLimit, eBorderLine, borderlineFactor);
    }

    /// <summary>
    /// Scores one component against its window [lower, upper]: 0 inside the narrowed window, the
    /// midpoint of eLimit and eBorderLine inside the full window, and eLimit + 1 outside it. With
    /// lower -2, upper 2, eLimit 1 and eBorderLine 0.8, the narrowed window is [-1.6, 1.6]. So 1.0
    /// scores 0 (passed), 1.8 scores 0.9 (borderline) and 2.5 scores 2 (failed).
    /// </summary>
    private static double GetDelta(double value, double lower, double upper, double eLimit, double eBorderLine, double borderlineFactor)
    {
        double maxReductionFactor = 1 - borderlineFactor;
        // Each bound moves inward by its own magnitude times (1 - borderlineFactor), so unequal
        // tolerances narrow in proportion.
        double upperLimit = upper - Math.Abs(upper) * maxReductionFactor;
        double lowerLimit = lower + Math.Abs(lower) * maxReductionFactor;
        if (value >= lowerLimit && value <= upperLimit)
        {
            return 0;
        }
        if (value >= lower && value <= upper)
        {
            return (eLimit + eBorderLine) / 2;
        }
		return eLimit + 1;
    }
}
