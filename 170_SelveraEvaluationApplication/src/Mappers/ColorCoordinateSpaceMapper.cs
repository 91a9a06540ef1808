/*
 * Holds a fixed catalogue of the five supported color coordinate spaces. Each space has three
 * attributes carrying a label, an attribute identifier and two allowed value ranges: one for
 * standard illuminants and one for LED illuminants. Callers can list the catalogue, look up one
 * space by its enum value, or validate three coordinate values against it. Validation looks up the
 * space first, picks the range set from the illuminant/observer, and checks the coordinates in the
 * order the attributes are declared.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Extensions;
using Selvera.Evaluation.Common.Exceptions.ManualColorData;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Mappers;

public static class ColorCoordinateSpaceMapper
{
    /// <summary>
    /// Attribute order within each space decides which input coordinate it checks; for Yxy the
    /// first coordinate is Y and the next two are the normalized x and y. C, X and Z allow a wider
    /// LED range than their standard range, and Lab a and b allow -128 to 128 under standard
    /// illuminants but -200 to 200 under LED. L, Y, hue, RGB and the normalized values use the same
    /// range for both.
    /// </summary>
    private static readonly List<ColorCoordinateSpaceDto> AllColorCoordinateSpaces =
    [
        new("LAB", ColorCoordinateSpaceEnum.Lab, [new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.L.DisplayName, AttributeTypeCore.L.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 100.0), new ColorCoordinateSpaceRangeDto(0.0, 100.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.A.DisplayName, AttributeTypeCore.A.AttributeOid, new ColorCoordinateSpaceRangeDto(-128.0, 128.0), new ColorCoordinateSpaceRangeDto(-200.0, 200.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.B.DisplayName, AttributeTypeCore.B.AttributeOid, new ColorCoordinateSpaceRangeDto(-128.0, 128.0), new ColorCoordinateSpaceRangeDto(-200.0, 200.0))]),
        new("LCh", ColorCoordinateSpaceEnum.LCh, [new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.L.DisplayName, AttributeTypeCore.L.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 100.0), new ColorCoordinateSpaceRangeDto(0.0, 100.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.C.DisplayName, AttributeTypeCore.C.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 130.0), new ColorCoordinateSpaceRangeDto(0.0, 200.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.H.DisplayName, AttributeTypeCore.H.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 360.0), new ColorCoordinateSpaceRangeDto(0.0, 360.0))]),
        new("XYZ", ColorCoordinateSpaceEnum.XYZ, [new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.X.DisplayName, AttributeTypeCore.X.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 120.0), new ColorCoordinateSpaceRangeDto(0.0, 200.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.Y.DisplayName, AttributeTypeCore.Y.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 100.0), new ColorCoordinateSpaceRangeDto(0.0, 100.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.Z.DisplayName, AttributeTypeCore.Z.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 140.0), new ColorCoordinateSpaceRangeDto(0.0, 200.0))]),
        new("Yxy", ColorCoordinateSpaceEnum.Yxy, [new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.Y.DisplayName, AttributeTypeCore.Y.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 100.0), new ColorCoordinateSpaceRangeDto(0.0, 100.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.NormalizedX.DisplayName, AttributeTypeCore.NormalizedX.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 1.0), new ColorCoordinateSpaceRangeDto(0.0, 1.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.NormalizedY.DisplayName, AttributeTypeCore.NormalizedY.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 1.0), new ColorCoordinateSpaceRangeDto(0.0, 1.0))]),
        new("RGB", ColorCoordinateSpaceEnum.RGB, [new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.StandardRgbValueR.DisplayName, AttributeTypeCore.StandardRgbValueR.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 255.0), new ColorCoordinateSpaceRangeDto(0.0, 255.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.StandardRgbValueG.DisplayName, AttributeTypeCore.StandardRgbValueG.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 255.0), new ColorCoordinateSpaceRangeDto(0.0, 255.0)), new ColorCoordinateSpaceAttributeDto(AttributeTypeCore.StandardRgbValueB.DisplayName, AttributeTypeCore.StandardRgbValueB.AttributeOid, new ColorCoordinateSpaceRangeDto(0.0, 255.0), new ColorCoordinateSpaceRangeDto(0.0, 255.0))])
    ];

    /// <summary>
    /// Returns the shared static list itself on each call, not a copy.
    /// </summary>
    public static IReadOnlyList<ColorCoordinateSpaceDto> ToColorCoordinateSpaceDtos() => AllColorCoordinateSpaces;

    /// <summary>
    /// A space enum value with no catalogue entry makes FirstOrDefault return null, which becomes
    /// an UnsupportedColorCoordinateSpaceException.
    /// </summary>
    public static ColorCoordinateSpaceDto GetColorCoordinateSpace(ColorCoordinateSpaceEnum colorCoordinateSpace) =>
        AllColorCoordinateSpaces.FirstOrDefault(c => c.ColorCoordinateSpace == colorCoordinateSpace)
        ?? throw new UnsupportedColorCoordinateSpaceException(colorCoordinateSpace.ToString());

    /// <summary>
    /// Throws on the first coordinate outside its range, and the bounds themselves are accepted.
    /// For example, Lab with a = -150 fails under a standard illuminant, whose a range is -128 to
    /// 128, but passes under an LED one, whose range is -200 to 200.
    /// </summary>
    public static void ValidateCoordinateRanges(
        ColorCoordinateSpaceEnum colorCoordinateSpace,
        IlluminantObserverEnum illuminantObserver,
        double coordinate1,
        double coordinate2,
        double coordinate3)
    {
        // An unsupported space throws here before any coordinate is checked.
        var space = GetColorCoordinateSpace(colorCoordinateSpace);
        var isLed = illuminantObserver.IsLedIlluminantObserver();
        var coordinates = new[]
        {
            coordinate1,
            coordinate2,
            coordinate3
        };

        // The loop runs over the attribute count, and every catalogued space has three attributes,
        // matching the three-element coordinates array.
        for (var i = 0; i < space.ColorCoordinateSpaceAttributes.Count; i++)
        {
            var attribute = space.ColorCoordinateSpaceAttributes[i];
            var range = isLed ? attribute.LedIlluminantRange : attribute.StandardIlluminantRange;
            var value = coordinates[i];

            // Strict comparisons make both Min and Max valid values, so L = 100 passes while L =
            // 100.01 throws.
            if (value < range.Min || value > range.Max)
            {
                throw new ColorCoordinateOutOfRangeException($"{attribute.Label} value {value} is outside the allowed range [{range.Min}, {range.Max}].");
            }
        }
    }
}
