/*
 * A measurement variant that carries no spectra. List accessors return new empty lists, and
 * single-spectrum accessors return null.
 */
using Selratia.Domain.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataEmpty : AbstractJobMeasurementData
{
    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataEmpty()
    {
    }

    /// <summary>
    /// Not an override; it returns the shared empty array rather than null.
    /// </summary>
    public double[] SpectralData => Array.Empty<double>();

    /// <summary>
    /// Has no setter or initializer, so it always reads null.
    /// </summary>
    protected override int? NumWaveLengths { get; }

    public override List<double[]> GetOnlyOverwhiteSpectra()
    {
        return new List<double[]>();
    }

    public override List<double[]> GetOnlyOverblackSpectra()
    {
        return new List<double[]>();
    }

    public override double[] GetDefaultOverwhiteSpectrum()
    {
        return null;
    }

    public override double[] GetDefaultOverblackSpectrum()
    {
        return null;
    }

    public override double[] GetSciSpectrum()
    {
        return null;
    }

    public override double[] GetSceSpectrum()
    {
        return null;
    }
}
