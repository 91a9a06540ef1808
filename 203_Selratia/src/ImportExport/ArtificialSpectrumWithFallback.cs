/*
 * Computes a spectrum whose color matches a target Lab, checks it and falls back to a second
 * method if it misses. The primary calculator produces a spectrum, and its color is computed again
 * under the same illuminant, observer and bandpass state. The color difference from the target
 * then decides the outcome. Below 0.01 the spectrum is kept. Otherwise ArtificialSpectrumBo, taken
 * from the service locator, produces the classic spectrum, which is returned with no further
 * check.
 */
using Selratia.Colorimetry;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.ImportExport;

public class ArtificialSpectrumWithFallback
{
    private readonly IArtificialSpectrumCalculator artificialSpectrumCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColibriLoggerSingleton logger;

    public ArtificialSpectrumWithFallback(
        IArtificialSpectrumCalculator artificialSpectrumCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColibriLoggerSingleton logger)
    {
        this.artificialSpectrumCalculator = artificialSpectrumCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.logger = logger;
    }

    /// <summary>
    /// Returns the primary spectrum only when DeltaE &lt; 0.01. For example, a DeltaE of 0.004
    /// keeps it, while 0.02 switches to the classic method.
    /// </summary>
    public double[] GetSmoothArtificialSpectrumWithFallback(
        SpectrumFormat targetSpectrumFormat,
        IColorCoordLabCh targetColor,
        StdIlluminantObserver stdIlluminantObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        StdIlluminant stdIlluminant = stdIlluminantObserver.Illuminant;
        StdObserver stdObserver = stdIlluminantObserver.Observer;
        
        double[] specValArray = artificialSpectrumCalculator.GetArtificialSpectrum(
            targetColor,
            stdIlluminant,
            stdObserver,
            targetSpectrumFormat,
            bandpassCorrected);
        
        // This round trip gives the spectrum's own color, which the DeltaE below compares with the
        // target.
        IColorCoordLabCh artificialSpectrumColor = colorCoordinateCalculator
            .LabChFromSpectrum(specValArray, stdIlluminant, stdObserver, bandpassCorrected);
        logger.DebugFormat("Smooth artificial spectrum color: ({0:00.00}|{1:00.00}|{2:00.00})",
            artificialSpectrumColor.L,
            artificialSpectrumColor.a,
            artificialSpectrumColor.b);

        IDeltaELabCHResult deltaLabCH = colorDifferenceCalculator.DeltaLabCH(targetColor, artificialSpectrumColor);
        // The negated less-than means a NaN DeltaE, which fails every comparison, also triggers
        // the fallback.
        if (!(deltaLabCH.DeltaE < 0.01))
        {
            // The message prints the artificial spectrum's color, not the target, next to the
            // DeltaE.
            logger.InfoFormat(
                "DeltaE for smooth artificial spectrum for ({0:00.00}|{1:00.00}|{2:00.00}) was too large ({3:00.00}), trying with classic method.",
                artificialSpectrumColor.L,
                artificialSpectrumColor.a,
                artificialSpectrumColor.b,
                deltaLabCH.DeltaE);

            // The classic method receives the raw Lab components, the inner observer and
            // illuminant values, a false flag and the point count of the target format.
            double[] classicArtificialSpectrum = ObjectFactory.Create<ArtificialSpectrumBo>()
                .GetSmoothArtificialSpectrumFromLab(
                    targetColor.L,
                    targetColor.a,
                    targetColor.b,
                    stdObserver.Observer,
                    stdIlluminant.Illuminant,
                    false,
                    targetSpectrumFormat.ValuesCount,
                    bandpassCorrected);
            
            // This color is used only for the debug log. No DeltaE check follows, so the classic
            // spectrum is returned even if it also misses the target.
            IColorCoordLabCh artificialSpectrumColorNew =
                colorCoordinateCalculator.LabChFromSpectrum(classicArtificialSpectrum, stdIlluminant,
                    stdObserver, bandpassCorrected);
            logger.DebugFormat("Artificial spectrum color: ({0:00.00}|{1:00.00}|{2:00.00})",
                artificialSpectrumColorNew.L,
                artificialSpectrumColorNew.a,
                artificialSpectrumColorNew.b);
            specValArray = classicArtificialSpectrum;
        }

        return specValArray;
    }
}
