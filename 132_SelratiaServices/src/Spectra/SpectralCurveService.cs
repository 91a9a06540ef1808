/*
 * Builds display curves from raw spectral arrays and finds the y-range of a set of curves. The
 * three public Add methods all call one private method, whose flag picks the factory's Create or
 * CreateOverBlack. Deviation curves always take the over-black path and carry no measurement id.
 * GetMinMaxSpectralValues treats each entry of a curve's Data as a point whose second element is
 * the y value.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;

namespace Selratia.Services.Spectra;

public class SpectralCurveService : ISpectralCurveService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly ISpectralCurveFactory spectralCurveFactory;

    public SpectralCurveService(IColibriLoggerSingleton logger, ISpectrumHelper spectrumHelper, ISpectralCurveFactory spectralCurveFactory)
    {
        this.logger = logger;
        this.spectrumHelper = spectrumHelper;
        this.spectralCurveFactory = spectralCurveFactory;
    }

    /// <summary>
    /// Both bounds are NaN when the list is null or empty, or when no curve contributes a point.
    /// For points with y values 0.2 and 0.8 the bounds are 0.2 and 0.8.
    /// </summary>
    public void GetMinMaxSpectralValues(out double minSpectralValue, out double maxSpectralValue, IList<ISpectralCurve> spectralCurves)
    {
        if (spectralCurves == null || !spectralCurves.Any())
        {
            minSpectralValue = double.NaN;
            maxSpectralValue = double.NaN;
            return;
        }

        // These are sentinels: if they survive the loop, no point was seen, and the final checks
        // turn them into NaN.
        double min = double.MaxValue;
        double max = double.MinValue;

        foreach (ISpectralCurve curve in spectralCurves)
        {
            if (curve.Data == null || !spectralCurves.Any())
            {
                continue;
            }

            foreach (double[] d in curve.Data)
            {
                double y = d[1];
                min = Math.Min(min, y);
                max = Math.Max(max, y);
            }
        }

        minSpectralValue = double.MaxValue.Equals(min) ? double.NaN : min;
        maxSpectralValue = double.MinValue.Equals(max) ? double.NaN : max;
    }

    public void AddSpectralCurvesFromSpectralData(ICollection<ISpectralCurve> spectralCurves, string name, Guid? associatedMeasurementOid, SpectrumCurveType curveType, double[] spectralData, SpectralCurveSpecularEnum specular)
    {
        AddSpectralCurvesFromSpectralData(spectralCurves, name, associatedMeasurementOid, curveType, spectralData, false, specular);
    }

    public void AddOverBlackSpectralCurvesFromSpectralData(ICollection<ISpectralCurve> spectralCurves, string name, Guid? associatedMeasurementOid, SpectrumCurveType curveType, double[] spectralData, SpectralCurveSpecularEnum specular)
    {
        AddSpectralCurvesFromSpectralData(spectralCurves, name, associatedMeasurementOid, curveType, spectralData, true, specular);
    }

    public void AddDeviationCurvesFromSpectralData(ICollection<ISpectralCurve> spectralCurves, string name, double[] spectralData, SpectralCurveSpecularEnum specular)
    {
        // Deviation curves use the fixed Deviation type, have no associated measurement and are
        // built with the over-black factory method.
        AddSpectralCurvesFromSpectralData(spectralCurves, name, null, SpectrumCurveType.Deviation, spectralData, true, specular);
    }

    private void AddSpectralCurvesFromSpectralData(ICollection<ISpectralCurve> spectralCurves, string name, Guid? associatedMeasurementOid, SpectrumCurveType curveType, double[]? spectralData, bool isOverBlack, SpectralCurveSpecularEnum specular)
    {
        // A null array is logged at debug level and nothing is added, so the collection is left
        // unchanged.
        if (spectralData == null)
        {
            logger.DebugFormat("SpectralCurveService: Cannot Add SpectralCurves from SpectralData {0}: spectralData is null", name);
            return;
        }

        // The x values are derived by the spectrum helper from the y array, and both arrays go to
        // the factory together.
        double[] xSpectralData = spectrumHelper.GetXData(spectralData);
        SpectralCurve curve = isOverBlack ? spectralCurveFactory.CreateOverBlack(name, associatedMeasurementOid, curveType, spectralData, xSpectralData, specular) : spectralCurveFactory.Create(name, associatedMeasurementOid, curveType, spectralData, xSpectralData, specular);
        spectralCurves.Add(curve);
    }
}
