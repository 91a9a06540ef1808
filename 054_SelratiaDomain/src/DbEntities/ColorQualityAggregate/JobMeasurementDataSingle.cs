/*
 * Holds a single spectrum and an optional gloss value from one measurement. That spectrum is the
 * only over-white entry and also the default one. Whether it also counts as SCI or SCE depends on
 * the instance's SpecularGeometryType, compared with the D8Sci and D8Sce geometries. No overblack
 * data is stored here; JobMeasurementDataOverblack adds it.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataSingle : AbstractJobMeasurementData
{
    private double[] spectralData;
    private double? gloss;

    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataSingle()
    {
    }

    [DeblobbedEntity(PropertyAlias = "SpDa")]
    public double[] SpectralData
    {
        get => this.spectralData;
        set => SetValue(ref this.spectralData, value);
    }

    [ModelProperty(PropertyAlias = "Gl")]
    public double? Gloss
    {
        get => this.gloss;
        set => SetValue(ref this.gloss, value);
    }

    protected override int? NumWaveLengths => SpectralData?.Length;

    public override List<double[]> GetOnlyOverwhiteSpectra()
    {
        // Wrapped even when SpectralData is null, so the list always has one entry.
        return new List<double[]> { SpectralData };
    }

    public override List<double[]> GetOnlyOverblackSpectra()
    {
        return new List<double[]>();
    }

    public override double[] GetDefaultOverwhiteSpectrum()
    {
        return SpectralData;
    }

    public override double[] GetDefaultOverblackSpectrum()
    {
        return null;
    }

    /// <summary>
    /// Returns the spectrum only when the geometry is D8Sci; any other geometry gets null.
    /// </summary>
    public override double[] GetSciSpectrum()
    {
        if (SpecularGeometryType != ColorQualitySpecularGeometryType.D8Sci)
        {
            return null;
        }

        return SpectralData;
    }

    /// <summary>
    /// Mirrors GetSciSpectrum for D8Sce, so a geometry that is neither D8Sci nor D8Sce gets null
    /// from both methods.
    /// </summary>
    public override double[] GetSceSpectrum()
    {
        if (SpecularGeometryType != ColorQualitySpecularGeometryType.D8Sce)
        {
            return null;
        }

        return SpectralData;
    }
}
