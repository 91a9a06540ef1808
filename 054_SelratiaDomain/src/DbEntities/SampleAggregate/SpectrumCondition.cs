/*
 * Holds the measurement conditions that a group of spectra share: mode, geometry, specular
 * component, wavelength grid, units, origin, instrument details, aperture, cutoff and bandpass
 * state. Most of these are stored as raw strings or integers, and the typed values (SpectrumType,
 * GeometryType, SpecularType, origin type) are computed from them on every read through Transient
 * properties. The Get methods expose those values to the interfaces the class implements. It also
 * owns lazily created collections of optical data, slots and spectra.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Compute.Attributes.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public class SpectrumCondition : ModelBase, IDeletable, IReadonlyCommonSpectrumConditionWithOid
{
    private string mode = string.Empty;

    [ModelProperty(PropertyAlias = "Mo")]
    public string Mode
    {
        get => mode;
        set => SetValuePersistent(ref mode, value);
    }

    /// <summary>
    /// Not stored; it is parsed from Mode on every read, so changing Mode changes it at once.
    /// </summary>
    [Transient(PropertyAlias = "SpTyOfMo")]
    public SpectrumType SpectrumTypeOfMode => SpectrumType.FromString(Mode);

    private string geometry = string.Empty;

    [ModelProperty(PropertyAlias = "Ge")]
    public string Geometry
    {
        get => geometry;
        set => SetValuePersistent(ref geometry, value);
    }

    [Transient(PropertyAlias = "GeTy")]
    public GeometryType GeometryType => GeometryType.GetGeometryType(Geometry);

    private string? specular;

    [ModelProperty(PropertyAlias = "Sp")]
    public string? Specular
    {
        get => specular;
        set => SetValuePersistent(ref specular, value);
    }

    /// <summary>
    /// When Specular is null or its code maps to no type, Wildcard is returned, so this property
    /// never yields null.
    /// </summary>
    [Transient(PropertyAlias = "SpTy")]
    public SpecularType SpecularType => SpecularType.GetSpecularTypeByCode(Specular) ?? SpecularType.Wildcard;

    private int? firstValue;

    [ModelProperty(PropertyAlias = "FiVa")]
    public int? FirstValue
    {
        get => firstValue;
        set => SetValuePersistent(ref firstValue, value);
    }

    [ModelProperty(PropertyAlias = "St")]
    public int? Step
    {
        get => step;
        set => SetValuePersistent(ref step, value);
    }

    private int? step;

    [ModelProperty(PropertyAlias = "VaCo")]
    public int? ValuesCount
    {
        get => valuesCount;
        set => SetValuePersistent(ref valuesCount, value);
    }

    private int? valuesCount;

    [ModelProperty(PropertyAlias = "XUn")]
    public string? XUnit
    {
        get => xUnit;
        set => SetValuePersistent(ref xUnit, value);
    }

    private string? xUnit;

    [ModelProperty(PropertyAlias = "YUn")]
    public string? YUnit
    {
        get => yUnit;
        set => SetValuePersistent(ref yUnit, value);
    }

    private string? yUnit;

    [ModelProperty(PropertyAlias = "Or")]
    public string? Origin
    {
        get => origin;
        set => SetValuePersistent(ref origin, value);
    }

    private string? origin;

    [Transient(PropertyAlias = "OrTy")]
    public SpectrumOriginType OriginType => SpectrumOriginType.FromIdOrDefault(Origin);

    /// <summary>
    /// Returns the spectrum origin type of this spectrum condition
    /// </summary>
    /// <returns>The spectrum origin type of this spectrum condition</returns>
    public SpectrumOriginType GetSpectrumOriginType()
    {
        return OriginType;
    }

    [ModelProperty(PropertyAlias = "InSu")]
    public string? InstrumentSupplier
    {
        get => instrumentSupplier;
        set => SetValuePersistent(ref instrumentSupplier, value);
    }

    private string? instrumentSupplier;

    public string? GetInstrumentSupplier()
    {
        return InstrumentSupplier;
    }

    [ModelProperty(PropertyAlias = "InTy")] public string? InstrumentType
    {
        get => instrumentType;
        set => SetValuePersistent(ref instrumentType, value);
    }

    private string? instrumentType;

    [ModelProperty(PropertyAlias = "InSeNu")] public string? InstrumentSerialNumber
    {
        get => instrumentSerialNumber;
        set => SetValuePersistent(ref instrumentSerialNumber, value);
    }

    private string? instrumentSerialNumber;

    [ModelProperty(PropertyAlias = "OrIn")] public string? OriginInfo
    {
        get => originInfo;
        set => SetValuePersistent(ref originInfo, value);
    }

    private string? originInfo;

    [ModelProperty(PropertyAlias = "Ap")] public string? Aperture
    {
        get => aperture;
        set => SetValuePersistent(ref aperture, value);
    }

    private string? aperture;

    [ModelProperty(PropertyAlias = "CuOf")] public int? CutOff
    {
        get => cutOff;
        set => SetValuePersistent(ref cutOff, value);
    }

    private int? cutOff;

    /// <summary>
    /// Unlike the other scalar properties, this one is written with SetValue rather than
    /// SetValuePersistent.
    /// </summary>
    [ModelProperty(PropertyAlias = "BaPa")] public SpecifyBandpassCorrectedState? BandpassCorrectedState
    {
        get => bandpassCorrectedState;
        set => SetValue(ref bandpassCorrectedState, value);
    }

    private SpecifyBandpassCorrectedState? bandpassCorrectedState;

    [Transient(PropertyAlias = "DiNa")]
    [SuppressMessage("Design", "CA1065:Do not raise exceptions in unexpected locations", Justification = "<Pending>")]
    [SuppressMessage("Design", "CA1024:Use properties where appropriate", Justification = "<Pending>")]
    public string? TransientDisplayName => SpectrumConditionExtensions.GetDisplayName(this);

    private ManualTrackingCollection<OpticalData>? opticalDatas;

    /// <summary>
    /// Created on first access, so the getter never returns null. The backing field stays null
    /// until the collection is first read.
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "OpDa")]
    public ManualTrackingCollection<OpticalData> OpticalDatas =>
        opticalDatas ??= new ManualTrackingCollection<OpticalData>();

    private ManualTrackingCollection<Slot>? slots;

    [ModelProperty(PropertyAlias = "Sl")]
    public ManualTrackingCollection<Slot> Slots => slots ??= new ManualTrackingCollection<Slot>();

    private ManualTrackingCollection<Spectrum>? spectra;

    [ReverseNavigationProperty(PropertyAlias = "Spectra")]
    public ManualTrackingCollection<Spectrum> Spectra => spectra ??= new ManualTrackingCollection<Spectrum>();

    /// <inheritdoc />
    public SpectrumType GetSpectrumTypeOfMode()
    {
        return SpectrumTypeOfMode;
    }

    /// <inheritdoc />
    public GeometryType GetGeometryType()
    {
        return GeometryType;
    }

    /// <inheritdoc />
    public SpecularType GetSpecularType()
    {
        return SpecularType;
    }

    /// <summary>
    /// Retrieves the spectrum format based on the spectral properties.
    /// </summary>
    /// <returns>An instance of SpectrumFormat.</returns>
    public SpectrumFormat GetSpectrumFormat()
    {
        // Passes the possibly null firstValue, Step and valuesCount straight to GetSpectrumFormat
        // without checking them, unlike TryGetSpectrumFormat below.
        return SpectrumFormat.GetSpectrumFormat(firstValue, Step, valuesCount);
    }

    public SpectrumFormat? TryGetSpectrumFormat()
    {
        try
        {
            // The full lookup runs only when all three values are set, and its result is not kept.
            // If it throws, the catch returns null.
            if (FirstValue != null && Step != null && ValuesCount != null)
            {
                SpectrumFormat.GetSpectrumFormat(FirstValue.Value, Step.Value, ValuesCount.Value);
            }

            // The returned format depends on ValuesCount alone. For example, FirstValue 400, Step
            // 10 and ValuesCount 31 pass the check above and give the format for a count of 31,
            // whereas a null ValuesCount gives null.
            return ValuesCount != null
                ? SpectrumFormat.GetSpectrumFormatByValuesCount(ValuesCount.Value)
                : null;
        }
        catch (Exception)
        {
            // An exception from either lookup is turned into null, so callers must treat null as
            // meaning "no usable format".
            return null;
        }
    }

    public Spectrometer.Abstractions.Constants.InstrumentType GetInstrumentType()
    {
        return Spectrometer.Abstractions.Constants.InstrumentType.FromId(InstrumentType);
    }

    public string? GetInstrumentSerialNumber()
    {
        return InstrumentSerialNumber;
    }

    public string? GetAperture()
    {
        return Aperture;
    }

    public int? GetCutOff()
    {
        return CutOff;
    }

    public FilterTypeCombined GetFilterTypeCombined()
    {
        // The single cutoff value feeds two lookups: one for the filter type by code and one for
        // the cutoff type. TryGetFromFilterAndCutoff combines their results.
        return FilterTypeCombined.TryGetFromFilterAndCutoff(
            Spectrometer.Abstractions.Constants.FilterType.GetFilterTypeByCode(GetCutOff()),
            FilterCutoffType.FromCutoffOrNull(GetCutOff()));
    }

    public BandpassCorrectedState GetBandpassCorrectedState()
    {
        // The cast maps by underlying numeric value, not by member name as the
        // ConvertToSpectrometer switch does. It depends on the two enums using the same numbering.
        return (BandpassCorrectedState)GetBandpassCorrectedOrDefault();
    }

    private SpecifyBandpassCorrectedState GetBandpassCorrectedOrDefault()
    {
        // A null state gives default(SpecifyBandpassCorrectedState), which is the member whose
        // value is zero.
        return BandpassCorrectedState.GetValueOrDefault();
    }

    public void SetTrackingStateToDeleted()
    {
        // Only the tracking state changes. The OpticalDatas, Slots and Spectra collections are
        // left untouched.
        TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Declared with new, so it hides an inherited CreateNewGuids. A call made through a base-class
    /// reference runs the inherited method instead of this one.
    /// </summary>
    public new void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    public SpecularGeometryType GetSpecularGeometryType()
    {
        // Both inputs come from the derived GeometryType and SpecularType properties, so the
        // result is computed from the Geometry and Specular strings each time it is called.
        return SpecularGeometryType.FromSpecularAndGeometryOrDefault(GeometryType, SpecularType);
    }
}
