/*
 * Contract producing a ColorStrengthParametersDto; Build's parameters match that type's
 * constructor in name, type and order, so each argument has a field of the same name.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IColorStrengthParametersBuilder
{
    ColorStrengthParametersDto Build(
        ColorDepthEnum targetColorDepthLevel,
        SpectrumDto stdSpectrum,
        SpectrumDto sampleSpectrum,
        SpectrumDto whiteBaseSpectrum,
        IlluminantObserver illuminantObserver,
        int userWavelength,
        double stdConcentration, double stdThickness,
        double sampleConcentration, double sampleThickness,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition
    );
}
