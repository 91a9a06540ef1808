/*
 * Builds SpectralCurve values directly through the SpectralCurve constructor rather than an entity
 * base class. The two public methods take the same arguments and differ only in the isOverBlack
 * flag they pass to the private Create that does the construction: false for Create and true for
 * CreateOverBlack.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui.Widgets;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Factories
{
    public class SpectralCurveFactory : ISpectralCurveFactory
    {
        public SpectralCurve Create(
            string name,
            Guid? associatedMeasurementOid,
            SpectrumCurveType curveType,
            double[] spectralData,
            double[] xData,
            SpectralCurveSpecularEnum specular)
        {
            return Create(name, associatedMeasurementOid, curveType, spectralData, xData, false, specular);
        }

        public SpectralCurve CreateOverBlack(
            string name,
            Guid? associatedMeasurementOid,
            SpectrumCurveType curveType,
            double[] spectralData,
            double[] xData,
            SpectralCurveSpecularEnum specular)
        {
            return Create(name, associatedMeasurementOid, curveType, spectralData, xData, true, specular);
        }

        /// <summary>
        /// The double arrays are passed on as IReadOnlyList&lt;double&gt; references, so this
        /// factory makes no copy of the spectral or x data; whether the curve keeps its own copy is
        /// up to the SpectralCurve constructor.
        /// </summary>
        private static SpectralCurve Create(
            string name,
            Guid? associatedMeasurementOid,
            SpectrumCurveType curveType,
            IReadOnlyList<double> spectralData,
            IReadOnlyList<double> xData,
            bool isOverBlack,
            SpectralCurveSpecularEnum specular)
        {
            return new SpectralCurve(
                name,
                associatedMeasurementOid,
                curveType,
                spectralData,
                xData,
                isOverBlack,
                specular);
        }
    }
}
