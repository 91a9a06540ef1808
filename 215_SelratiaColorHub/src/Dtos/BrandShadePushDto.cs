/*
 * Carries one shade of a brand item being pushed: its identity and texts; preview R, G and B;
 * optional CIE L, a, b, C and h with an illuminant string and an observer number; optional L, a, b
 * and gloss offsets; gloss at 60; contrast, cutoff and bandpass state; plus custom properties,
 * spectral measurements and tolerances. All values enter through the one constructor. Its
 * parameter order differs from the property order and places many nullable doubles side by side,
 * so a swapped argument still compiles.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Dtos;

public class BrandShadePushDto
{
    public BrandShadePushDto(Guid shadeId, string name, string sku, string description, int r, int g, int b, double? contrast, double? cieL, double? cieA, double? cieB, double? cieC, double? cieH, string illuminant, int observer, List<CustomPropertyDto> customProperties, List<BrandItemShadeSpectrumPushDto> spectrum, List<BrandItemShadeToleranceDto> tolerances, double? offsetL, double? offsetA, double? offsetB, double? offsetGloss, double? gloss60, CutoffDtoEnum cutoff, HubBandpassCorrectedDtoState? bandpassCorrected)
    {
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
        CustomProperties = customProperties;
        Spectrum = spectrum;
        OffsetL = offsetL;
        OffsetA = offsetA;
        OffsetB = offsetB;
        OffsetGloss = offsetGloss;
        Gloss60 = gloss60;
        Cutoff = cutoff;
        Tolerances = tolerances;
        BandpassCorrected = bandpassCorrected;

    }
    public Guid ShadeId { get; set; }
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// R, G and B are plain ints, and nothing here checks their range.
    /// </summary>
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
    public string Illuminant { get; set; }
    public int Observer { get; set; }
    public double? Gloss60 { get; set; }
    /// <summary>
    /// Cutoff is always present, while BandpassCorrected is nullable and may be absent.
    /// </summary>
    public CutoffDtoEnum Cutoff { get; set; }
    public HubBandpassCorrectedDtoState? BandpassCorrected { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; set; }
    public List<BrandItemShadeSpectrumPushDto> Spectrum { get; set; }
    /// <summary>
    /// Each tolerance carries its own IlluminantObserver code, separate from the shade-level
    /// Illuminant and Observer.
    /// </summary>
    public List<BrandItemShadeToleranceDto> Tolerances { get; set; }
}
