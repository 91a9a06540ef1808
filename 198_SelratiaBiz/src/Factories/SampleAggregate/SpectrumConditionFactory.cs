/*
 * Builds SpectrumCondition entities that describe how a spectrum was measured: format, geometry,
 * specular type, origin, instrument, aperture, UV cutoff and bandpass state. It also converts
 * conditions to and from facts-condition objects. Every overload that starts from typed values
 * ends in CreateInternal, which turns those values into stored numbers and strings and maps
 * wildcard instances to zero, empty or null. The overloads taking a filter then overwrite CutOff
 * through SetCutoff. Clone and Copy of an existing entity instead copy the stored fields through
 * Set; Copy passes the source Oid to the base Create, while Clone does not.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System;

namespace Selratia.Biz.Factories.SampleAggregate;

public partial class SpectrumConditionFactory : EntityFactoryBase<SpectrumCondition>, ISpectrumConditionFactory
{
    /// <summary>
    /// The specular geometry is split into geometry and specular type, and the stored cutoff goes
    /// straight into CutOff without any filter calculation.
    /// </summary>
    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Clone(IReadonlyCommonSpectrumCondition spectrumConditionPoco)
    {
        return CreateInternal(
            spectrumConditionPoco.GetSpectrumFormat(),
            spectrumConditionPoco.GetSpecularGeometryType().GetGeometryType(),
            spectrumConditionPoco.GetSpecularGeometryType().GetSpecularType(),
            spectrumConditionPoco.GetSpectrumOriginType(),
            spectrumConditionPoco.GetInstrumentType(),
            spectrumConditionPoco.GetInstrumentSerialNumber(),
            spectrumConditionPoco.GetAperture(),
            spectrumConditionPoco.GetCutOff(),
            spectrumConditionPoco.GetBandpassCorrectedState());
    }

    //Note: FilterType is not defined here on purpose.
    //instead of FilterType cutOff should be a passed a Cutoff value.
    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Create(
        SpectrumFormat spectrumFormat,
        SpecularGeometryType specularGeometryType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        int? uvCutoff,
        BandpassCorrectedState? bandpassCorrectedState)
    {
        // Without a filter, uvCutoff is stored directly as CutOff, and null stays null.
        return CreateInternal(
            spectrumFormat,
            specularGeometryType.GetGeometryType(),
            specularGeometryType.GetSpecularType(),
            origin,
            instrument,
            serialNumber,
            aperture,
            uvCutoff,
            bandpassCorrectedState
        );
    }

    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Create(
        SpectrumFormat spectrumFormat,
        SpecularGeometryType specularGeometryType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        FilterType filter,
        FilterCutoffType filterCutoff,
        int? uvCutoff,
        BandpassCorrectedState? bandpassCorrectedState)
    {
        SpectrumCondition ret = CreateInternal(
            spectrumFormat,
            specularGeometryType.GetGeometryType(),
            specularGeometryType.GetSpecularType(),
            origin,
            instrument,
            serialNumber,
            aperture,
            uvCutoff,
            bandpassCorrectedState
        );

        // This replaces the CutOff that CreateInternal just stored with FilterType.GetCutoff; a
        // null uvCutoff becomes an adjustment of 0.
        SetCutoff(filter, filterCutoff, uvCutoff.GetValueOrDefault(), ret);

        return ret;
    }

    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Create(
        SpectrumFormat spectrumFormat,
        GeometryType geometry,
        SpecularType? specularType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        FilterType filter,
        FilterCutoffType filterCutoff,
        int? uvCutoff,
        BandpassCorrectedState? bandpassCorrectedState)
    {
        // Null is passed for the cutoff because SetCutoff below assigns CutOff anyway.
        var ret = CreateInternal(
            spectrumFormat,
            geometry,
            specularType,
            origin,
            instrument,
            serialNumber,
            aperture,
            null,
            bandpassCorrectedState
        );

        SetCutoff(filter, filterCutoff, uvCutoff.GetValueOrDefault(), ret);

        return ret;
    }

    private global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition CreateInternal(
        SpectrumFormat spectrumFormat,
        GeometryType geometry,
        SpecularType? specularType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        int? cutoff,
        BandpassCorrectedState? bandpassCorrectedState)
    {
        SpectrumCondition ret = Create();

        // ReferenceEquals means only the shared Wildcard instance counts; any other format object,
        // even one with equal values, has its FirstValue, Step and ValuesCount stored.
        ret.FirstValue = ReferenceEquals(spectrumFormat, SpectrumFormat.Wildcard) ? 0 : spectrumFormat.FirstValue;
        ret.Step = ReferenceEquals(spectrumFormat, SpectrumFormat.Wildcard) ? 0 : spectrumFormat.Step;
        ret.ValuesCount = ReferenceEquals(spectrumFormat, SpectrumFormat.Wildcard) ? 0 : spectrumFormat.ValuesCount;
        // The units work the other way round from the other fields: null for the wildcard and an
        // empty string for a concrete format.
        ret.XUnit = ReferenceEquals(spectrumFormat, SpectrumFormat.Wildcard) ? null : "";
        ret.YUnit = ReferenceEquals(spectrumFormat, SpectrumFormat.Wildcard) ? null : "";

        // A wildcard geometry stores an empty Mode and Geometry; otherwise Mode comes from the
        // geometry's spectrum type and Geometry from its code.
        ret.Mode = ReferenceEquals(geometry, GeometryType.Wildcard) ? "" : geometry.SpectrumType.Type;
        ret.Geometry = ReferenceEquals(geometry, GeometryType.Wildcard) ? "" : geometry.Code;
        // A null specular type is stored like the wildcard instance, as an empty string.
        ret.Specular = ReferenceEquals(specularType, SpecularType.Wildcard) || specularType is null ? "" : specularType.SpecularTypeCode;


        // A concrete origin is stored by its ToString text.
        ret.Origin = ReferenceEquals(origin, SpectrumOriginType.Wildcard) ? "" : origin.ToString();

        if (ReferenceEquals(instrument, InstrumentType.Wildcard))
        {
            ret.InstrumentSupplier = null;
            // The wildcard keeps the wildcard's own InstrumentId rather than null, and the serial
            // number argument is dropped.
            ret.InstrumentType = InstrumentType.Wildcard.InstrumentId;
            ret.InstrumentSerialNumber = null;
        }
        else
        {
            // A null instrument leaves supplier and type null but still stores the given serial
            // number.
            ret.InstrumentSupplier = instrument?.InstrumentSupplier;
            ret.InstrumentType = instrument?.InstrumentId;
            ret.InstrumentSerialNumber = serialNumber;
        }

        ret.OriginInfo = "";

        // A null aperture is stored as an empty string, matching what Set does when copying.
        ret.Aperture = aperture ?? "";
        ret.CutOff = cutoff;
        // The spectrometer bandpass state is converted to the stored representation; a null
        // argument still goes through the conversion.
        ret.BandpassCorrectedState = bandpassCorrectedState.ConvertToSpecify();

        return ret;
    }

    private static void SetCutoff(FilterType filter, FilterCutoffType filterCutoff, int uvAdjustment, SpectrumCondition destination)
    {
        destination.CutOff = FilterType.GetCutoff(filter, filterCutoff, uvAdjustment);
    }

    /// <summary>
    /// Clone uses the parameterless base Create, so, unlike Copy below, the result does not take
    /// the source Oid.
    /// </summary>
    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Clone(SpectrumCondition source)
    {
        Check.ArgumentNullCheck(source, nameof(source), nameof(Clone));

        SpectrumCondition ret = Create();
        Set(source, ret);

        return ret;
    }

    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Copy(SpectrumCondition source)
    {
        Check.ArgumentNullCheck(source, nameof(source), nameof(Copy));

        SpectrumCondition ret = Create(source.Oid);
        Set(source, ret);

        return ret;
    }

    public SpectrumCondition CreateWildcardSpectrumCondition(SpectrumFormat spectrumFormat)
    {
        // Every part is the wildcard instance, with a null filter cutoff and a UV cutoff of 0, so
        // CutOff is whatever FilterType.GetCutoff returns for the wildcard filter.
        return Create(
            spectrumFormat: spectrumFormat,
            geometry: GeometryType.Wildcard,
            specularType: SpecularType.Wildcard,
            origin: SpectrumOriginType.Wildcard,
            instrument: InstrumentType.Wildcard,
            serialNumber: "",
            aperture: null,
            filter: FilterType.Wildcard,
            filterCutoff: null,
            uvCutoff: 0,
            bandpassCorrectedState: BandpassCorrectedState.Unknown
            );
    }

    public SpectrumCondition CreateSpectrumCondition()
    {
        return Create();
    }

    public SpectrumCondition CreateWildcardSpectrumCondition(double[] spectralData)
    {
        ArgumentNullException.ThrowIfNull(spectralData, nameof(spectralData));

        // The format is looked up from the array length; if the lookup returns null, the second
        // check throws with the parameter name spectrumFormat.
        SpectrumFormat spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(spectralData.Length);
        ArgumentNullException.ThrowIfNull(spectrumFormat, nameof(spectrumFormat));
        return CreateWildcardSpectrumCondition(spectrumFormat);
    }

    public global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition Create(Domain.Interfaces.Domain.IFactsCondition factsCondition)
    {
        ArgumentNullException.ThrowIfNull(factsCondition, nameof(factsCondition));

        Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat colorQualitySpectrumFormat = factsCondition.GetFactsSpectrumFormat();
        // The message uses the name spectrumFormat, although the value comes from the facts
        // condition.
        ArgumentNullException.ThrowIfNull(colorQualitySpectrumFormat, "spectrumFormat");

        // Origin is always the wildcard here. The instrument comes from FromIdOrDefault, and the
        // facts cutoff goes straight into CutOff, with no filter step.
        return Create(
            spectrumFormat: colorQualitySpectrumFormat.ToSpectrumFormat(),
            specularGeometryType: factsCondition.GetSpecularGeometryType(),
            origin: SpectrumOriginType.Wildcard,
            instrument: InstrumentType.FromIdOrDefault(factsCondition.InstrumentTypeId),
            serialNumber: factsCondition.InstrumentSerialNumber,
            aperture: factsCondition.Aperture,
            uvCutoff: factsCondition.CutOff,
            bandpassCorrectedState: factsCondition.BandpassCorrectedState.ConvertToSpectrometer()
            );
    }

    public IFactsCondition CreateFactsCondition(IReadonlyCommonSpectrumCondition spectrumCondition)
    {
        // A null specular type becomes the wildcard before conversion, and a null instrument
        // becomes the wildcard InstrumentId. A null combined filter leaves ColorQualityFilterType
        // null. Origin and cutoff are not set on the result.
        FactsConditionPrivate factsCondition = new(spectrumCondition.GetSpectrumFormat().ToColorQualitySpectrumFormat())
        {
            Geometry = spectrumCondition.GetSpecularGeometryType().GetGeometryType().Code,
            SpecularTypeEnum = (spectrumCondition.GetSpecularGeometryType().GetSpecularType() ?? SpecularType.Wildcard).ToColorQualitySpecularTypeEnum(),
            InstrumentTypeId = spectrumCondition.GetInstrumentType()?.InstrumentId ?? InstrumentType.Wildcard.InstrumentId,
            InstrumentSerialNumber = spectrumCondition.GetInstrumentSerialNumber(),
            ColorQualityFilterType = spectrumCondition.GetFilterTypeCombined()?.ToColorQualityFilterType(),
            Aperture = spectrumCondition.GetAperture(),
            BandpassCorrectedState = spectrumCondition.GetBandpassCorrectedState().ConvertToColorQuality()
        };

        return factsCondition;
    }

    /// <summary>
    /// Copies every stored field one to one except Oid, whose value comes from whichever base
    /// Create made the destination; a null Aperture becomes an empty string.
    /// </summary>
    private static void Set(global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition source, global::Selratia.Domain.DbEntities.SampleAggregate.SpectrumCondition destination)
    {
        destination.Mode = source.Mode;
        destination.Geometry = source.Geometry;
        destination.Specular = source.Specular;
        destination.FirstValue = source.FirstValue;
        destination.Step = source.Step;
        destination.ValuesCount = source.ValuesCount;
        destination.XUnit = source.XUnit;
        destination.YUnit = source.YUnit;
        destination.Origin = source.Origin;

        destination.InstrumentSupplier = source.InstrumentSupplier;
        destination.InstrumentType = source.InstrumentType;
        destination.InstrumentSerialNumber = source.InstrumentSerialNumber;
        destination.OriginInfo = source.OriginInfo;
        destination.Aperture = source.Aperture ?? "";
        destination.CutOff = source.CutOff;
        destination.BandpassCorrectedState = source.BandpassCorrectedState;
    }
}
