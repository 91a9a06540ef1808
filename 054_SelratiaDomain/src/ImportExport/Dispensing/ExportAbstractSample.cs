/*
 * Builds the fixed sample data shared by exported samples, from either a stored sample with its
 * measurements or a single job measurement plus an evaluation. It also picks the spectrum
 * measurements that suit a slot. Both source constructors chain into one constructor that sets the
 * fields, and a missing CIE L, a or b becomes NaN. The selection methods turn each export
 * measurement into a read-only view, let AbstractSampleExtensions choose among those views, and
 * map the chosen Oids back onto the export measurements.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.ImportExport.Dispensing;

public abstract class ExportAbstractSample : IExportAbstractSample
{
    /// <summary>
    /// Each stored measurement becomes one ExportMeasurement. The array is built once here, so
    /// later changes to the entity's Measurements do not show in the export.
    /// </summary>
    protected ExportAbstractSample(AbstractSample abstractSample)
        : this(
            abstractSample.Oid,
            abstractSample.Name,
            abstractSample.MyId,
            abstractSample.CreationDate,
            abstractSample.L.GetValueOrDefault(double.NaN),
            abstractSample.a.GetValueOrDefault(double.NaN),
            abstractSample.b.GetValueOrDefault(double.NaN),
            abstractSample.ColorPreview,
            abstractSample.SampleTypeTypeSafe,
            abstractSample.Measurements.Select(i => new ExportMeasurement(i)).ToArray())

    {
    }

    /// <summary>
    /// A job measurement exports as a sample with exactly one measurement, built from itself. Lab
    /// values and preview come from its evaluation under the given IEvaluation, and its Id is
    /// written as a string.
    /// </summary>
    protected ExportAbstractSample(JobMeasurement jobMeasurement, IEvaluation evaluation)
        : this(
            jobMeasurement.Oid,
            jobMeasurement.Name,
            jobMeasurement.Id.ToString(),
            jobMeasurement.CreationDate,
            jobMeasurement.GetOrCreateEvaluation(evaluation).CieL.GetValueOrDefault(double.NaN),
            jobMeasurement.GetOrCreateEvaluation(evaluation).CieA.GetValueOrDefault(double.NaN),
            jobMeasurement.GetOrCreateEvaluation(evaluation).CieB.GetValueOrDefault(double.NaN),
            jobMeasurement.GetOrCreateEvaluation(evaluation).ColorPreview,
            jobMeasurement.GetSampleType(),
            new IExportMeasurement[] { new ExportMeasurement(jobMeasurement) })
    {
    }

    protected ExportAbstractSample(Guid oid, string name, string id, DateTime creationDate,
        double cieL, double cieA, double cieB, string? colorPreview, SampleType sampleType,
        IReadOnlyCollection<IExportMeasurement> measurements)
    {
        Oid = oid;
        Name = name;
        Id = id;
        CreationDate = creationDate;
        CieL = cieL;
        CieA = cieA;
        CieB = cieB;
        ColorPreview = colorPreview;
        SampleType = sampleType;
        Measurements = measurements;
    }

    public double CieL { get; }
    public double CieA { get; }
    public double CieB { get; }
    public string? ColorPreview { get; }
    public Guid Oid { get; }
    public string Name { get; }
    public string Id { get; }
    public DateTime CreationDate { get; }
    /// <summary>
    /// Derived types can set this, unlike the other properties.
    /// </summary>
    public SampleType SampleType { get; protected set; }
    public IReadOnlyCollection<IExportMeasurement> Measurements { get; }

    /// <summary>
    /// Returns the compatible measurements in the order they have in Measurements. A null slot is
    /// passed on as a null slot view.
    /// </summary>
    public IReadOnlyCollection<IExportMeasurement> GetCompatibleSpectrumMeas(IExportSlot? slot,
        IInstrumentTypeService instrumentTypeService)
    {
        var allSpectrumMeas = Measurements;

        var compatible = AbstractSampleExtensions.GetCompatibleSpectrumMeasList(
            allSpectrumMeas.Select(i => i.GetReadonlyMeasurement()), slot?.GetReadonlySlot(),
            instrumentTypeService);

        // Matching back by Oid through a set keeps each lookup constant-time. If two measurements
        // share a compatible Oid, both are returned.
        var compatibleOids = new HashSet<Guid>
            (compatible.Select(i => i.GetOid()));

        //better performance than using find
        return Measurements.Where(i => compatibleOids.Contains(i.Oid)).ToArray();
    }

    /// <summary>
    /// Returns the first measurement whose Oid equals the one found. When none matches, the result
    /// is null.
    /// </summary>
    public IExportMeasurement? GetCompatibleSpectrumMeas(IExportSlot? slot,
        IExportInstrumentType? preferredInstrumentType,
        IInstrumentTypeService instrumentTypeService, ISlotFactory slotFactory)
    {
        var foundOid = AbstractSampleExtensions.FindCompatibleSpectrumMeas(Measurements
                .Select(i => i.GetReadonlyMeasurement()), slot?.GetReadonlySlot(),
            preferredInstrumentType?.GetInstrumentType(), instrumentTypeService, slotFactory);

        return Measurements.FirstOrDefault(i => i.Oid == foundOid);
    }
}
