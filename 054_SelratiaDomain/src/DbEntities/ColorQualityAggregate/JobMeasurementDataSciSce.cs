/*
 * Holds a specular-included (SCI) and a specular-excluded (SCE) spectrum from one measurement,
 * plus an optional gloss value. The SCI spectrum is the default over-white spectrum and sets the
 * wavelength count. GetSpectralDataBySpecularType picks one of the two spectra by specular type.
 * Overblack accessors return empty or null here; the overblack subclass fills them in.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataSciSce : AbstractJobMeasurementData
{
    private double[] spectralDataSci;
    private double[] spectralDataSce;
    private double? gloss;

    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataSciSce()
    {
    }

    [DeblobbedEntity(PropertyAlias = "SpSci")]
    public double[] SpectralDataSci
    {
        get => this.spectralDataSci;
        set => SetValue(ref this.spectralDataSci, value);
    }

    [DeblobbedEntity(PropertyAlias = "SpSce")]
    public double[] SpectralDataSce
    {
        get => this.spectralDataSce;
        set => SetValue(ref this.spectralDataSce, value);
    }

    [ModelProperty(PropertyAlias = "Gl")]
    public double? Gloss
    {
        get => this.gloss;
        set => SetValue(ref this.gloss, value);
    }

    /// <summary>
    /// Null when the SCI spectrum is unset; the SCE array is not consulted.
    /// </summary>
    protected override int? NumWaveLengths => SpectralDataSci?.Length;

    /// <summary>
    /// SpIn selects SCI, and Na or SpEx select SCE. Null or any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public double[] GetSpectralDataBySpecularType(
        ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum? specularType)
    {
        return specularType switch
        {
            ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn => SpectralDataSci,
            ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na or ColorQualitySpecularGeometryType
                .ColorQualitySpecularTypeEnum.SpEx => SpectralDataSce,
            _ => throw new ArgumentOutOfRangeException(nameof(specularType))
        };
    }

    public override
        List<double[]> GetOnlyOverwhiteSpectra()
    {
        // Order is fixed, SCI first and then SCE, and either entry may be null.
        return new List<double[]> { SpectralDataSci, SpectralDataSce };
    }

    public override List<double[]> GetOnlyOverblackSpectra()
    {
        return new List<double[]>();
    }

    public override double[] GetDefaultOverwhiteSpectrum()
    {
        return SpectralDataSci;
    }

    public override double[] GetDefaultOverblackSpectrum()
    {
        return null;
    }

    public override double[] GetSciSpectrum()
    {
        return SpectralDataSci;
    }

    public override double[] GetSceSpectrum()
    {
        return SpectralDataSce;
    }
}
