/*
 * Computes the color difference between two job measurements for reporting. The constructor
 * converts each measurement's default spectrum to a coordinate, using that measurement's own
 * bandpass-correction state. It then asks the difference calculator for the difference between the
 * first and second coordinates and stores the result. Every difference property reads from that
 * one result. If either measurement is null, the error is logged and the difference of an all-NaN
 * coordinate with itself is stored instead, so the properties stay readable. The metamerism and
 * inconstancy properties have no setter and are never assigned, so they keep their defaults: 0 for
 * doubles and null for nullable values and strings.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Reporting.ColorQuality;

public class JobMeasurementColorDifferenceReport : IColorDifferenceData
{
     
    #region Calculator,Services

    private readonly Framework.Interfaces.IColibriLogger logger = Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger<ColorDifferenceReport>();

    private readonly IColorDifferenceCalculator colorDifferenceCalculator =
        Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IColorDifferenceCalculator>();

    private readonly IColorCoordinateCalculator colorCoordinateCalculator =
        Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IColorCoordinateCalculator>();
    #endregion Calculator,Services

    /// <summary>
    /// Assigned on both constructor paths before any property can read it.
    /// </summary>
    private readonly IColorDifference colorDifference;

    public JobMeasurementColorDifferenceReport(JobMeasurement jobMeasurement1, JobMeasurement jobMeasurement2)
    {
        if (jobMeasurement1 == null || jobMeasurement2 == null)
        {
            logger.Error("Cannot create color difference report, one of the jobMeasurement is null.");
            var mockCoordinate =
                colorCoordinateCalculator.ColorCoordFromLab(double.NaN, double.NaN, double.NaN, BandpassCorrectedState.NotCorrected);
            // The same NaN coordinate is passed as both arguments so that colorDifference is
            // always set, even on the failure path.
            colorDifference = colorDifferenceCalculator.ColorDifference(mockCoordinate, mockCoordinate);
            return;
        }
        var spectrum1 = jobMeasurement1.DefaultSpectrum();
        var spectrum2 = jobMeasurement2.DefaultSpectrum();
        // Each coordinate uses its own measurement's correction state, so two measurements stored
        // with different states are each computed from their own setting.
        var colorCoordinate1 = colorCoordinateCalculator.ColorCoordFromSpectrum(spectrum1,
            jobMeasurement1.GetDataAs<AbstractJobMeasurementData>().BandpassCorrectedState.ConvertToSpectrometer());
        var colorCoordinate2 = colorCoordinateCalculator.ColorCoordFromSpectrum(spectrum2,
            jobMeasurement2.GetDataAs<AbstractJobMeasurementData>().BandpassCorrectedState.ConvertToSpectrometer()); 
        // The first measurement is passed first, matching the constructor's parameter order.
        colorDifference = colorDifferenceCalculator.ColorDifference(colorCoordinate1, colorCoordinate2);
    }
    
    public string Illuminant => colorDifference.Illuminant;

    public int Observer => colorDifference.Observer;

    public double dL => colorDifference.dL;
    public double da => colorDifference.da;
    public double db => colorDifference.db;
    public double dC => colorDifference.dC;

    public double dH => colorDifference.dH;

    public double dE => colorDifference.dE;

    public double CMC => colorDifference.DeltaCMC;

    public double FMC2 => colorDifference.Fmc2;

    public double E94 => colorDifference.E94;

    public double E00 => colorDifference.DeltaE2000;

    public double IndexOfMetamerism { get; }

    public double ColorInconstancyIndex { get; }

    /// <summary>
    /// The Hunter-labelled properties map onto differently named members. dE_Hunter and da_Hunter
    /// read the SelreRel values, while the other three read the HunterDelta values.
    /// </summary>
    public double dE_Hunter => colorDifference.SelreRelDeltaE;
    public double dab_Hunter => colorDifference.HunterDeltaAb;
    public double dL_Hunter => colorDifference.HunterDeltaL;
    public double da_Hunter => colorDifference.SelreRelDeltaA;
    public double db_Hunter => colorDifference.HunterDeltaB;
    public double dX => colorDifference.DeltaX;
    public double dY => colorDifference.DeltaY;
    public double dZ => colorDifference.DeltaZ;
    public double? MetamerismIndex1 { get; }
    public double? MetamerismIndex2 { get; }
    public double? MetamerismIndex3 { get; }
    public string MetamerismIndex1Illuminant { get; }
    public string MetamerismIndex2Illuminant { get; }
    public string MetamerismIndex3Illuminant { get; }

    public int? MetamerismIndex1Observer { get; }

    public int? MetamerismIndex2Observer { get; }

    public int? MetamerismIndex3Observer { get; }
}
