/*
 * Builds SpectralCurve objects and, unlike the other factories here, does not extend the entity
 * factory base. Create and CreateOverBlack take identical arguments: name, optional measurement
 * Oid, curve type, spectral and x data arrays, and specular setting.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.Interfaces.Ui.Widgets;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISpectralCurveFactory
{
    SpectralCurve Create(string name, Guid? associatedMeasurementOid, SpectrumCurveType curveType, double[] spectralData,
        double[] xData, SpectralCurveSpecularEnum specular);

    SpectralCurve CreateOverBlack(string name, Guid? associatedMeasurementOid, SpectrumCurveType curveType,
        double[] spectralData, double[] xData, SpectralCurveSpecularEnum specular);
}
