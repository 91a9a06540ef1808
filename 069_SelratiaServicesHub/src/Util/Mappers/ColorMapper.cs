using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Services.Hub.Util.Abstractions.Enum;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.Services.Hub.Util.Mappers;

/// <summary>
/// Derives colour data from a measured spectrum under one illuminant and observer pair.
/// </summary>
public static class ColorMapper
{
    /// <summary>
    /// Shared static calculators, so every call in the process uses the same instances.
    /// </summary>
    private static readonly CieCoordinateCalculator Calculator = new();

    private static readonly RGBCoordinateCalculator RgbCalculator = new(new ChromaticAdaptationCalculator());

    private static CieCoordinatesDto Calculate(IlluminantObserverDtoEnum illObsDtoEnum, SpectrumDto spectrumDto)
    {
        return Calculator.CalculateFromSpectrum(spectrumDto,
            IlluminantObserverEnumComputeMapper.ToComputeEnum(illObsDtoEnum));
    }

    /// <summary>
    /// The result carries the illuminant and observer it was computed for, since the same spectrum
    /// gives different values under each.
    /// </summary>
    private static SelratiaColorCoordinateDto CalculateCieCoordinates(
        IlluminantObserverDtoEnum illObsDtoEnum, SpectrumDto spectrumDto)
    {
        var colorCoordinates = Calculate(illObsDtoEnum, spectrumDto);
        return new SelratiaColorCoordinateDto(colorCoordinates.L, colorCoordinates.a, colorCoordinates.b,
            colorCoordinates.C, colorCoordinates.h, illObsDtoEnum);
    }

    /// <summary>
    /// Runs the same CIE calculation as the coordinate path, then turns it into integer sRGB for
    /// on-screen display; the chromatic adaptation calculator passed in above is part of that
    /// conversion.
    /// </summary>
    private static SelratiaRgbDto CalculateRgb(IlluminantObserverDtoEnum illObsDtoEnum, SpectrumDto spectrumDto)
    {
        var colorCoordinates = Calculate(illObsDtoEnum, spectrumDto);
        var rgbCoordinates = RgbCalculator.SRgbFromXyz(colorCoordinates);
        return new SelratiaRgbDto(rgbCoordinates.IntR, rgbCoordinates.IntG, rgbCoordinates.IntB);
    }
}
