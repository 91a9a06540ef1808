/*
 * Builds a color preview string by converting the context's XYZ coordinates to sRGB.
 * InitDependencies resolves the XYZ, over-black XYZ, illuminant/observer and over-black spectrum
 * attributes and watches each one for changes, and CalculateValue later reads their current
 * values. When over-black data is present, the preview is built from two coordinate lists instead
 * of one.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrColorPreview : AttributeCore<string?>, IJobMeasEvalAttr
{
    private readonly IRgbCoordinateCalculator rgbCoordinateCalculator;
    private AttrXYZxy? colorCoordXyz;
    private AttrXYZxyOverBlack? colorCoordXyzOverblack;

    private AttrIlluminantObserver? attrIlluminantObserver;
    private AttrSpectrumOverBlack? attrSpectrumOverBlack;

    /// <summary>
    /// The calculator is injected and does every sRGB conversion and preview formatting step for
    /// this attribute.
    /// </summary>
    public AttrColorPreview(IRgbCoordinateCalculator rgbCoordinateCalculator)
    {
        this.rgbCoordinateCalculator = rgbCoordinateCalculator;
    }

    protected override void InitDependencies()
    {
        this.colorCoordXyz = Context.GetOrCreateAttribute<AttrXYZxy>();
        this.colorCoordXyzOverblack = Context.GetOrCreateAttribute<AttrXYZxyOverBlack>();
        this.attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        this.attrSpectrumOverBlack = this.Context.GetOrCreateAttribute<AttrSpectrumOverBlack>();

        // All four attributes are watched, so a change in any one of them, including the
        // over-black inputs, affects this preview.
        WatchDependencyChanges(colorCoordXyz!);
        WatchDependencyChanges(this.colorCoordXyzOverblack);
        WatchDependencyChanges(this.attrIlluminantObserver);
        WatchDependencyChanges(this.attrSpectrumOverBlack);
    }

    protected override string? CalculateValue()
    {
        var xyz = this.colorCoordXyz?.Value;
        // Without an illuminant/observer value or XYZ coordinates there is nothing to convert, so
        // the preview is null.
        if (this.attrIlluminantObserver?.Value == null || xyz == null)
            return null;

        var rgbCoordinatesDto = this.rgbCoordinateCalculator.SRgbFromXyz(xyz);

        // Both the over-black spectrum and the over-black XYZ must be non-null. If only one of
        // them is set, the code falls back to the single-list preview below.
        if (this.attrSpectrumOverBlack?.Value != null && this.colorCoordXyzOverblack?.Value != null)
        {
            var rgbCoordinatesDtoOverBlack = this.rgbCoordinateCalculator.SRgbFromXyz(this.colorCoordXyzOverblack.Value);
            // Each list holds exactly one sRGB entry: the normal coordinates first and the
            // over-black coordinates second.
            return this.rgbCoordinateCalculator.ColorPreview(new List<RGBCoordinatesDto> { rgbCoordinatesDto }, new List<RGBCoordinatesDto> { rgbCoordinatesDtoOverBlack });
        }

        return this.rgbCoordinateCalculator.ColorPreview(new List<RGBCoordinatesDto> { rgbCoordinatesDto });
    }
}
