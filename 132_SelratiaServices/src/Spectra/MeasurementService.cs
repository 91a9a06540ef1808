/*
 * Turns a list of over-white spectra into Lab/LCh color coordinates. Spectra whose numeric data is
 * missing are filled in place from their YData strings by the spectrum encrypter, along with any
 * over-black partner. All spectra are then added to a Measurement. Only the measurement's default
 * spectrum feeds the calculation: a light is chosen from it, XYZ/xy is computed under that light,
 * and the result is converted to Lab/LCh against that light's white point.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Spectra;

public class MeasurementService : IMeasurementService
{
    private readonly ISpectrumEncrypter spectrumEncrypter;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;

    public MeasurementService(ISpectrumEncrypter spectrumEncrypter, IColorCoordinateCalculator colorCoordinateCalculator)
    {
        this.spectrumEncrypter = spectrumEncrypter;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
    }

    public IColorCoordLabCh? GetLab(IList<OverwhiteSpectrum> spectra)
    {
        Measurement measurement = new Measurement();

        foreach (OverwhiteSpectrum spectrum in spectra)
        {
            // Only null or empty arrays are converted, so data already present is reused. The
            // over-black partner is converted only together with its over-white spectrum.
            if (spectrum.SpectralData == null || spectrum.SpectralData.Length == 0)
            {
                spectrum.SpectralData = spectrumEncrypter.SpectrumStringToArray(spectrum.YData);

                if (spectrum.OverblackSpectrum != null)
                {
                    spectrum.OverblackSpectrum.SpectralData = spectrumEncrypter.SpectrumStringToArray(spectrum.OverblackSpectrum.YData);
                }
            }
            measurement.AddOverWhiteSpectrum(spectrum);
        }

        OverwhiteSpectrum? defaultSpectrum = measurement.GetDefaultSpectrum();

        // When there is no default spectrum there is nothing to compute, so the result is null.
        if (defaultSpectrum == null)
        {
            return null;
        }

        ILight globalLight = colorCoordinateCalculator.GetGlobalLight(defaultSpectrum);

        IColorCoordXYZxy xyZxy = colorCoordinateCalculator.XYZxyFromSpectrum(defaultSpectrum, globalLight);

        return colorCoordinateCalculator.LabChFromXYZxy(xyZxy, colorCoordinateCalculator.GetWhitePoint(globalLight));
    }
}
