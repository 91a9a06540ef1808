/*
 * Extends the multiangle variant with a second per-angle list of overblack spectra. That list uses
 * the same 1-based lookup inherited from SpectralDataBySequence. Over-white data and
 * NumWaveLengths still come only from the base list.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataMultiangleOverblack : JobMeasurementDataMultiangle
{
    private List<double[]> spectralDataMultiangleOverblack;

    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataMultiangleOverblack()
    {
    }

    [DeblobbedEntity(PropertyAlias = "SciOB")]
    public List<double[]> SpectralDataMultiangleOverblack
    {
        get => this.spectralDataMultiangleOverblack;
        set => SetValue(ref this.spectralDataMultiangleOverblack, value);
    }

    public override List<double[]> GetOnlyOverblackSpectra()
    {
        return SpectralDataMultiangleOverblack;
    }
    
    /// <summary>
    /// Null resolves to the default sequence and is passed to the int overload. Called with no
    /// argument, it returns the default angle's overblack spectrum, which
    /// GetDefaultOverblackSpectrum relies on.
    /// </summary>
    public double[] GetSpectralDataBySequenceOverblack(int? angleSequence = null)
    {
        return GetSpectralDataBySequenceOverblack(angleSequence ?? SpecularGeometryType.DefaultSequence);
    }

    public double[] GetSpectralDataBySequenceOverblack(int angleSequence)
    {
        return SpectralDataBySequence(angleSequence, SpectralDataMultiangleOverblack);
    }
    
    public override double[] GetDefaultOverblackSpectrum()
    {
        return GetSpectralDataBySequenceOverblack();
    }
}
