/*
 * Declares copying one Measurement, or a read-only collection into a new List, and creating a
 * Measurement from over-white spectra plus capture details.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface INewMeasurementFactory : IEntityFactoryBase<Measurement>
    {
        List<Measurement> Copy(IReadOnlyCollection<Measurement> measurements);
        Measurement Copy(Measurement measurement);
        /// <summary>
        /// creationDate, unitTemperature and humidity may be null, while surfaceTemperature is
        /// passed as a Temperature object.
        /// </summary>
        Measurement Create(IReadOnlyCollection<OverwhiteSpectrum> overwhiteSpectra, string text, DateTime? creationDate, string selratiaUser, 
            Temperature surfaceTemperature, double? unitTemperature, double? humidity, MeasurementExt measurementExt);
    }
}
