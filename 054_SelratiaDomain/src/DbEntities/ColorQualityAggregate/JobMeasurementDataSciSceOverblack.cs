/*
 * Extends the SCI/SCE variant with an overblack spectrum for each specular mode. The overblack
 * selector mirrors the over-white one. The default overblack spectrum is chosen by the instance's
 * SpecularGeometryType.SpecularTypeDatabaseValue, whereas the inherited default over-white
 * spectrum is always SCI.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataSciSceOverblack : JobMeasurementDataSciSce
{
    private double[] spectralDataSciOverblack;
    private double[] spectralDataSceOverblack;

    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataSciSceOverblack()
    {
    }

    [DeblobbedEntity(PropertyAlias = "SciOB")]
    public double[] SpectralDataSciOverblack
    {
        get => this.spectralDataSciOverblack;
        set => SetValue(ref this.spectralDataSciOverblack, value);
    }

    [DeblobbedEntity(PropertyAlias = "SceOB")]
    public double[] SpectralDataSceOverblack
    {
        get => this.spectralDataSceOverblack;
        set => SetValue(ref this.spectralDataSceOverblack, value);
    }

    /// <summary>
    /// Uses the same mapping as GetSpectralDataBySpecularType: SpIn gives the SCI overblack array,
    /// and Na or SpEx give the SCE one. Anything else, including null, throws.
    /// </summary>
    public double[] GetSpectralDataOverblackBySpecularType(
        ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum? specularType)
    {
        return specularType switch
        {
            ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn => SpectralDataSciOverblack,
            ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na or ColorQualitySpecularGeometryType
                .ColorQualitySpecularTypeEnum.SpEx => SpectralDataSceOverblack,
            _ => throw new ArgumentOutOfRangeException(nameof(specularType))
        };
    }

    public override List<double[]> GetOnlyOverblackSpectra()
    {
        // Keeps the SCI-then-SCE order of GetOnlyOverwhiteSpectra, so index positions match
        // between the two lists.
        return new List<double[]> { SpectralDataSciOverblack, SpectralDataSceOverblack };
    }

    /// <summary>
    /// If the geometry's database value is null or not one of the mapped types, this throws instead
    /// of returning null.
    /// </summary>
    public override double[] GetDefaultOverblackSpectrum()
    {
        return GetSpectralDataOverblackBySpecularType(SpecularGeometryType.SpecularTypeDatabaseValue);
    }
}
