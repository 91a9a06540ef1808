/*
 * Turns CIE coordinates from the context into an integer RGB triple with an out-of-gamut flag. It
 * is recalculated whenever the coordinates, the standard illuminant or the standard observer
 * attribute changes. InitDependencies resolves the three input attributes. CalculateValue reads
 * their current values and hands them to the static CalculateColorCoordRgb, which the over-black
 * variant reuses with its own coordinates. A missing input is logged and yields a black, in-gamut
 * result instead of null.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbResult : AttributeCore<IColorCoordRGB>, IJobMeasEvalAttr
{
    private readonly IColibriLogger log;
    private readonly IRgbCoordinateCalculator rgbCoordinateCalculator;
    private AttrCieCoordinatesDto attrCieCoordinatesDto;
    private AttrStdIlluminant attrStdIlluminant;
    private AttrStdObserver attrStdObserver;

    public AttrStandardRgbResult(
        IColibriLogger log,
        IRgbCoordinateCalculator rgbCoordinateCalculator)
    {
        this.log = log;
        this.rgbCoordinateCalculator = rgbCoordinateCalculator;
    }

    protected override void InitDependencies()
    {
        // Watching each dependency ties the recalculation of this value to changes in that input.
        attrCieCoordinatesDto = Context.GetOrCreateAttribute<AttrCieCoordinatesDto>();
        WatchDependencyChanges(attrCieCoordinatesDto);

        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        WatchDependencyChanges(attrStdIlluminant);

        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        WatchDependencyChanges(attrStdObserver);
    }

    protected override IColorCoordRGB CalculateValue()
    {
        var stdIlluminant = attrStdIlluminant.Value;
        var stdObserver = attrStdObserver.Value;
        var cieCoordinates = attrCieCoordinatesDto.Value;

        return CalculateColorCoordRgb(rgbCoordinateCalculator, log, stdIlluminant, stdObserver, cieCoordinates);
    }

    /// <summary>
    /// Shared by both RGB attributes, so their null handling and result shape stay identical.
    /// Illuminant and observer are only checked for presence here; the conversion itself receives
    /// just the coordinates.
    /// </summary>
    internal static IColorCoordRGB CalculateColorCoordRgb(
        IRgbCoordinateCalculator rgbCoordinateCalculator,
        IColibriLogger log,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        CieCoordinatesDto coordinatesDto)
    {
        if (stdIlluminant == null || stdObserver == null)
        {
            log.ErrorFormat("stdIlluminant or stdObserver was null.", Array.Empty<object>());
            return EmptyResult();
        }

        if (coordinatesDto == null)
        {
            log.ErrorFormat("coordinatesDto was null.", Array.Empty<object>());
            return EmptyResult();
        }

        // SRgbFromXyz supplies the integer channels and the gamut flag, which are copied into the
        // private record so callers see only IColorCoordRGB.
        var rgb = rgbCoordinateCalculator.SRgbFromXyz(coordinatesDto);

        return new MyRgb(rgb.IntR, rgb.IntG, rgb.IntB, rgb.IsOutOfGamut);
    }

    /// <summary>
    /// Returned for any missing input as (0, 0, 0) with IsOutOfGamut false, so consumers such as
    /// the B channel attribute read 0 rather than failing on null.
    /// </summary>
    private static IColorCoordRGB EmptyResult()
    {
        return new MyRgb(0, 0, 0, IsOutOfGamut: false);
    }

    /// <summary>
    /// Positional record, so two results with the same channels and flag compare equal.
    /// </summary>
    private record MyRgb(int R, int G, int B, bool IsOutOfGamut) : IColorCoordRGB;
}
