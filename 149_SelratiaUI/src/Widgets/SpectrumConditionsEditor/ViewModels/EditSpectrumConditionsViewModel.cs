/*
 * Edits a spectrum condition through bindable properties and builds a new condition from the
 * edited values. Initialize copies an existing condition, or wildcard and default values when it
 * is null, into the properties. Format, origin type and bandpass state stay private and are passed
 * back unchanged. Cutoff, FilterTypeId and FilterCutoffTypeId form one linked group: setting any
 * of them looks up a ColorQualityFilterType and rewrites the backing fields of the others.
 * GetEditedSpectrumCondition resolves the combined filter type and hands all the values to the
 * factory.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Spectrometer.Abstractions.Constants;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.SpectrumConditionsEditor.ViewModels;

public class EditSpectrumConditionsViewModel : ColibriViewModel
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;

    public EditSpectrumConditionsViewModel(IColibriLoggerSingleton logger, ISpectrumConditionFactory spectrumConditionFactory)
    {
        this.logger = logger;
        this.spectrumConditionFactory = spectrumConditionFactory;

        WatchPropertyChanges = false;
    }

    [RamphastosWatchOnClient]
    public string SpecularGeometryTypeCode
    {
        get => specularGeometryTypeCode;
        set
        {
            SetValue(ref specularGeometryTypeCode, value);
            // SpecularGeometryType is computed from this code on every read, so its change must be
            // announced as well.
            OnPropertyChanged(nameof(SpecularGeometryType));
        }
    }

    public SpecularGeometryType SpecularGeometryType => SpecularGeometryType.FromCodeOrDefault(SpecularGeometryTypeCode);
    public IReadOnlyCollection<SpecularGeometryType> SpecularGeometryTypes => SpecularGeometryType.AllTypes();

    [RamphastosWatchOnClient]
    public string? Aperture
    {
        get => aperture;
        set => SetValue(ref aperture, value);
    }

    public ICollection<InstrumentType> InstrumentTypes => InstrumentType.GetAll;

    [RamphastosWatchOnClient]
    public string? InstrumentTypeId
    {
        get => instrumentTypeId;
        set => SetValue(ref instrumentTypeId, value);
    }

    [RamphastosWatchOnClient]
    public string? InstrumentSerialNumber
    {
        get => instrumentSerialNumber;
        set => SetValue(ref instrumentSerialNumber, value);
    }

    [RamphastosWatchOnClient]
    public int? Cutoff
    {
        get => cutoff;
        set
        {
            SetValue(ref cutoff, value);

            // The other two fields are written directly rather than through their setters, so
            // their own lookups do not run and overwrite cutoff in turn. Each change is then
            // announced by hand.
            var colorQualityFilterType = ColorQualityFilterType.GetFilterTypeByCode(cutoff);

            filterTypeId = colorQualityFilterType?.FilterId;
            OnPropertyChanged(nameof(FilterTypeId));

            // When no filter type matches, the cutoff type id falls to 0.
            filterCutoffTypeId = colorQualityFilterType?.Cutoff ?? 0;
            OnPropertyChanged(nameof(FilterCutoffTypeId));
            // The enabled flag depends on the resolved filter type, which has just changed.
            OnPropertyChanged(nameof(FilterCutoffTypeEnabled));
        }
    }

    [RamphastosWatchOnClient]
    public string? FilterTypeId
    {
        get => filterTypeId;
        set
        {
            SetValue(ref filterTypeId, value);

            // Choosing a filter derives cutoff from that filter, which in turn can change which
            // filter type GetColorQualityFilterType resolves.
            var colorQualityFilterType = ColorQualityFilterType.FromId(filterTypeId);

            cutoff = colorQualityFilterType?.Cutoff;
            OnPropertyChanged(nameof(Cutoff));

            OnPropertyChanged(nameof(FilterCutoffTypeId));
            OnPropertyChanged(nameof(FilterCutoffTypeEnabled));
        }
    }
    public IReadOnlyCollection<FilterType> FilterTypes => FilterType.GetAll();

    [RamphastosWatchOnClient]
    public int FilterCutoffTypeId
    {
        get => filterCutoffTypeId;
        set
        {
            SetValue(ref filterCutoffTypeId, value);

            // Picking a cutoff type resolves it by code and rewrites both cutoff and the filter
            // id. A value with no match sets both to null.
            var colorQualityFilterType = ColorQualityFilterType.GetFilterTypeByCode(filterCutoffTypeId);

            cutoff = colorQualityFilterType?.Cutoff;
            filterTypeId = colorQualityFilterType?.FilterId;
            OnPropertyChanged(nameof(Cutoff));
            OnPropertyChanged(nameof(FilterTypeId));
            OnPropertyChanged(nameof(FilterCutoffTypeEnabled));
        }
    }
    public IReadOnlyCollection<FilterCutoffType> FilterCutoffTypes => FilterCutoffType.GetAll();

    
    /// <summary>
    /// True only when the filter type resolved from cutoff, or else from the filter id, is M2.
    /// </summary>
    public bool FilterCutoffTypeEnabled => GetColorQualityFilterType() == ColorQualityFilterType.M2;

    /// <summary>
    /// Not editable here: set by Initialize and passed back unchanged by
    /// GetEditedSpectrumCondition.
    /// </summary>
    private SpectrumFormat Format { get; set; }
    private SpectrumOriginType OriginType { get; set; }
    private SpecifyBandpassCorrectedState? BandpassCorrectedState { get; set; }

    private string? specularGeometryTypeCode;
    private string? aperture;
    private string? instrumentTypeId;
    private string? instrumentSerialNumber;
    private int? cutoff;
    private string? filterTypeId;
    private int filterCutoffTypeId;


    public void Initialize(SpectrumCondition spectrumCondition)
    {
        // A null condition is allowed: it is logged, and every field below takes its wildcard or
        // default value.
        if (spectrumCondition == null)
        {
            logger.Info("Spectrum condition was null. Setting default values.");
        }

        var geometryType = spectrumCondition?.GetGeometryType() ?? GeometryType.Wildcard;
        var specularType = spectrumCondition?.SpecularType ?? SpecularType.Wildcard;
        // Geometry and specular type are merged into one combined type, and only its code is
        // stored.
        SpecularGeometryTypeCode = SpecularGeometryType.FromSpecularAndGeometryOrDefault(geometryType, specularType).Code;
        Aperture = spectrumCondition?.Aperture;
        var instrumentType = InstrumentType.FromIdOrDefault(spectrumCondition?.InstrumentType);
        InstrumentTypeId = instrumentType.InstrumentId;
        InstrumentSerialNumber = spectrumCondition?.InstrumentSerialNumber;
        // Setting the property rather than the field also makes the Cutoff setter fill in the
        // filter type id and the cutoff type id, so those need no separate assignment here.
        Cutoff = spectrumCondition?.CutOff;
        Format = spectrumCondition?.TryGetSpectrumFormat() ?? SpectrumFormat.NewDefaultMaxRange;
        OriginType = spectrumCondition?.OriginType ?? SpectrumOriginType.Wildcard;
        BandpassCorrectedState = spectrumCondition?.BandpassCorrectedState;
    }

    public SpectrumCondition GetEditedSpectrumCondition()
    {
        // Cutoff takes priority over the filter id when resolving the filter. The combined form
        // supplies the filter, cutoff filter and cutoff, and each is passed as null when that form
        // is null.
        var filterTypeCombined = GetColorQualityFilterType().ToFilterTypeCombined();

        // A new condition is built on every call, and the condition passed to Initialize is not
        // modified.
        var newSpectrumCondition = spectrumConditionFactory.Create(Format, SpecularGeometryType.GetGeometryType(), SpecularGeometryType.GetSpecularType(), OriginType,
            GetInstrumentType(), InstrumentSerialNumber, null, filterTypeCombined?.Filter, 
            filterTypeCombined?.FilterCutoff, filterTypeCombined?.CutOff, BandpassCorrectedState.ConvertToSpectrometer());

        // Aperture is not among the factory arguments, so it is set on the result afterwards.
        newSpectrumCondition.Aperture = Aperture;

        return newSpectrumCondition;
    }

    public InstrumentType GetInstrumentType()
    {
        return InstrumentType.FromIdOrDefault(InstrumentTypeId);
    }

    public ColorQualityFilterType GetColorQualityFilterType()
    {
        // Example: if cutoff matches a filter type by code, that type wins. filterTypeId decides
        // only when that lookup gives null.
        return ColorQualityFilterType.GetFilterTypeByCode(cutoff)
               ?? ColorQualityFilterType.FromId(filterTypeId);
    }
}
