/*
 * Declares spectral curve building. A min/max scan over a curve list returns its values through
 * out parameters. Three Add methods fill a caller-supplied collection with curves derived from a
 * raw double array. The regular and over-black variants also take an optional measurement Oid and
 * a SpectrumCurveType. The deviation variant takes only a name, the data and the specular setting.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.Widgets;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

public interface ISpectralCurveService
{
    void GetMinMaxSpectralValues(out double minSpectralValue, out double maxSpectralValue, IList<ISpectralCurve> spectralCurves);

    void AddSpectralCurvesFromSpectralData(
        ICollection<ISpectralCurve> spectralCurves,
        string name,
        Guid? associatedMeasurementOid,
        SpectrumCurveType curveType,
        double[] spectralData,
        SpectralCurveSpecularEnum specular);

    void AddOverBlackSpectralCurvesFromSpectralData(
        ICollection<ISpectralCurve> spectralCurves,
        string name,
        Guid? associatedMeasurementOid,
        SpectrumCurveType curveType,
        double[] spectralData,
        SpectralCurveSpecularEnum specular);

    void AddDeviationCurvesFromSpectralData(
        ICollection<ISpectralCurve> spectralCurves,
        string name,
        double[] spectralData,
        SpectralCurveSpecularEnum specular);
}
