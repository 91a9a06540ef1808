/*
 * Computes colorimetric comparisons from spectra using three injected calculators for CIE
 * coordinates, colour difference and chromatic adaptation. IndexOfMetamerism converts the standard
 * and the sample to Lab under two illuminant/observer pairs and measures how differently their
 * colours shift between them. ColorInconstancy compares one spectrum under a reference light with
 * its XYZ under a test light, adapted back to the reference, and returns the injected delta-E
 * calculator's result.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class ColorimetryEngine : IColorimetryEngine
{
    private readonly ICieCoordinateCalculator cieCoordinateCalculator;
    private readonly IDeltaECalculator deltaECalculator;
    private readonly IChromaticAdaptationCalculator chromaticAdaptationCalculator;

    public ColorimetryEngine(
        ICieCoordinateCalculator cieCoordinateCalculator,
        IDeltaECalculator deltaECalculator,
        IChromaticAdaptationCalculator chromaticAdaptationCalculator)
    {
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.deltaECalculator = deltaECalculator;
        this.chromaticAdaptationCalculator = chromaticAdaptationCalculator;
    }

    public double IndexOfMetamerism(
        SpectrumDto targetOverwhiteSpectrum,
        SpectrumDto sampleOverwhiteSpectrum,
        IlluminantObserver illuminantObserver,
        IlluminantObserver illuminantForMetamerism)
    {
        // Four conversions: each spectrum is converted under the main pair and again under the
        // metamerism pair.
        var sampleLab = cieCoordinateCalculator.LabChFromSpectrum(sampleOverwhiteSpectrum, illuminantObserver);
        var sampleLabForMetamerism = cieCoordinateCalculator.LabChFromSpectrum(sampleOverwhiteSpectrum, illuminantForMetamerism);

        var targetLab = cieCoordinateCalculator.LabChFromSpectrum(targetOverwhiteSpectrum, illuminantObserver);
        var targetLabForMetamerism = cieCoordinateCalculator.LabChFromSpectrum(targetOverwhiteSpectrum, illuminantForMetamerism);

        return IndexOfMetamerism(targetLab, targetLabForMetamerism, sampleLab, sampleLabForMetamerism);
    }

    public DeltaELabCHResultDto ColorInconstancy(SpectrumDto spectrum, IlluminantObserver lightRef, IlluminantObserver lightTest)
    {
        var refLab = cieCoordinateCalculator.LabChFromSpectrum(spectrum, lightRef);
        var testXYZ = cieCoordinateCalculator.CalculateFromSpectrum(spectrum, lightTest);
        // The test-light XYZ is adapted to the reference light, so both sides are expressed for
        // the same light before the difference is taken.
        var testAdaptedXYZ = this.chromaticAdaptationCalculator.FullChromaticAdaptation(testXYZ, lightRef);
        return this.deltaECalculator.Calculate(refLab, testAdaptedXYZ);
    }

    /// <summary>
    /// Shifts the standard's first-light values by the sample's change between lights and takes the
    /// Euclidean Lab distance to the standard under the second light. For example, standard L 50 →
    /// 52 and sample L 51 → 54 give 53 against 52, a contribution of 1.
    /// </summary>
    private static double IndexOfMetamerism(IHasLabCh stdLight0, IHasLabCh stdLight1, IHasLabCh sampleLight0, IHasLabCh sampleLight1)
    {
        var measurements = new double[3];
        var standards = new double[3];
        var sum = 0.0;

        standards[0] = stdLight1.L;
        standards[1] = stdLight1.a;
        standards[2] = stdLight1.b;
        measurements[0] = sampleLight1.L - sampleLight0.L + stdLight0.L;
        measurements[1] = sampleLight1.a - sampleLight0.a + stdLight0.a;
        measurements[2] = sampleLight1.b - sampleLight0.b + stdLight0.b;

        for (var i = 0; i < 3; i++)
        {
            var valSum = measurements[i] - standards[i];
            sum += valSum * valSum;
        }

        return Math.Sqrt(sum);
    }
}
