/*
 * Classifies a sample's color on a 20-step scale of Hazen units by finding the nearest reference
 * color. The static constructor builds one reference L*a*b* color per scale step under the
 * bandpass-corrected C/2° light and stores them in CcArray, in the same order as PtCoUnits. The
 * spectrum overload converts the sample to C/2° coordinates and forwards to the coordinate
 * overload. That overload compares every reference with the injected delta E calculator and
 * returns the scale value of the closest one.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Abstractions.Common;
using Abstractions.Common.Colorimetry;
using Abstractions.Common.Colorimetry.Interfaces;
using Abstractions.Enums;

public class AlphaColorScaleCalculator : IAlphaColorScaleCalculator
{
    private ICieCoordinateCalculator cieCoordinateCalculator;
    private IDeltaECalculator deltaECalculator;

    public AlphaColorScaleCalculator(
        ICieCoordinateCalculator cieCoordinateCalculator,
        IDeltaECalculator deltaECalculator)
    {
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.deltaECalculator = deltaECalculator;
    }

    private static readonly IlluminantObserver IlluminantObserverCTwo = IlluminantObserver.CTwo;
    private static readonly int[] PtCoUnits = [0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 125, 150, 200, 250, 300, 350, 400, 450, 500];

    private const double StockUnits = 500.0;
    private const double StockX = 79.5;
    private const double StockY = 81.4;
    private const double StockZ = 29.7;

    // calculate Lab values for all 20 cc colors
    private static readonly IHasLabCh[] CcArray;

    static AlphaColorScaleCalculator()
    {
        double[] normC2 = LightFactory.GetInstance(IlluminantObserverCTwo, BandpassCorrectedState.Corrected).Norm;
        double xn = normC2[0];
        double yn = normC2[1];
        double zn = normC2[2];

        CcArray = new IHasLabCh[PtCoUnits.Length];

        for (int i = 0; i < PtCoUnits.Length; i++)
        {
            // This is the fraction of the way to the 500-unit stock. For 250 it is 0.5, so each
            // value is the geometric mean of white and stock, e.g. xx = sqrt(xn * 79.5). For 0 the
            // result is the white itself, and for 500 it is exactly the stock value.
            double arg = PtCoUnits[i] / StockUnits;
            // interpolate between 500 Hazen Units = X/Y/Z of CE/C2° = 79.5/81.4/29.7 and 0 Hazen Units = normC2
            double xx = xn * Math.Pow(StockX / xn, arg);
            double yy = yn * Math.Pow(StockY / yn, arg);
            double zz = zn * Math.Pow(StockZ / zn, arg);

            CcArray[i] = CieCoordinateCalculator.LabChFromXYZ(xx, yy, zz, IlluminantObserverCTwo);
        }
    }

    public AlphaColorScaleResultDto CalculateAlphaColorScale(SpectrumDto sampleSpectrum)
    {
        IHasLabCh coordSampleC2 = cieCoordinateCalculator.LabChFromSpectrum(sampleSpectrum, IlluminantObserverCTwo);
        return CalculateAlphaColorScale(coordSampleC2);
    }

    public AlphaColorScaleResultDto CalculateAlphaColorScale(IHasLabCh coordSampleC2)
    {
        // Reference colors exist only for C/2°, so coordinates under any other illuminant/observer
        // are rejected with a plain Exception.
        if (coordSampleC2.IlluminantObserver != IlluminantObserver.CTwo)
        {
            throw new Exception("L*a*b* values needed for C/2°");
        }
        int idx = 0;

        double deltaEMin = Double.MaxValue;

        for (int i = 0; i < PtCoUnits.Length; i++)
        {
            double deltaE = deltaECalculator.Calculate(CcArray[i], coordSampleC2).DeltaE;

            // The strict comparison keeps the earlier, lower scale value on a tie. If no delta E
            // ever compares below the running minimum (e.g. all NaN), idx stays 0 and the result
            // is 0.
            if (deltaE < deltaEMin)
            {
                idx = i;
                deltaEMin = deltaE;
            }
        }

        return new AlphaColorScaleResultDto(PtCoUnits[idx]);
    }
}
