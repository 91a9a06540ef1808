/*
 * Builds a read-only color-coordinate view of one job measurement for reporting. The constructor
 * turns the measurement's default spectrum into a coordinate through the located calculator. Every
 * coordinate property then reads from that single stored coordinate. A null measurement is logged
 * and replaced with an all-NaN Lab coordinate, so readers get NaN values instead of an exception.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Reporting.ColorQuality;

public class JobMeasurementColorCoordinateReport : IColorCoordinateData
{
    #region Calculator,Services

    private readonly Framework.Interfaces.IColibriLogger logger = Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger<ColorDifferenceReport>();

    private readonly IColorCoordinateCalculator colorCoordinateCalculator =
        Abstractions.Factory.ServiceLocator.ObjectFactory
            .Create<IColorCoordinateCalculator>();

    #endregion

    /// <summary>
    /// Set once in the constructor on both paths, before any property can read it.
    /// </summary>
    private readonly IColorCoordinate colorCoordinate;

    public JobMeasurementColorCoordinateReport(JobMeasurement jobMeasurement)
    {
        if (jobMeasurement == null)
        {
            logger.Error("Cannot create color difference report, one of the jobMeasurement is null.");
            // NaN for L, a and b keeps every coordinate property readable. SpectrumData is left
            // null on this path.
            colorCoordinate = colorCoordinateCalculator.ColorCoordFromLab(double.NaN, double.NaN, double.NaN, BandpassCorrectedState.NotCorrected);
            return; 
        }

        var defaultSpectrum = jobMeasurement.DefaultSpectrum();
        // The measurement's own bandpass-correction state is converted to the spectrometer's form,
        // so the coordinate is computed with that measurement's state and not a fixed one.
        colorCoordinate = colorCoordinateCalculator.ColorCoordFromSpectrum(defaultSpectrum,
            jobMeasurement.GetDataAs<AbstractJobMeasurementData>().BandpassCorrectedState.ConvertToSpectrometer());
        // The same default spectrum used for the coordinate is also exposed per wavelength.
        SpectrumData = new SpectrumReport(defaultSpectrum);
    }

    public string Illuminant => colorCoordinate.StdIlluminant;
    public int Observer => colorCoordinate.StdObserver;
    public double L => colorCoordinate.L;
    public double a => colorCoordinate.a;
    public double b => colorCoordinate.b;
    public double C => colorCoordinate.C;
    public double h => colorCoordinate.h;
    public double X => colorCoordinate.X;
    public double Y => colorCoordinate.Y;
    public double Z => colorCoordinate.Z;
    public double x => colorCoordinate.x;
    public double y => colorCoordinate.y;
    public double L_hunter => colorCoordinate.LHunter;
    public double a_hunter => colorCoordinate.aHunter;
    public double b_hunter => colorCoordinate.bHunter;
    public double Contrast => colorCoordinate.Contrast;
    public string Name => string.Empty;
    public ISpectrumData SpectrumData { get; }
}
