/*
 * Holds one measurement for export as an Oid, an optional creation date and its spectra. It is
 * built from a stored measurement or a job measurement, and it is exposed to the domain's
 * compatibility logic as a read-only measurement view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Biz.ImportExport;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportMeasurement : IExportMeasurement
{
    public ExportMeasurement(Guid oid, DateTime? creationDate, IReadOnlyCollection<IExportSpectrum> spectra)
    {
        CreationDate = creationDate;
        Spectra = spectra;
        Oid = oid;
    }

    /// <summary>
    /// Gives one spectrum per over-white spectrum, each paired with its own over-black spectrum,
    /// which may be null. The condition comes from the over-white spectrum.
    /// </summary>
    public ExportMeasurement(Measurement measurement) : this(
        measurement.Oid,
        measurement.CreationDate,
        measurement.SpectraOverWhite.Select(i => new ExportSingleWhiteAndBlackSpectrum(i, i.OverblackSpectrum))
            .ToArray())
    {
    }

    /// <summary>
    /// A job measurement gives exactly one spectrum: its default over-white and over-black data,
    /// with a condition built from the job measurement itself.
    /// </summary>
    public ExportMeasurement(JobMeasurement jobMeasurement) : this(jobMeasurement.Oid, jobMeasurement.CreationDate,
        new IExportSpectrum[]
        {
            new ExportSingleWhiteAndBlackSpectrum(
                jobMeasurement.GetDataAs<AbstractJobMeasurementData>().GetDefaultOverwhiteSpectrum(),
                jobMeasurement.GetDataAs<AbstractJobMeasurementData>().GetDefaultOverblackSpectrum(),
                new ExportSpectrumCondition(jobMeasurement))
        })
    {
    }

    public Guid Oid { get; }
    public DateTime? CreationDate { get; }
    public IReadOnlyCollection<IExportSpectrum> Spectra { get; }

    public IReadonlyMeasurement GetReadonlyMeasurement()
    {
        return new M(this);
    }

    /// <summary>
    /// Adapter that reads through to the wrapped export measurement on every call, so its Oid and
    /// spectra always match that measurement. GetSpectra builds a new array of read-only spectra
    /// each time it is called.
    /// </summary>
    private class M : IReadonlyMeasurement
    {
        private readonly IExportMeasurement exportMeasurement;

        public M(IExportMeasurement exportMeasurement)
        {
            this.exportMeasurement = exportMeasurement;
        }

        public Guid GetOid() => exportMeasurement.Oid;
        public IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition() => exportMeasurement.GetDefaultSpectrumCondition().GetReadonlySpectrumCondition();
        public DateTime? GetCreationDate() => exportMeasurement.CreationDate;
        public IReadOnlyCollection<IReadonlySpectrum> GetSpectra() =>
            exportMeasurement.Spectra.Select(i => i.GetReadonlySpectrum()).ToArray();
    }
}
