using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selvera.Evaluation.Application.Computation;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Facades;

/// <summary>
/// Builds the <see cref="MeasurementDto"/> handed to the Colibri compute service from the
/// domain <see cref="Spectrum"/> aggregates of an evaluation job, by calling the matching
/// <see cref="MeasurementDto"/> static factory with the spectra's <see cref="MeasurementConditionsDto"/>.
/// </summary>
public static class MeasurementDtoBuilder
{
    /// <summary>
    /// Builds the <see cref="MeasurementDto"/> from the domain spectra split by measurement type.
    /// </summary>
    public static MeasurementDto Build(IReadOnlyList<Spectrum> overWhite, IReadOnlyList<Spectrum> overBlack, string serialNumber, double? gloss)
    {
        // Validation must come first: the branches below index [0] and call OrderSciSce, both of
        // which rely on the counts and SCI/SCE pairing it enforces.
        Validate(overWhite, overBlack);

        var overWhiteDtos = overWhite.Select(s => ToSpectrumDto(s, serialNumber)).ToList();
        var overBlackDtos = overBlack.Select(s => ToSpectrumDto(s, serialNumber)).ToList();

        // Single spectrum: only one over white and at most one over black (never SCI/SCE together).
        if (overWhite.Count == 1)
        {
            // After Validate, over black holds either zero spectra or exactly one here, so index 0
            // is always in range.
            return overBlackDtos.Count == 0
                ? MeasurementDto.CreateSingleOverWhite(overWhiteDtos[0], gloss)
                : MeasurementDto.CreateSingleOverWhiteAndOverBlack(overWhiteDtos[0], overBlackDtos[0], null, gloss);
        }

        // SCI + SCE (validated in Validate): an over white pair and at most one over black pair.
        var (sciOverWhite, sceOverWhite) = OrderSciSce(overWhite, overWhiteDtos);

        if (overBlackDtos.Count == 0)
        {
            return MeasurementDto.CreateSciSceOverWhite(sciOverWhite, sceOverWhite, gloss);
        }

        var (sciOverBlack, sceOverBlack) = OrderSciSce(overBlack, overBlackDtos);
        // The two nulls fill the same optional slot that the single-spectrum overload also leaves
        // null, and gloss is passed once for each pair.
        return MeasurementDto.CreateSciSceOverWhiteAndOverBlack(sciOverWhite, sceOverWhite, sciOverBlack, sceOverBlack, null, null, gloss, gloss);
    }

    /// <summary>
    /// Derives the compute <see cref="SpectrumEvaluationKind"/> from the over white spectra:
    /// a single spectrum whose effective specular component is SCE is evaluated as SCE,
    /// anything else is unset.
    /// </summary>
    public static SpectrumEvaluationKind GetEvaluationKind(IReadOnlyList<Spectrum>? overWhite)
    {
        if (overWhite is { Count: 1 })
        {
            var spectrum = overWhite[0];
            // The effective specular component is used here, while IsSciScePair reads the raw
            // SpecularComponent, so the two checks can classify the same spectrum differently.
            if (spectrum.GetEffectiveSpecularComponent() == SpecularComponentEnum.Sce)
                return SpectrumEvaluationKind.D8Sce;
        }

        // Empty, null, or two-spectrum sets, and a single SCI or unset spectrum, all give Unset.
        return SpectrumEvaluationKind.Default;
    }

    /// <summary>
    /// Derives the compute <see cref="SpectrumEvaluationKind"/> when a job mixes spectra of two
    /// measurement types: the over white spectra determine the kind, falling back to the other
    /// measurement type's over white spectra if they give none.
    /// </summary>
    public static SpectrumEvaluationKind GetEvaluationKind(IReadOnlyList<Spectrum>? overWhite, IReadOnlyList<Spectrum>? otherOverWhite)
    {
        var fromOverWhite = GetEvaluationKind(overWhite);
        // The other set is consulted only when the first yields Unset, so an SCE result from the
        // first set always takes precedence.
        return fromOverWhite == SpectrumEvaluationKind.Default
            ? GetEvaluationKind(otherOverWhite)
            : fromOverWhite;
    }

    /// <summary>
    /// Derives the compute <see cref="SpectrumEvaluationKind"/> from an explicit harmonized
    /// specular component when one is set, falling back to the specular components of the over
    /// white spectra of both measurement types otherwise.
    /// </summary>
    public static SpectrumEvaluationKind GetEvaluationKind(SpecularComponentEnum? component, IReadOnlyList<Spectrum>? overWhite, IReadOnlyList<Spectrum>? otherOverWhite)
        => component switch
        {
            SpecularComponentEnum.Sci => SpectrumEvaluationKind.D8Sci,
            SpecularComponentEnum.Sce => SpectrumEvaluationKind.D8Sce,
            _ => GetEvaluationKind(overWhite, otherOverWhite)
        };

    /// <summary>
    /// Lists the specular components a spectrum set was evaluated with, for diagnostics.
    /// </summary>
    public static IReadOnlyList<SpecularComponentEnum?> GetEvaluationComponents(IReadOnlyList<Spectrum> overWhite)
    {
        // A set with only one spectrum, or two with the same component, is reported as a single
        // null entry rather than an empty list.
        if (!IsSciScePair(overWhite))
        {
            return new SpecularComponentEnum?[] { null };
        }

        return new SpecularComponentEnum?[] { SpecularComponentEnum.Sci, SpecularComponentEnum.Sce };
    }

    /// <summary>
    /// True when a job's over white spectra are an SCI/SCE pair (the dual beam configuration).
    /// </summary>
    private static bool IsSciScePair(IReadOnlyList<Spectrum> overWhite)
        => overWhite.Count == 2
            && overWhite.Any(s => s.SpecularComponent == SpecularComponentEnum.Sci)
            && overWhite.Any(s => s.SpecularComponent == SpecularComponentEnum.Sce);

    /// <summary>
    /// Validates the spectrum set and throws an <see cref="InvalidMeasurementSpectraException"/>
    /// naming the violated precondition:
    /// over white and over black counts match, over white and over black have the same specular
    /// components, and two spectra in a set form a valid SCI/SCE pair (one SCI and one SCE with
    /// their expected geometries).
    /// </summary>
    private static void Validate(IReadOnlyList<Spectrum> overWhite, IReadOnlyList<Spectrum> overBlack)
    {
        if (overWhite.Count == 0)
        {
            throw new InvalidMeasurementSpectraException("At least one over white spectrum is required.");
        }

        if (overWhite.Count > 2)
        {
            throw new InvalidMeasurementSpectraException($"At most two over white spectra (SCI and SCE) are supported, found {overWhite.Count}.");
        }

        // An empty over black set is allowed and means white-only measurement; otherwise counts
        // must match, e.g. two over white with one over black is rejected.
        if (overBlack.Count != 0 && overBlack.Count != overWhite.Count)
        {
            throw new InvalidMeasurementSpectraException($"Over black spectrum count ({overBlack.Count}) must equal the over white spectrum count ({overWhite.Count}).");
        }

        // Components are compared as sets, so counts are not checked here; the count check above
        // guarantees both sides are the same size. Null components count as a value, so two unset
        // over white spectra match two unset over black spectra.
        if (overBlack.Count != 0 && !ComponentsOf(overWhite).SetEquals(ComponentsOf(overBlack)))
        {
            throw new InvalidMeasurementSpectraException("Over white and over black spectra must have the same specular components.");
        }

        // The over black set is checked only when it has two entries; the count check above means
        // it then mirrors the over white pair, and an empty over black set needs no check.
        if (overWhite.Count == 2)
        {
            ValidateSciSce(overWhite, "over white");
            if (overBlack.Count == 2)
            {
                ValidateSciSce(overBlack, "over black");
            }
        }
    }

    private static HashSet<SpecularComponentEnum?> ComponentsOf(IReadOnlyList<Spectrum> spectra)
    {
        var components = new HashSet<SpecularComponentEnum?>();
        // Duplicates collapse into one entry, e.g. SCI, SCE gives {SCI, SCE} and SCI, SCI gives
        // {SCI}.
        foreach (var component in spectra.Select(s => s.SpecularComponent))
        {
            components.Add(component);
        }

        return components;
    }

    /// <summary>
    /// Validates a two-spectrum set (over white or over black): one SCI and one SCE, where the SCI
    /// is measured at geometry d/8 and the SCE at geometry d/0.
    /// </summary>
    private static void ValidateSciSce(IReadOnlyList<Spectrum> spectra, string spectrumLabel)
    {
        var sci = spectra.Where(s => s.SpecularComponent == SpecularComponentEnum.Sci).ToList();
        var sce = spectra.Where(s => s.SpecularComponent == SpecularComponentEnum.Sce).ToList();

        // A second SCI replacing the SCE makes the counts 2 and 0, which fails here before the
        // geometry checks run.
        if (sci.Count != 1 || sce.Count != 1)
        {
            throw new InvalidMeasurementSpectraException($"Two {spectrumLabel} spectra must be exactly one SCI and one SCE.");
        }

        if (sci[0].Geometry != GeometryTypeEnum.D8Sci)
        {
            throw new InvalidMeasurementSpectraException($"The {spectrumLabel} SCI spectrum must have geometry {GeometryTypeEnum.D8Sci}, found {sci[0].Geometry}.");
        }

        if (sce[0].Geometry != GeometryTypeEnum.D8Sce)
        {
            throw new InvalidMeasurementSpectraException($"The {spectrumLabel} SCE spectrum must have geometry {GeometryTypeEnum.D8Sce}, found {sce[0].Geometry}.");
        }
    }

    /// <summary>
    /// Orders a two-spectrum set (one SCI, one SCE) as SCI first, SCE second.
    /// </summary>
    private static (SpectrumDto Sci, SpectrumDto Sce) OrderSciSce(IReadOnlyList<Spectrum> spectra, IReadOnlyList<SpectrumDto> dtos)
    {
        // Validate has already run ValidateSciSce on any two-spectrum set passed here, so exactly
        // one element is SCI; if index 0 is not SCI it must be index 1. Calling this on an
        // unvalidated set would silently pick the wrong order.
        var sciIndex = spectra[0].SpecularComponent == SpecularComponentEnum.Sci ? 0 : 1;
        return (dtos[sciIndex], dtos[1 - sciIndex]);
    }

    /// <summary>
    /// Maps a domain <see cref="Spectrum"/> to the compute <see cref="SpectrumDto"/>, pairing its
    /// legacy reflectance view with the measurement conditions built by
    /// <see cref="SpectrumConditionMapper.ToMeasurementConditionsDto(Spectrum,string)"/>.
    /// Conditions or values the DTO rejects raise <see cref="UnsupportedSpectrumFormatException"/>.
    /// </summary>
    private static SpectrumDto ToSpectrumDto(Spectrum spectrum, string serialNumber)
    {
        // The null-forgiving operator assumes TryLookup recognises every reflectance curve length
        // that reaches this point; an unknown length passes null on to the converter.
        var format = SpectrumFormat.TryLookup(spectrum.ReflectanceCurve.Length)!;
        var values = SpectrumFormatConverter.ConvertToLegacySpectrum(spectrum.ReflectanceCurve, format);
        var measurementConditions = SpectrumConditionMapper.ToMeasurementConditionsDto(spectrum, serialNumber);

        // Only DTO construction is wrapped, so a FluentValidation failure is reported as an
        // unsupported spectrum format; exceptions from the lookup, the converter or the condition
        // mapper propagate unchanged.
        try
        {
            return new SpectrumDto(values, measurementConditions);
        }
        catch (FluentValidation.ValidationException ex)
        {
            throw new UnsupportedSpectrumFormatException(ex.Message, ex);
        }
    }
}
