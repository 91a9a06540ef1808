/*
 * One measurement: its key, its facts condition, a default spectrum and all its spectra. It also
 * holds optional readings for gloss, surface temperature and ambient temperature.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface ISingleMeasurementModel
    {
        Guid Oid { get; }
        IFactsCondition FactsCondition { get; }

        double[] GetDefaultSpectrum();

        List<double[]> GetAllSpectra();
        double? Gloss { get; }

        double? SurfaceTemperature { get; }
        double? AmbientTemperature { get; }
    }
}
