/*
 * Describes one colour shade of a brand item: identity, RGB and CIE values, illuminant and
 * observer, gloss and offset figures, a cutoff setting, plus its custom properties, spectral
 * measurements and tolerances. Every value comes in through the constructor, which copies the
 * arguments into settable properties without converting or validating them.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandItemShadeDto
{
    public BrandItemShadeDto(
        Guid shadeId,
        string? name,
        string? sku,
        string? description,
        int r,
        int g,
        int b,
        double? contrast,
        double? cieL,
        double? cieA,
        double? cieB,
        double? cieC,
        double? cieH,
        string? illuminant,
        int observer,
        List<CustomPropertyDto> customProperties,
        List<BrandItemShadeSpectrumDto> spectrum,
        List<BrandItemShadeToleranceDto> tolerances,
        double? offsetL,
        double? offsetA,
        double? offsetB,
        double? offsetGloss,
        double? gloss60,
        CutoffDtoEnum cutoff
    )
    {
        // R, G and B are stored as given with no range clamp, and the five CIE values are kept
        // independently, so CieC and CieH are not derived from CieA and CieB here.
        ShadeId = shadeId;
        Name = name;
        Sku = sku;
        Description = description;
        R = r;
        G = g;
        B = b;
        Contrast = contrast;
        CieL = cieL;
        CieA = cieA;
        CieB = cieB;
        CieC = cieC;
        CieH = cieH;
        Illuminant = illuminant;
        Observer = observer;
        // The three lists are stored by reference; passing null leaves the property null despite
        // its non-nullable type.
        CustomProperties = customProperties;
        Spectrum = spectrum;
        OffsetL = offsetL;
        OffsetA = offsetA;
        OffsetB = offsetB;
        OffsetGloss = offsetGloss;
        Gloss60 = gloss60;
        Cutoff = cutoff;
        Tolerances = tolerances;
    }

    public Guid ShadeId { get; set; }
    public string? Name { get; set; }
    public string? Sku { get; set; }
    public string? Description { get; set; }
    public int R { get; set; }
    public int G { get; set; }
    public int B { get; set; }
    public double? Contrast { get; set; }
    public double? CieL { get; set; }

    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? CieC { get; set; }
    public double? CieH { get; set; }
    public double? OffsetL { get; set; }
    public double? OffsetA { get; set; }
    public double? OffsetB { get; set; }
    public double? OffsetGloss { get; set; }
    /// <summary>
    /// Illuminant is a free-form string while Observer is an int, so no pairing between them is
    /// enforced here.
    /// </summary>
    public string? Illuminant { get; set; }
    public int Observer { get; set; }
    public double? Gloss60 { get; set; }
    public CutoffDtoEnum Cutoff { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; set; }

    public List<BrandItemShadeSpectrumDto> Spectrum { get; set; }

    public List<BrandItemShadeToleranceDto> Tolerances { get; set; }
}
