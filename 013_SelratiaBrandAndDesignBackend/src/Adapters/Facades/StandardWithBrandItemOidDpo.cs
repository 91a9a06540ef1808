/*
 * A StandardDpo tagged with the Oid of the brand item it belongs to. Every other argument is
 * forwarded to the base constructor, so the same defaults apply: a null fulltoneSampleOid becomes
 * oid and a null breakdownLevel becomes 100. StandardDpo.ToStandardWithBrandItemOidDpo builds one
 * from an existing standard.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class StandardWithBrandItemOidDpo(
    Guid oid,
    Guid? fulltoneSampleOid,
    string name,
    double? cieL,
    double? cieA,
    double? cieB,
    double? cieC,
    double? cieH,
    double? contrast,
    Rgb previewRgb,
    DateTime createdAt,
    DateTime? modifiedAt,
    double? breakdownLevel,
    List<CustomPropertyDto>? customProperties,
    List<SpectrumDpo>? spectrum,
    List<ToleranceDpo>? tolerances,
    string illuminant,
    int observer,
    Guid brandItemOid,
    double? offsetL,
    double? offsetA,
    double? offsetB,
    double? offsetGloss) : StandardDpo(oid, fulltoneSampleOid, name, cieL, cieA, cieB, cieC, cieH, contrast, previewRgb,
    createdAt, modifiedAt, breakdownLevel, customProperties, spectrum, tolerances, illuminant, observer, offsetL, offsetA, offsetB, offsetGloss)
{
    public Guid BrandItemOid { get; } = brandItemOid;
}
