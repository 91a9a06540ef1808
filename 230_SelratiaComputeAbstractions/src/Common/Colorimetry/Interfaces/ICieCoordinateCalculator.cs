/*
 * Contract for converting between colour representations under a given illuminant/observer: from a
 * spectrum to full, XYZxy-only or LabCh-only results, from XYZ, Lab, LCh or Yxy values, and for
 * reading the illuminant's white point.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface ICieCoordinateCalculator
{
    /// <summary>
    /// Returns color coordinates for a specific spectrum.
    /// </summary>
    CieCoordinatesDto CalculateFromSpectrum(SpectrumDto? spectrumDto, IlluminantObserver illuminantObserver);
    
    /// <summary>
    /// Narrower forms of CalculateFromSpectrum for callers that need only one coordinate set; the
    /// spectrum parameter is nullable here too.
    /// </summary>
    XYZxyDto XYZxyFromSpectrum(SpectrumDto? spectrumDto, IlluminantObserver illuminantObserver);
    LabChDto LabChFromSpectrum(SpectrumDto? spectrumDto, IlluminantObserver illuminantObserver);
    

    CieCoordinatesDto CalculateFromXYZ(double cieX, double cieY, double cieZ,
        IlluminantObserver illuminantObserver);

    CieCoordinatesDto CalculateFromLab(double cieL, double cieA, double cieB,
        IlluminantObserver illuminantObserver);

    CieCoordinatesDto CalculateFromLCh(double cieL, double cieC, double cieH,
        IlluminantObserver illuminantObserver);

    LabChDto LabChFromYxy(double cieY, double x, double y, IlluminantObserver illuminantObserver);
    LabChDto LabChFromXYZ(double cieX, double cieY, double cieZ, IlluminantObserver illuminantObserver);

    XYZxyDto GetWhitePoint(IlluminantObserver illuminantObserver);

    LabChDto LabChFromLab(double l, double a, double b, IlluminantObserver illuminantObserver);
}
