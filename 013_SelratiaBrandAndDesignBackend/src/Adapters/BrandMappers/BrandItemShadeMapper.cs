/*
 * Converts a standard into a brand item shade DTO, filling gaps with fixed values: a null name
 * becomes an empty string, a null PreviewRgb gives 0 for each RGB channel, and a null spectrum
 * list becomes an empty list. SKU and description are always empty, while spectrum and tolerance
 * entries go through their own mappers.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public static class BrandItemShadeMapper
{
    public static BrandItemShadeDto Map(StandardDpo dpo)
    {
        // Tolerances, unlike Spectrum, is enumerated without a null fallback, so it must be
        // non-null here.
        return new BrandItemShadeDto(
            shadeId: dpo.Oid,
            name: dpo.Name ?? "",
            sku: "",
            description: "",
            r: dpo.PreviewRgb?.R ?? 0,
            g: dpo.PreviewRgb?.G ?? 0,
            b: dpo.PreviewRgb?.B ?? 0,
            contrast: dpo.Contrast,
            cieL: dpo.CieL,
            cieA: dpo.CieA,
            cieB: dpo.CieB,
            cieC: dpo.CieC,
            cieH: dpo.CieH,
            illuminant: dpo.Illuminant,
            observer: dpo.Observer,
            customProperties: dpo.CustomProperties,
            spectrum: dpo.Spectrum?.Select(BrandItemShadeSpectrumMapper.Map).ToList() ?? new List<BrandItemShadeSpectrumDto>(),
            tolerances: dpo.Tolerances.Select(BrandItemShadeToleranceMapper.Map).ToList(),
            offsetL: dpo.OffsetL,
            offsetA: dpo.OffsetA,
            offsetB: dpo.OffsetB,
            offsetGloss: dpo.OffsetGloss,
            // A standard carries no gloss or cutoff of its own.
            gloss60: null,
            cutoff: default
        );
    }
}
