/*
 * Adds one overblack spectrum to the single-spectrum variant. The over-white, SCI and SCE
 * behaviour of JobMeasurementDataSingle is unchanged.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataOverblack : JobMeasurementDataSingle
{
    private double[] overblackSpectralData;

    [Obsolete("Please use the IJobMeasurementDataFactory for this!")]
    [JsonConstructor]
    public JobMeasurementDataOverblack()
    {
    }


    [DeblobbedEntity(PropertyAlias = "OvBl")]
    public double[] OverblackSpectralData
    {
        get => this.overblackSpectralData;
        set => SetValue(ref this.overblackSpectralData, value);
    }

    /// <summary>
    /// The list always holds exactly one element, even when OverblackSpectralData is null.
    /// </summary>
    public override List<double[]> GetOnlyOverblackSpectra()
    {
        return new List<double[]> { OverblackSpectralData };
    }

    public override double[] GetDefaultOverblackSpectrum()
    {
        return OverblackSpectralData;
    }
}
