/*
 * Turns spectral samples, XYZ, Yxy, Lab or LCh input into the other CIE coordinate sets for a
 * given illuminant and observer. Each public entry point gets a Light from LightFactory and
 * reaches XYZ first. It does this by weighting the spectrum, taking XYZ as given, or inverting
 * Lab. It then derives Lab from XYZ and Light.Norm, chroma and hue from Lab, and chromaticity xy
 * from XYZ. The static helpers keep no state, so the instance methods, the static entry points and
 * the legacy RGB calculator share the same arithmetic. Spectrum-based paths pass the
 * bandpass-correction state to LightFactory, while the others use the overload without it.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;


namespace Selratia.Compute.Services.Colorimetry;

public class CieCoordinateCalculator : ICieCoordinateCalculator
{
    /// <summary>
    /// Delegates to CalculateFromArray, so the DTO's spectral data goes through
    /// LegacySpectrumConverter first, whereas XYZxyFromSpectrum and LabChFromSpectrum weight
    /// SpectralData as it is.
    /// </summary>
    public CieCoordinatesDto CalculateFromSpectrum(SpectrumDto spectrumDto, IlluminantObserver illuminantObserver) => CalculateFromArray(spectrumDto.SpectralData,illuminantObserver, spectrumDto.MeasurementConditions.BandpassCorrected);

    public XYZxyDto XYZxyFromSpectrum(SpectrumDto spectrumDto, IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver, spectrumDto.MeasurementConditions.BandpassCorrected);
        var xYZ = CalculateXyz(spectrumDto.SpectralData, light);
        var xy = CalculateLowerCaseXy(xYZ);
        return new XYZxyDto(xYZ[0], xYZ[1], xYZ[2], xy.x, xy.y, illuminantObserver);
    }

    public LabChDto LabChFromSpectrum(SpectrumDto spectrumDto, IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver, spectrumDto.MeasurementConditions.BandpassCorrected);
        var xyz = CalculateXyz(spectrumDto.SpectralData, light);
        return LabChFromXYZxy(xyz, light, illuminantObserver);
    }

    public CieCoordinatesDto CalculateFromArray(double[] spectrum, IlluminantObserver illuminantObserver, BandpassCorrectedState bandpassCorrected)
    {
        var light = LightFactory.GetInstance(illuminantObserver, bandpassCorrected);
        // CalculateXyz weights the converted array, not the raw input, so the converted array must
        // hold at least 43 samples.
        var spectrumDto = LegacySpectrumConverter.ConvertSpectrum(spectrum);
        var xyz = CalculateXyz(spectrumDto, light);
        var lab = CalculateLab(xyz, light);
        var c = CalculateC(lab);
        var h = CalculateH(c, lab);
        var xy = CalculateLowerCaseXy(xyz);
        return new CieCoordinatesDto(xyz[0], xyz[1], xyz[2], xy.x, xy.y,
            lab[0], lab[1], lab[2], c, h, illuminantObserver);

    }

    public CieCoordinatesDto CalculateFromXYZ(double cieX, double cieY, double cieZ, IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver);
        var xyz = new[] { cieX, cieY, cieZ };
        var lab = CalculateLab(xyz, light);
        var c = CalculateC(lab);
        var h = CalculateH(c, lab);
        var xy = CalculateLowerCaseXy(xyz);
        return new CieCoordinatesDto(xyz[0], xyz[1], xyz[2], xy.x, xy.y, lab[0], lab[1], lab[2], c, h, illuminantObserver);
    }

    public CieCoordinatesDto CalculateFromLab(double cieL, double cieA, double cieB, IlluminantObserver illuminantObserver)
    {
        var lab = new[] { cieL, cieA, cieB };
        // Lab is taken as given, and XYZ is recovered by inverting the Lab transform against the
        // white point of this illuminant/observer.
        var xyz = XyzFromLab(cieL, cieA, cieB, illuminantObserver);
        var c = CalculateC(lab);
        var h = CalculateH(c, lab);
        var xy = CalculateLowerCaseXy(xyz);
        return new CieCoordinatesDto(xyz[0], xyz[1], xyz[2], xy.x, xy.y, lab[0], lab[1], lab[2], c, h, illuminantObserver);
    }

    public CieCoordinatesDto CalculateFromLCh(double cieL, double cieC, double cieH, IlluminantObserver illuminantObserver)
    {
        // The hue in degrees is turned back into a and b, while C and h are returned exactly as
        // passed rather than recomputed from a and b.
        var cieA = CalculateA(cieC, cieH);
        var cieB = CalculateB(cieC, cieH);
        var xyz = XyzFromLab(cieL, cieA, cieB, illuminantObserver);
        var xy = CalculateLowerCaseXy(xyz);
        return new CieCoordinatesDto(xyz[0], xyz[1], xyz[2], xy.x, xy.y, cieL, cieA, cieB, cieC, cieH, illuminantObserver);
    }

    /// <summary>
    /// These explicit interface members forward to the static versions, so interface callers and
    /// static callers run the same code.
    /// </summary>
    LabChDto ICieCoordinateCalculator.LabChFromYxy(double cieY, double x, double y, IlluminantObserver illuminantObserver)
        => LabChFromYxy(cieY, x, y, illuminantObserver);

    LabChDto ICieCoordinateCalculator.LabChFromXYZ(double cieX, double cieY, double cieZ, IlluminantObserver illuminantObserver)
        => LabChFromXYZ(cieX, cieY, cieZ, illuminantObserver);

    public static LabChDto LabChFromYxy(double cieY, double x, double y, IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver);
        var xyz = XYZxyFromYxy(cieY, x, y);
        return LabChFromXYZxy(xyz, light, illuminantObserver);
    }

    public static LabChDto LabChFromXYZ(double cieX, double cieY, double cieZ, IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver);
        var xyz = new[] { cieX, cieY, cieZ };
        var lab = CalculateLab(xyz, light);
        var c = CalculateC(lab);
        var h = CalculateH(c, lab);
        return new LabChDto(lab[0], lab[1], lab[2], c, h, illuminantObserver);
    }

    public XYZxyDto GetWhitePoint(IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver);
        // Norm is the reference white that CalculateLab divides by, so the white point is reported
        // as that XYZ with xy derived from it.
        var x = light.Norm[0];
        var y = light.Norm[1];
        var z = light.Norm[2];
        return XYZxyFromXYZ(x, y, z, illuminantObserver);
    }


    public LabChDto LabChFromLab(double l, double a, double b, IlluminantObserver illuminantObserver)
    {
        var lab = new[] { l, a, b };
        var C = CalculateC(lab);
        return new LabChDto(l, a, b, C, CalculateH(C, lab), illuminantObserver);
    }

    #region Private methods

    /// <summary>
    /// Sums each of the first 43 spectral samples times the matching weight in rows 0, 1 and 2 of
    /// light.Xyz. Both arrays need at least 43 entries, or indexing throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static double[] CalculateXyz(double[] spectrum, Entities.Light light)
    {
        var xyz = new double[3];

        for (var j = 0; j < 43; j++)
        {
            xyz[0] += spectrum[j] * light.Xyz[0][j];
            xyz[1] += spectrum[j] * light.Xyz[1][j];
            xyz[2] += spectrum[j] * light.Xyz[2][j];
        }

        return xyz;
    }

    public static XYZxyDto XYZxyFromXYZ(double cieX, double cieY, double cieZ, IlluminantObserver illuminantObserver)
    {
        var a = cieX + cieY + cieZ;
        // A zero sum, for example black with X=Y=Z=0, gives x=y=0 instead of dividing by zero.
        var divider = a.Equals(0) ? 0 : 1 / a;
        var x = cieX * divider;
        var y = cieY * divider;
        return new XYZxyDto(cieX, cieY, cieZ, x, y, illuminantObserver);
    }

    /// <summary>
    /// Applies the CIELAB f function to each ratio XYZ/Norm: cube root above the threshold, and a
    /// linear segment below it so that very dark values stay finite. Example: XYZ equal to Norm
    /// gives ratios of 1 and f=1, so L=100 and a=b=0.
    /// </summary>
    public static double[] CalculateLab(double[] cieXyz, Entities.Light light)
    {
        var fy = new double[3];
        var lab = new double[3];
        for (var i = 0; i < 3; i++)
        {
            fy[i] = cieXyz[i] / light.Norm[i];
            if (fy[i] > 0.008856451679035631)
            {
                fy[i] = Math.Pow(fy[i], 0.3333333333333333);
            }
            else
            {
                fy[i] = 7.787037037037037 * fy[i] + 0.13793103448275862;
            }
        }

        lab[0] = 116 * fy[1] - 16;
        lab[1] = 500 * (fy[0] - fy[1]);
        lab[2] = 200 * (fy[1] - fy[2]);
        return lab;
    }

    /// <summary>
    /// Converts polar to Cartesian with h in degrees: a = C·cos(h), and CalculateB gives b =
    /// C·sin(h). Example: C=10 and h=90 give a≈0 and b=10.
    /// </summary>
    private static double CalculateA(double cieC, double cieH)
    {
        return cieC * Math.Cos(cieH * (Math.PI / 180));
    }

    private static double CalculateB(double cieC, double cieH)
    {
        return cieC * Math.Sin(cieH * (Math.PI / 180));
    }

    public static double CalculateC(double[] cieLab)
    {
        var cH = cieLab[1] * cieLab[1] + cieLab[2] * cieLab[2];
        // The negated comparison also maps NaN to 0. Example: a=3 and b=4 give 25, so C=5.
        return !(cH > 0) ? 0 : Math.Sqrt(cH);
    }

    public static double CalculateH(double cieC, double[] cieLab)
    {
        // Chroma at or below 1e-9 yields hue 0. Otherwise Atan2(b, a) in degrees is shifted from
        // (-180,180] into [0,360). Example: a=0 and b=-1 give -90, returned as 270.
        var h = Math.Abs(cieC) > 1e-9 ? (180 / Math.PI) * Math.Atan2(cieLab[2], cieLab[1]) : 0.0;
        return h < 0 ? h + 360 : h;
    }

    public static (double x, double y) CalculateLowerCaseXy(double[] cieXyz)
    {
        var a = cieXyz[0] + cieXyz[1] + cieXyz[2];
        var divider = a.Equals(0) ? 0 : 1 / a;
        var x = cieXyz[0] * divider;
        var y = cieXyz[1] * divider;

        return (x, y);
    }

    private static double ReverseTransformation(double value)
    {
        // Inverts CalculateLab's f. The threshold here is f's value at CalculateLab's threshold,
        // values above it are cubed, and values below it undo the linear segment.
        return value > 0.20689655172413793 ? value * value * value : (value - 0.13793103448275862) * 0.12841854934601665;
    }

    private static double[] XYZxyFromYxy(double cieY, double x, double y)
    {

        // Rescales the chromaticity by Y/y, so y must be nonzero. Example: Y=50, x=0.3 and y=0.4
        // give X=37.5 and z=0.3, so Z=37.5.
        var X = (cieY / y) * x;
        var Z = 1 - x - y;
        // A non-positive z = 1 - x - y is clamped to 0, so Z is never negative.
        var Z1 = Z > 0 ? (cieY / y) * Z : 0;

        return new[] { X, cieY, Z1 };
    }

    private static double[] XyzFromLab(double cieL, double cieA, double cieB, IlluminantObserver illuminantObserver)
    {
        var light = LightFactory.GetInstance(illuminantObserver);
        // Example: L=100 and a=b=0 give fy=1, every inverse ratio becomes 1, and the result equals
        // the white point Norm.
        var fy = (cieL + 16) / 116;
        var y = ReverseTransformation(fy);
        var x = ReverseTransformation((cieA / 500) + fy);
        var z = ReverseTransformation(fy - (cieB / 200));

        return new[] { x * light.Norm[0], y * light.Norm[1], z * light.Norm[2] };
    }

    private static LabChDto LabChFromXYZxy(double[] cieXyz, Entities.Light light, IlluminantObserver illuminantObserver)
    {
        var lab = CalculateLab(cieXyz, light);
        var c = CalculateC(lab);
        var h = CalculateH(c, lab);
        return new LabChDto(lab[0], lab[1], lab[2], c, h, illuminantObserver);
    }
    #endregion
}
