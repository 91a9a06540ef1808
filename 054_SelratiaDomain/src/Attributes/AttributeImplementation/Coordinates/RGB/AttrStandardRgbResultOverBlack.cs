/*
 * Produces the same RGB result as AttrStandardRgbResult, but from the over-black CIE coordinates.
 * It feeds AttCieCoordinatesOverBlack, together with the standard illuminant and observer, into
 * the shared static conversion. A change in any of the three inputs triggers recalculation, and a
 * null input yields the black, in-gamut result from the shared method.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;

public class AttrStandardRgbResultOverBlack : AttributeCore<IColorCoordRGB>, IJobMeasEvalAttr
{
    private readonly IColibriLogger log;
    private readonly IRgbCoordinateCalculator rgbCoordinateCalculator;
    private AttCieCoordinatesOverBlack attCieCoordinatesOverBlack;
    private AttrStdIlluminant attrStdIlluminant;
    private AttrStdObserver attrStdObserver;

    public AttrStandardRgbResultOverBlack(
        IColibriLogger log,
        IRgbCoordinateCalculator rgbCoordinateCalculator)
    {
        this.log = log;
        this.rgbCoordinateCalculator = rgbCoordinateCalculator;
    }

    protected override void InitDependencies()
    {
        // The coordinates come from the over-black attribute instead of AttrCieCoordinatesDto;
        // this is the only input that differs from the standard RGB attribute.
        attCieCoordinatesOverBlack = Context.GetOrCreateAttribute<AttCieCoordinatesOverBlack>();
        WatchDependencyChanges(attCieCoordinatesOverBlack);

        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        WatchDependencyChanges(attrStdIlluminant);

        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        WatchDependencyChanges(attrStdObserver);
    }

    protected override IColorCoordRGB CalculateValue()
    {
        var stdIlluminant = attrStdIlluminant.Value;
        var stdObserver = attrStdObserver.Value;
        var cieCoordinatesDto = attCieCoordinatesOverBlack.Value;

        // Delegating to the static method keeps logging and the empty-result behaviour identical
        // between the two RGB attributes.
        return AttrStandardRgbResult.CalculateColorCoordRgb(rgbCoordinateCalculator, log, stdIlluminant, stdObserver, cieCoordinatesDto);
    }
}
