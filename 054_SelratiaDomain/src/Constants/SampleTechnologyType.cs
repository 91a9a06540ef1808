/*
 * Represents the sample technologies that have a shared instance, each carrying an int code, its
 * SAMPLE_TECHNOLOGY value, a localized name and a substrate flag. Only instances flagged as
 * substrate technologies enter SubstrateDictionary, and every code- or enum-based lookup reads
 * that dictionary, falling back to null or to DiffuseScatterer. Conversion to
 * ImportExportSampleTechnology covers six enum values. Conversion back accepts only the four
 * values that have declared instances.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class SampleTechnologyType
{
    /// <summary>
    /// Declared above the instances because static initializers run in textual order and the
    /// constructor adds to this dictionary.
    /// </summary>
    private static readonly Dictionary<SAMPLE_TECHNOLOGY, SampleTechnologyType> SubstrateDictionary = [];
    public static readonly SampleTechnologyType DiffuseScatterer = new(SAMPLE_TECHNOLOGY.Diffuse_scatterer, "DIFFUSE_SCATTERER", () => LiteralsResx.DIFFUSE_SCATTERER, true);
    public static readonly SampleTechnologyType UncoatedPaper = new(SAMPLE_TECHNOLOGY.UncoatedPaper, "UNCOATED_PAPER", () => LiteralsResx.UNCOATED_PAPER, true);
    public static readonly SampleTechnologyType MetalMirror = new(SAMPLE_TECHNOLOGY.Metal_mirror, "METAL_MIRROR", () => LiteralsResx.METAL_MIRROR, true);
    public static readonly SampleTechnologyType Transparent = new(SAMPLE_TECHNOLOGY.Transparent, "TRANSPARENT", () => LiteralsResx.TRANSPARENT, true);
    public static readonly SampleTechnologyType[] ALL_SUBSTRATE_TECHNOLOGIES = [DiffuseScatterer, MetalMirror, UncoatedPaper, Transparent];
    public static readonly IList<SampleTechnologyType> ALL_SUBSTRATE_TECHNOLOGIES_LIST = new List<SampleTechnologyType>(ALL_SUBSTRATE_TECHNOLOGIES);

    private SampleTechnologyType(SAMPLE_TECHNOLOGY code, string id, Func<string> literalDelegate, bool isSubstrateTechnology)
    {
        Code = (int)code;
        EnumType = code;
        Id = id;
        LiteralDelegate = literalDelegate;
        IsSubstrateTechnology = isSubstrateTechnology;

        if (isSubstrateTechnology)
        {
            // Dictionary.Add throws on a repeated enum value, failing static initialization. An
            // instance created with the flag false is never found by the lookup methods.
            SubstrateDictionary.Add(code, this);
        }
    }

    [DoNotSerializeToUi]
    public int Code { get; }

    public SAMPLE_TECHNOLOGY EnumType { get; }

    [DoNotSerializeToUi]
    private string Id { get; }

    private Func<string> LiteralDelegate { get; }

    /// <summary>
    /// Name and DisplayName invoke the same delegate on each read; only DisplayName lacks
    /// DoNotSerializeToUi.
    /// </summary>
    [DoNotSerializeToUi]
    public string Name => LiteralDelegate();

    public string DisplayName => LiteralDelegate();

    [DoNotSerializeToUi]
    public bool IsSubstrateTechnology { get; }

    public override string ToString()
    {
        return Name;
    }

    public static SampleTechnologyType Default()
    {
        return DiffuseScatterer;
    }

    /// <summary>
    /// Casting an int to the enum does not validate it. Any code without a registered instance
    /// returns null, including Diffuse_scattering and Metallic_scattering.
    /// </summary>
    public static SampleTechnologyType? GetSampleTechnologyType(int code)
    {
        if (!SubstrateDictionary.TryGetValue((SAMPLE_TECHNOLOGY)code, out var result))
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// A null code and an unregistered code both resolve to DiffuseScatterer through
    /// FromEnumOrDefault.
    /// </summary>
    public static SampleTechnologyType FromCodeOrDefault(int? sampleTechnologyEnum)
    {
        return FromEnumOrDefault(sampleTechnologyEnum is null ? null : (SAMPLE_TECHNOLOGY)sampleTechnologyEnum.Value);
    }

    public static SampleTechnologyType FromEnumOrDefault(SAMPLE_TECHNOLOGY? sampleTechnologyEnum)
    {
        if (!sampleTechnologyEnum.HasValue) return Default();
        if (!SubstrateDictionary.TryGetValue(sampleTechnologyEnum.Value, out var result)) return Default();
        return result;
    }

    public ImportExportSampleTechnology GetImportExportTechnologyType()
    {
        // Includes arms for Diffuse_scattering and Metallic_scattering, although none of the four
        // declared instances carries those values.
        return EnumType switch
        {
            SAMPLE_TECHNOLOGY.Diffuse_scatterer => ImportExportSampleTechnology.DiffuseScatterer,
            SAMPLE_TECHNOLOGY.UncoatedPaper => ImportExportSampleTechnology.UncoatedPaper,
            SAMPLE_TECHNOLOGY.Metal_mirror => ImportExportSampleTechnology.MetalMirror,
            SAMPLE_TECHNOLOGY.Transparent => ImportExportSampleTechnology.Transparent,
            SAMPLE_TECHNOLOGY.Diffuse_scattering => ImportExportSampleTechnology.DiffuseScattering,
            SAMPLE_TECHNOLOGY.Metallic_scattering => ImportExportSampleTechnology.MetallicScattering,
            _ => throw new ArgumentOutOfRangeException(nameof(EnumType), EnumType, typeof(SAMPLE_TECHNOLOGY).ToString())
        };
    }

    public static SampleTechnologyType? From(ImportExportSampleTechnology? sampleTechnology)
    {
        if (sampleTechnology is null) return null;
        // Explicitly handle non-substrate technologies (Diffuse_scattering, Metallic_scattering)
        switch (sampleTechnology)
        {
            case ImportExportSampleTechnology.DiffuseScatterer: return DiffuseScatterer;
            case ImportExportSampleTechnology.UncoatedPaper: return UncoatedPaper;
            case ImportExportSampleTechnology.MetalMirror: return MetalMirror;
            case ImportExportSampleTechnology.Transparent: return Transparent;
            // These two values have no matching SampleTechnologyType, so they throw instead of
            // mapping to a substrate instance.
            case ImportExportSampleTechnology.DiffuseScattering:
            case ImportExportSampleTechnology.MetallicScattering:
                throw new ArgumentOutOfRangeException(nameof(sampleTechnology), sampleTechnology, null);
            default:
                throw new ArgumentOutOfRangeException(nameof(sampleTechnology), sampleTechnology, nameof(ImportExportSampleTechnology));
        }
    }
}
