/*
 * Describes the condition a spectrum was measured under, in a form fit for export: geometry,
 * instrument, format, filter, spectrum type, Oid, aperture, cut-off and band-pass state. Each
 * source has its own constructor, whether a job measurement, its data, a read-only condition or
 * another export condition. Each one maps its source onto the eleven-value constructor, which
 * stores the values and nothing more. GetReadonlySpectrumCondition turns the object back into the
 * read-only condition interface through the nested adapter S. S mostly reads straight through, but
 * it derives the instrument type and the combined filter.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.ImportExport.Dispensing;

public partial class ExportSpectrumCondition : IExportSpectrumCondition
{
    /// <summary>
    /// The measurement data is fetched three times, once per argument. The format comes from the
    /// data's facts spectrum format. The spectrum type is derived from the data's specular geometry
    /// type.
    /// </summary>
    public ExportSpectrumCondition(JobMeasurement jobMeasurement) :
        this(
            jobMeasurement.GetDataAs<AbstractJobMeasurementData>(),
            jobMeasurement.GetDataAs<AbstractJobMeasurementData>().GetFactsSpectrumFormat().ToSpectrumFormat(),
            jobMeasurement.GetDataAs<AbstractJobMeasurementData>().SpecularGeometryType.ToSpectrumType()
        )
    {
    }

    /// <summary>
    /// The condition a job measurement was taken under, read from its data: geometry, instrument,
    /// filter, aperture, cut-off and band-pass state as stored, with the given format and spectrum
    /// type. The condition carries the Oid of the measurement data.
    /// </summary>
    public ExportSpectrumCondition(AbstractJobMeasurementData jobMeasurementData, SpectrumFormat spectrumFormat,
        SpectrumType spectrumType) :
        this(
            jobMeasurementData.SpecularGeometryType.ToSpecularGeometryType(),
            jobMeasurementData.InstrumentSupplier,
            jobMeasurementData.InstrumentTypeId,
            jobMeasurementData.InstrumentSerialNumber,
            spectrumFormat,
            jobMeasurementData.ColorQualityFilterType?.ToFilterTypeCombined().Filter,
            spectrumType,
            jobMeasurementData.Oid,
            jobMeasurementData.Aperture,
            jobMeasurementData.CutOff,
            jobMeasurementData.BandpassCorrectedState.ConvertToSpectrometer()
        )
    {
    }

    /// <summary>
    /// When the source has no instrument type, the wildcard type's id is stored in its place. The
    /// filter comes from TryGetFilterType, so FilterType may end up null.
    /// </summary>
    public ExportSpectrumCondition(IReadonlyCommonSpectrumConditionWithOid spectrumConditionPoco) :
        this(
            spectrumConditionPoco.GetSpecularGeometryType(),
            spectrumConditionPoco.GetInstrumentSupplier(),
            spectrumConditionPoco.GetInstrumentType()?.InstrumentId ?? InstrumentType.Wildcard.InstrumentId,
            spectrumConditionPoco.GetInstrumentSerialNumber(),
            spectrumConditionPoco.GetSpectrumFormat(),
            spectrumConditionPoco.TryGetFilterType(),
            spectrumConditionPoco.GetSpectrumTypeOfMode(),
            spectrumConditionPoco.Oid,
            spectrumConditionPoco.GetAperture(),
            spectrumConditionPoco.GetCutOff(),
            spectrumConditionPoco.GetBandpassCorrectedState()
        )
    {
    }

    /// <summary>
    /// Copies every value unchanged, geometry and Oid included, unlike the SCI/SCE builder, which
    /// overrides the geometry.
    /// </summary>
    public ExportSpectrumCondition(IExportSpectrumCondition exportSpectrumCondition) :
        this(
            exportSpectrumCondition.SpecularGeometryType,
            exportSpectrumCondition.InstrumentSupplier,
            exportSpectrumCondition.InstrumentTypeId,
            exportSpectrumCondition.InstrumentSerialNumber,
            exportSpectrumCondition.SpectrumFormat,
            exportSpectrumCondition.FilterType,
            exportSpectrumCondition.SpectrumType,
            exportSpectrumCondition.Oid,
            exportSpectrumCondition.Aperture,
            exportSpectrumCondition.CutOff,
            exportSpectrumCondition.BandpassCorrected
        )
    {
    }

    /// <summary>
    /// Stores the arguments as given, with no checks. The nullable values may stay null, and
    /// downstream readers have to allow for that.
    /// </summary>
    public ExportSpectrumCondition(
        SpecularGeometryType specularGeometryType,
        string? instrumentSupplier,
        string? instrumentTypeId,
        string? instrumentSerialNumber,
        SpectrumFormat spectrumFormat,
        FilterType? filterType,
        SpectrumType spectrumType,
        Guid oid,
        string? aperture,
        int? cutOff,
        BandpassCorrectedState bandpassCorrected
    )
    {
        SpecularGeometryType = specularGeometryType;
        InstrumentSupplier = instrumentSupplier;
        InstrumentTypeId = instrumentTypeId;
        InstrumentSerialNumber = instrumentSerialNumber;
        SpectrumFormat = spectrumFormat;
        FilterType = filterType;
        SpectrumType = spectrumType;
        Oid = oid;
        Aperture = aperture;
        CutOff = cutOff;
        BandpassCorrected = bandpassCorrected;
    }

    public Guid Oid { get; }
    public SpecularGeometryType SpecularGeometryType { get; }
    public string? InstrumentSupplier { get; }
    public string? InstrumentTypeId { get; }
    public string? InstrumentSerialNumber { get; }
    public SpectrumFormat SpectrumFormat { get; }
    public FilterType? FilterType { get; }
    public SpectrumType SpectrumType { get; }
    public string? Aperture { get; }
    public int? CutOff { get; }
    public BandpassCorrectedState BandpassCorrected { get; }

    public IReadonlyCommonSpectrumConditionWithOid GetReadonlySpectrumCondition()
    {
        return new S(this);
    }

    /// <summary>
    /// A read-through adapter that holds a reference to the wrapped condition rather than copies of
    /// its values.
    /// </summary>
    private class S : IReadonlyCommonSpectrumConditionWithOid
    {
        private readonly IExportSpectrumCondition exportSpectrumCondition;

        public S(IExportSpectrumCondition exportSpectrumCondition)
        {
            this.exportSpectrumCondition = exportSpectrumCondition;
        }

        public SpectrumType GetSpectrumTypeOfMode()
        {
            return exportSpectrumCondition.SpectrumType;
        }

        public SpecularGeometryType GetSpecularGeometryType()
        {
            return exportSpectrumCondition.SpecularGeometryType;
        }

        public SpectrumFormat GetSpectrumFormat()
        {
            return exportSpectrumCondition.SpectrumFormat;
        }

        /// <summary>
        /// This adapter never reports an origin type for an exported condition.
        /// </summary>
        public SpectrumOriginType? GetSpectrumOriginType()
        {
            return null;
        }

        public string? GetInstrumentSupplier()
        {
            return exportSpectrumCondition.InstrumentSupplier;
        }

        /// <summary>
        /// Turns the stored id back into a type. A wildcard id stored by the read-only constructor
        /// round-trips through here.
        /// </summary>
        public InstrumentType GetInstrumentType()
        {
            return InstrumentType.FromIdOrDefault(exportSpectrumCondition.InstrumentTypeId);
        }

        public string? GetInstrumentSerialNumber()
        {
            return exportSpectrumCondition.InstrumentSerialNumber;
        }

        public string? GetAperture()
        {
            return exportSpectrumCondition.Aperture;
        }

        public int? GetCutOff()
        {
            return exportSpectrumCondition.CutOff;
        }

        /// <summary>
        /// The combined filter is derived from the cut-off alone: both the filter lookup and the
        /// cut-off type are given GetCutOff(). The stored FilterType property is not consulted.
        /// </summary>
        public FilterTypeCombined? GetFilterTypeCombined()
        {
            return FilterTypeCombined.TryGetFromFilterAndCutoff(
                FilterType.GetFilterTypeByCode(GetCutOff()),
                FilterCutoffType.FromCutoffOrNull(GetCutOff())
            );
        }

        public BandpassCorrectedState GetBandpassCorrectedState()
        {
            return exportSpectrumCondition.BandpassCorrected;
        }

        public Guid Oid => exportSpectrumCondition.Oid;
    }
}
