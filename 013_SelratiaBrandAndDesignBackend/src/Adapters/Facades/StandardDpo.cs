/*
 * Carries a colour standard's data (CIE values, preview RGB, timestamps, custom properties,
 * spectra, tolerances, illuminant, observer and offsets) and applies two defaults at construction.
 * ToStandardWithBrandItemOidDpo copies every property into the subclass and adds a brand item Oid,
 * and BrandItemShadeMapper reads it to build shade DTOs.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class StandardDpo(Guid oid, Guid? fulltoneSampleOid, string name, double? cieL, double? cieA, double? cieB, double? cieC,
        double? cieH, double? contrast, Rgb previewRgb, 
        DateTime createdAt, DateTime? modifiedAt, double? breakdownLevel, 
        List<CustomPropertyDto> customProperties,
        List<global::Selratia.BrandAndDesign.Backend.Adapters.Facades.SpectrumDpo> spectrum,
        List<global::Selratia.BrandAndDesign.Backend.Adapters.Facades.ToleranceDpo> tolerances,
        string illuminant,
        int observer,
        double? offsetL, double? offsetA, double? offsetB, double? offsetGloss) : IStandardResponseDto 
{

    public Guid Oid { get; } = oid;
    /// <summary>
    /// A null fulltoneSampleOid falls back to the standard's own Oid: given oid A and null,
    /// FulltoneSampleOid reads A.
    /// </summary>
    public Guid FulltoneSampleOid { get; } = fulltoneSampleOid ?? oid;
    public string Name { get; } = name;
    public double? CieL { get; } = cieL;
    public double? CieA { get; } = cieA;
    public double? CieB { get; } = cieB;
    public double? CieC { get; } = cieC;
    public double? CieH { get; } = cieH;
    public double? Contrast { get; } = contrast;
    public Rgb PreviewRgb { get; } = previewRgb;
    public DateTime CreatedAt { get; } = createdAt;
    public DateTime? ModifiedAt { get; } = modifiedAt;
    /// <summary>
    /// A missing breakdown level defaults to 100, so the property is non-nullable; null gives 100,
    /// while 42.5 stays 42.5.
    /// </summary>
    public double BreakdownLevel { get; } = breakdownLevel ?? 100d;
    /// <summary>
    /// From here down the properties have setters and can be replaced after construction; the lists
    /// are held by reference, not copied.
    /// </summary>
    public List<CustomPropertyDto> CustomProperties { get; set; } = customProperties;
    public List<global::Selratia.BrandAndDesign.Backend.Adapters.Facades.SpectrumDpo> Spectrum { get; set; } = spectrum;
    public List<global::Selratia.BrandAndDesign.Backend.Adapters.Facades.ToleranceDpo> Tolerances { get; set; } = tolerances;
    public string Illuminant { get; set; } = illuminant;
    public int Observer { get; set; } = observer;

    public double? OffsetL { get; set; } = offsetL;
    public double? OffsetA { get; set; } = offsetA;
    public double? OffsetB { get; set; } = offsetB;
    public double? OffsetGloss { get; set; } = offsetGloss;

    /// <summary>
    /// Passes the resolved properties rather than raw input, so FulltoneSampleOid and
    /// BreakdownLevel reach the subclass non-null and the base defaults do not apply again; the
    /// lists are passed by reference, so both objects share them.
    /// </summary>
    public static StandardWithBrandItemOidDpo ToStandardWithBrandItemOidDpo(StandardDpo standardDpo, Guid brandItemOid)
    {
        return new StandardWithBrandItemOidDpo(
            standardDpo.Oid,
            standardDpo.FulltoneSampleOid,
            standardDpo.Name,
            standardDpo.CieL,
            standardDpo.CieA,
            standardDpo.CieB,
            standardDpo.CieC,
            standardDpo.CieH,
            standardDpo.Contrast,
            standardDpo.PreviewRgb,
            standardDpo.CreatedAt,
            standardDpo.ModifiedAt,
            standardDpo.BreakdownLevel,
            standardDpo.CustomProperties,
            standardDpo.Spectrum,
            standardDpo.Tolerances,
            standardDpo.Illuminant,
            standardDpo.Observer,
            brandItemOid,
            standardDpo.OffsetL,
            standardDpo.OffsetA,
            standardDpo.OffsetB,
            standardDpo.OffsetGloss
        );
    }
}
