/*
 * Validates the spectra and numeric inputs of a colour-strength calculation and packs them,
 * unchanged, into one ColorStrengthParametersDto.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Framework.Architecture;

namespace Selratia.Compute.Services.Colorimetry;

public class ColorStrengthParametersBuilder: IColorStrengthParametersBuilder
{
    public ColorStrengthParametersDto Build(ColorDepthEnum targetColorDepthLevel, SpectrumDto stdSpectrum,
        SpectrumDto sampleSpectrum, SpectrumDto whiteBaseSpectrum, IlluminantObserver illuminantObserver, int userWavelength,
        double stdConcentration, double stdThickness, double sampleConcentration, double sampleThickness, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition)
    {
        // The three spectra and the four concentration and thickness values go through
        // Check.ArgumentNullCheck with Build as the caller name; the depth level, observer,
        // wavelength and boundary condition pass through unchecked.
        Check.ArgumentNullCheck(stdSpectrum, nameof(stdSpectrum), nameof(Build));
        Check.ArgumentNullCheck(sampleSpectrum, nameof(sampleSpectrum), nameof(Build));
        Check.ArgumentNullCheck(whiteBaseSpectrum, nameof(whiteBaseSpectrum), nameof(Build));
        Check.ArgumentNullCheck(stdConcentration, nameof(stdConcentration), nameof(Build));
        Check.ArgumentNullCheck(stdThickness, nameof(stdThickness), nameof(Build));
        Check.ArgumentNullCheck(sampleConcentration, nameof(sampleConcentration), nameof(Build));
        Check.ArgumentNullCheck(sampleThickness, nameof(sampleThickness), nameof(Build));

        // Arguments are forwarded in the same order, so the DTO holds exactly what the caller
        // supplied.
        return new ColorStrengthParametersDto(targetColorDepthLevel, stdSpectrum, sampleSpectrum, whiteBaseSpectrum,
            illuminantObserver, userWavelength, stdConcentration, stdThickness, sampleConcentration, sampleThickness,
            kubelkaMunkBoundaryCondition);

    }
}
