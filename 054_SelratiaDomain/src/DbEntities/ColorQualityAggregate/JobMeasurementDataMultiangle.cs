/*
 * Stores one spectrum per measurement angle as a list of arrays, all treated as over-white data.
 * Angles are addressed by a 1-based sequence number, which SpectralDataBySequence checks against
 * the list length before indexing. The default angle comes from
 * SpecularGeometryType.DefaultSequence. Here the overblack, SCI and SCE accessors return nothing;
 * the overblack subclass overrides the overblack ones.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataMultiangle : AbstractJobMeasurementData
{
    private List<double[]> spectralDataMultiangle;

    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataMultiangle()
    {
    }

    [DeblobbedEntity(PropertyAlias = "SpSci")]
    public List<double[]> SpectralDataMultiangle
    {
        get => this.spectralDataMultiangle;
        set => SetValue(ref this.spectralDataMultiangle, value);
    }

    protected override int? NumWaveLengths
    {
        get
        {
            // An unset list throws here. An empty list passes this check and then fails on index
            // 0.
            if (SpectralDataMultiangle == null)
            {
                throw new System.InvalidOperationException("SpectralDataMultiangle is not defined yet.");
            }

            // The first angle's length is used as the wavelength count for the whole measurement.
            return SpectralDataMultiangle[0].Length;
        }
    }

    public override List<double[]> GetOnlyOverwhiteSpectra()
    {
        return SpectralDataMultiangle;
    }

    public override List<double[]> GetOnlyOverblackSpectra()
    {
        return new List<double[]>();
    }

    public override double[] GetDefaultOverwhiteSpectrum()
    {
        return GetSpectralDataBySequence(SpecularGeometryType.DefaultSequence);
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

    /// <summary>
    /// A null sequence falls back to the default angle before the range check.
    /// </summary>
    public double[] GetSpectralData(int? angleSequence)
    {
        return GetSpectralDataBySequence(angleSequence ?? SpecularGeometryType.DefaultSequence);
    }

    public double[] GetSpectralDataBySequence(int angleSequence)
    {
        return SpectralDataBySequence(angleSequence, this.SpectralDataMultiangle);
    }

    /// <summary>
    /// Sequence is 1-based: with 3 angles, 1 to 3 map to indexes 0 to 2, and 0 or 4 throws
    /// InvalidOperationException. A null list fails at Count before the check is reached.
    /// </summary>
    protected double[] SpectralDataBySequence(int angleSequence, List<double[]> dataMultiangle)
    {
        if (angleSequence < 1 || angleSequence > dataMultiangle.Count)
        {
            throw new InvalidOperationException(
                $"Invalid '{nameof(angleSequence)}' given, was '{angleSequence}'.");
        }

        return dataMultiangle[angleSequence - 1];
    }
}
