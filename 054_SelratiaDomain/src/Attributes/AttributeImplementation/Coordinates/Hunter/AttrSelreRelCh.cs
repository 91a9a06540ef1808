/*
 * Builds one LabChDto from the CIE coordinates and the white point through the injected Hunter
 * calculator. It is the single source that AttrHunterL, AttrHunterA and AttrHunterB each project
 * one component from. Being internal, it is reached directly only within its assembly.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.Hunter;

/// <summary>
/// SelreRel computed from the CIE coordinates and the white point; both must be present.
/// </summary>
internal class AttrSelreRelCh : AttributeCore<LabChDto> , IJobMeasEvalAttr
{
    /// <summary>
    /// Set once by the constructor and dereferenced with the null-forgiving operator in
    /// CalculateValue.
    /// </summary>
    IHunterCoordinateCalculator? hunterCoordinateCalculator;
    private AttrCieCoordinatesDto attrCieCoordinatesDto = null!;
    private AttrWhitePoint attrWhitePoint = null!;

    public AttrSelreRelCh(IHunterCoordinateCalculator hunterCoordinateCalculator)
    {
        this.hunterCoordinateCalculator = hunterCoordinateCalculator;
    }

    /// <summary>
    /// Both inputs are registered with WatchDependencyChanges, not only the coordinates, since the
    /// result needs both.
    /// </summary>
    protected override void InitDependencies()
    {
        attrCieCoordinatesDto = Context.GetOrCreateAttribute<AttrCieCoordinatesDto>();
        WatchDependencyChanges(attrCieCoordinatesDto);
        attrWhitePoint = Context.GetOrCreateAttribute<AttrWhitePoint>();
        WatchDependencyChanges(attrWhitePoint);
    }

    protected override LabChDto CalculateValue()
    {
        var cie = attrCieCoordinatesDto?.Value;
        var whitePoint = attrWhitePoint?.Value;
        // Returning null here, without calling the calculator, is what lets the Hunter component
        // attributes fall back to NaN.
        if (cie is null || whitePoint is null) return null!;

        return hunterCoordinateCalculator!.SelreRelChFromXYZxy(cie, whitePoint);
    }
}
