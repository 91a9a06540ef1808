/*
 * Describes the conditions under which a spectrum was taken: mode, geometry, specular setting,
 * wavelength layout, origin, instrument and filter cutoff, all stored as raw text or numbers.
 * Read-only properties and Get methods translate these raw values into the spectrometer library's
 * types on every call, with no caching, so changing a raw value changes the next result. Missing
 * specular or origin text falls back to Wildcard, and missing supplier or instrument type text
 * falls back to an empty string.
 */
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.Cq.Entities.Spectrum;

public class CQSpectrumCondition
{
    public Guid Oid { set; get; }

    public string? Mode { set; get; }

    public SpectrumType SpectrumTypeOfMode => SpectrumType.FromString(Mode);

    public string? Geometry { set; get; }

    public GeometryType GeometryType => GeometryType.GetGeometryType(Geometry);

    /// <summary>
    /// Specular or Diffuse
    /// </summary>
    public string? Specular { set; get; }

    /// <summary>
    /// Null text gives Wildcard, and so does a code that GetSpecularTypeByCode does not recognise
    /// and returns null for.
    /// </summary>
    public SpecularType SpecularType => Specular is null
        ? SpecularType.Wildcard
        : SpecularType.GetSpecularTypeByCode(Specular) ?? SpecularType.Wildcard;

    public int? FirstValue { set; get; }
    public int? Step { set; get; }
    public int? ValuesCount { set; get; }

    /// <summary>
    /// Code found in <see cref="SpectrumOriginType"/> <br />
    /// Old values:
    /// M = Measurement (Mode: CU, CM)
    /// R = Reference (Mode: RU, RM)
    /// S = Standard (Mode: SU, SM, SC)
    /// </summary>
    public string? Origin { set; get; }

    public SpectrumOriginType OriginType
    {
        get
        {
            // Empty text is caught here before FromIdOrDefault sees it, giving Wildcard.
            if (string.IsNullOrEmpty(Origin)) return SpectrumOriginType.Wildcard;
            else return SpectrumOriginType.FromIdOrDefault(Origin);
        }
    }

    public SpectrumOriginType GetSpectrumOriginType()
    {
        return OriginType;
    }

    public string? InstrumentSupplier { set; get; }

    public string GetInstrumentSupplier()
    {
        return InstrumentSupplier ?? string.Empty;
    }

    public string? InstrumentType { set; get; }

    public string? InstrumentSerialNumber { set; get; }

    /// <summary>
    /// <see cref="Constants.CONDINFO_PRODUCTAREACODE_ID"/> -> <see cref="Constants.CONDINFO_PRODUCTAREACODE_PRINT"/> <br />
    /// <see cref="Constants.CONDINFO_PRODUCTAREACODE_ID"/> -> <see cref="Constants.CONDINFO_PRODUCTAREACODE_PAINT"/> <br />
    /// <see cref="Constants.CONDINFO_PRODUCTAREACODE_ID"/> -> <see cref="Constants.CONDINFO_PRODUCTAREACODE_PLASTIC_FILM"/> <br />
    /// <see cref="Constants.CONDINFO_PRODUCTAREACODE_ID"/> -> <see cref="Constants.CONDINFO_PRODUCTAREACODE_CORRUGATED_FIBERBOARD"/> <br />
    /// <see cref="Constants.CONDINFO_PRODUCTAREACODE_ID"/> -> <see cref="Constants.CONDINFO_PRODUCTAREACODE_FLEXO_PRINT"/> <br />
    /// <see cref="Constants.CONDINFO_PRODUCTAREACODE_ID"/> -> <see cref="Constants.CONDINFO_PRODUCTAREACODE_CARTON"/> <br />
    /// </summary>
    public string? OriginInfo { set; get; }

    /// <summary>
    /// <see cref="Constants.CONDINFO_FIBERGLASS_ID"/> -> <see cref="Constants.CONDINFO_FIBERGLASS_Glas"/> <br />
    /// <see cref="Constants.CONDINFO_FIBERGLASS_ID"/> -> <see cref="Constants.CONDINFO_FIBERGLASS_Fiber"/> <br />
    /// </summary>
    public string? Aperture { set; get; }

    public int? CutOff { set; get; }

    public ColorQualityBandpassCorrectedState? BandpassCorrectedState { set; get; }

    public Selratia.Spectrometer.Abstractions.Constants.SpecularGeometryType GetSpecularGeometryType()
    {
        // Combines the derived GeometryType and SpecularType; GetSpectrum in CQMeasurement uses
        // this to pick a default spectrum sequence.
        return Selratia.Spectrometer.Abstractions.Constants.SpecularGeometryType.FromSpecularAndGeometryOrDefault(GeometryType, SpecularType);
    }

    public FilterTypeCombined GetFilterTypeCombined()
    {
        // CutOff feeds both lookups: it picks the filter type by code and also the cutoff type,
        // and the pair is then combined.
        return FilterTypeCombined
            .TryGetFromFilterAndCutoff(FilterType.GetFilterTypeByCode(CutOff), FilterCutoffType.FromCutoffOrNull(CutOff));
    }

    public SpectrumFormat? GetSpectrumFormat()
    {
        // Passes the three nullable layout values as they are; what happens when any of them is
        // null is up to SpectrumFormat.
        return SpectrumFormat.GetSpectrumFormat(FirstValue, Step, ValuesCount);
    }

    public SpectrumFormat? TryGetSpectrumFormat()
    {
        try
        {
            if (FirstValue.HasValue && Step.HasValue && ValuesCount.HasValue)
                SpectrumFormat.GetSpectrumFormat((int)FirstValue, (int)Step, (int)ValuesCount);

            // The result depends on ValuesCount alone: null when it is missing, otherwise the
            // format found by count. Any exception from either lookup also returns null.
            return ValuesCount.HasValue ? SpectrumFormat.GetSpectrumFormatByValuesCount((int)ValuesCount) : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public Selratia.Spectrometer.Abstractions.Constants.InstrumentType GetInstrumentType()
    {
        // A null InstrumentType is looked up as the empty id.
        return Selratia.Spectrometer.Abstractions.Constants.InstrumentType.FromId(InstrumentType ?? "");
    }
}
