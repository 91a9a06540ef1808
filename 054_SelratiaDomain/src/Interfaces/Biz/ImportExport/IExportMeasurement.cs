/*
 * Export view of a measurement: a nullable creation date, its spectra and access to the underlying
 * read-only measurement.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportMeasurement
{
    Guid Oid { get; }
    DateTime? CreationDate { get; }

    IReadOnlyCollection<IExportSpectrum> Spectra { get; }

    IReadonlyMeasurement GetReadonlyMeasurement();
}
