/*
 * Converts between the Produce domain model and the Cq integration entities in both directions,
 * mostly through extension methods. A whole sample leaves the domain through ToCQAbstractSample,
 * which dispatches on its runtime type. The sample, standard, breakdown, whitebase and substrate
 * converters then share MapCQAbstractSample for the common fields and call the limit, recipe, blob
 * and enum converters for their nested parts. Limits, limit blobs, solid recipes and formulation
 * parameters also convert back into the domain, and ToLimitBlob needs ServiceLocator.ObjectFactory
 * configured to create its empty blob. Most enum converters are explicit switches that throw
 * ArgumentOutOfRangeException for an unlisted value, while the delta-type pair matches by member
 * name and falls back to UNKNOWN.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Result.Enums;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using SpecularType = Selratia.Spectrometer.Abstractions.Constants.SpecularType;
using Selratia.ColorHub.Abstractions.Enums;
using DELTA_TYPE = Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE;
using FORMULATION_TYPE = Selratia.Domain.Constants.FORMULATION_TYPE;
using INK_DISPLAY_TYPE = Selratia.Domain.Constants.INK_DISPLAY_TYPE;
using VISCOSITY_UNIT = Selratia.Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT;
using SpectrumAdjustmentModeEnum = Selratia.Domain.Constants.SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum;

namespace Selratia.Produce.Cq.Integration.Mappers;

/// <summary>
/// If you need to map a new or updated specification type between produce and cq - you have to update these mappers.
/// </summary>
public static class SampleMapper
{
    #region ToCustomProperty

    /// <summary>
    /// Hands the property and both user-group collections, unchanged, to the static
    /// Property.ToReadWrite. Every rule about how a custom property value becomes a read-write
    /// model lives there, so changing that behaviour means changing ToReadWrite, not this wrapper.
    /// </summary>
    public static CustomPropertyReadWriteModel ToCustomPropertyReadWriteModel(
        this Property property,
        IReadOnlyCollection<PropertyTypeUserGroup> propertyTypeUserGroups,
        IReadOnlyCollection<PropertyEnumerationUserGroup> propertyEnumerationUserGroups) =>
        Property.ToReadWrite(property, propertyTypeUserGroups, propertyEnumerationUserGroups);

    #endregion ToCustomProperty

    #region ToPropertyType

    /// <summary>
    /// Builds a domain PropertyType from a custom property type. It copies the scalar settings,
    /// converts the data type through ToPropertyDataType and rebuilds every enumeration entry with
    /// its translated labels. An unsupported data type throws while the PropertyType is being
    /// built, before any enumeration entry is created.
    /// </summary>
    public static PropertyType ToPropertyType(this CustomPropertyTypeReadOnlyModel customPropertyType)
    {
        // A null input returns a new PropertyType with all defaults instead of throwing, so this
        // method never returns null.
        if (customPropertyType == null)
            return new PropertyType();

        // DefaultLabel comes from the DisplayLabel() call rather than from a stored field, and
        // DataType goes through ToPropertyDataType. Every other member is copied as is, including
        // ParentId, MinValue, MaxValue and the RegEx pattern.
        var propertyType = new PropertyType
        {
            PropertyTypeId = customPropertyType.PropertyTypeId,
            DefaultLabel = customPropertyType.DisplayLabel(),
            DataType = ToPropertyDataType(customPropertyType.DataType),
            MinValue = customPropertyType.MinValue,
            MaxValue = customPropertyType.MaxValue,
            RegEx = customPropertyType.RegEx,
            SortOrder = customPropertyType.SortOrder,
            Private = customPropertyType.Private,
            Mandatory = customPropertyType.Mandatory,
            DefaultValue = customPropertyType.DefaultValue,
            ParentId = customPropertyType.ParentId
        };

        // The null-conditional turns the whole Select and ToList chain into null when
        // PropertyEnumerations is null. ToList materializes the entries here, so each
        // PropertyEnumeration object is built exactly once even if AddPropertyEnumeration walks
        // the list more than once.
        var propertyEnumerations = customPropertyType.PropertyEnumerations?.Select(
            pe =>
            {
                // The source DisplayName becomes Label. PropertyValue, SortOrder and
                // AllowedParentValuesRegEx are copied unchanged.
                var propertyEnumeration = new PropertyEnumeration
                {
                    PropertyValue = pe.PropertyValue,
                    Label = pe.DisplayName,
                    SortOrder = pe.SortOrder,
                    AllowedParentValuesRegEx = pe.AllowedParentValuesRegEx
                };

                // The keys are two-letter language codes. Two cultures with the same language,
                // such as two regional variants, share a key, and the first label for that
                // language is kept.
                var translatedLabels = pe.TranslatedLabels
                    .GroupBy(k => k.Key.TwoLetterISOLanguageName)
                    .ToDictionary(g => g.Key, g => g.First().Value);
                // Worked example: labels keyed by de-DE, de-AT and fr-FR become the dictionary {
                // "de": the de-DE label if it is enumerated first, "fr": the fr-FR label }. That
                // dictionary then replaces the entry's translated labels.
                propertyEnumeration.SetTranslatedLabels(translatedLabels);

                return propertyEnumeration;
            })
            .ToList();

        // When the source had no enumeration list, nothing is added and the PropertyType keeps
        // whatever enumerations its constructor gives it. An empty list is not null, so it is
        // still passed on.
        if (propertyEnumerations != null)
            propertyType.AddPropertyEnumeration(propertyEnumerations);

        return propertyType;
    }

    /// <summary>
    /// One-to-one table from the custom property data type to PropertyDataType. The target member
    /// names vary in casing, such as BOOL, TimeSpan and File, but each of the fourteen listed
    /// source members has exactly one counterpart. Time, TimeOfDay and TimeSpan stay three distinct
    /// targets. Any other value, such as a number cast into the enum, throws
    /// ArgumentOutOfRangeException, and the message names the value.
    /// </summary>
    public static PropertyDataType ToPropertyDataType(this CustomPropertyDataTypeEnum customType) =>
        customType switch
        {
            CustomPropertyDataTypeEnum.Bool => PropertyDataType.BOOL,
            CustomPropertyDataTypeEnum.DateTime => PropertyDataType.DATETIME,
            CustomPropertyDataTypeEnum.Integer => PropertyDataType.INTEGER,
            CustomPropertyDataTypeEnum.Real => PropertyDataType.REAL,
            CustomPropertyDataTypeEnum.TimeSpan => PropertyDataType.TimeSpan,
            CustomPropertyDataTypeEnum.String => PropertyDataType.STRING,
            CustomPropertyDataTypeEnum.File => PropertyDataType.File,
            CustomPropertyDataTypeEnum.Laboratory => PropertyDataType.Laboratory,
            CustomPropertyDataTypeEnum.Color => PropertyDataType.Color,
            CustomPropertyDataTypeEnum.Text => PropertyDataType.Text,
            CustomPropertyDataTypeEnum.TimeOfDay => PropertyDataType.TimeOfDay,
            CustomPropertyDataTypeEnum.Time => PropertyDataType.TIME,
            CustomPropertyDataTypeEnum.Enum => PropertyDataType.ENUM,
            CustomPropertyDataTypeEnum.Date => PropertyDataType.DATE,
            _ => throw new ArgumentOutOfRangeException(nameof(customType), customType, $"Unsupported custom property type: {customType}")
        };

    #endregion ToPropertyType

    #region ToSeSampleKind

    /// <summary>
    /// Null returns null. Physical, Virtual and None map to the SeSampleKind members with the same
    /// names, and any other value throws ArgumentOutOfRangeException.
    /// </summary>
    public static SeSampleKind? ToSeSampleKind(this CQSeSampleKindEnum? cqSampleKind)
    {
        // This early return is needed because the switch below works on the nullable value.
        // Without it, a null would fall to the discard arm and throw instead of passing through as
        // null.
        if (!cqSampleKind.HasValue)
            return null;
        
        return cqSampleKind switch
        {
            CQSeSampleKindEnum.Physical => SeSampleKind.Physical,
            CQSeSampleKindEnum.Virtual => SeSampleKind.Virtual,
            CQSeSampleKindEnum.None => SeSampleKind.None,
            _ => throw new ArgumentOutOfRangeException(nameof(cqSampleKind), cqSampleKind, null)
        };
    }

    #endregion

    #region ToSpectrumAdjustmentModeEnum

    /// <summary>
    /// Maps each of the eighteen listed Cq adjustment modes to the domain mode with the same name,
    /// and returns null for null. ToCQSpectrumAdjustmentModeEnum holds the reverse table. A mode
    /// added to only one of the two tables makes the round trip throw on that mode.
    /// </summary>
    public static SpectrumAdjustmentModeEnum? ToSpectrumAdjustmentModeEnum(this CQSpectrumAdjustmentModeEnum? cqSpectrumAdjustmentMode)
    {
        if (!cqSpectrumAdjustmentMode.HasValue)
            return null;

        // ToLimit calls this for SpectrumCorrectionMode. An unlisted Cq mode on an incoming limit
        // therefore aborts the whole limit conversion, and with it ToEvaluationCondition.
        return cqSpectrumAdjustmentMode switch
        {
            CQSpectrumAdjustmentModeEnum.SCI => SpectrumAdjustmentModeEnum.SCI,
            CQSpectrumAdjustmentModeEnum.SCE => SpectrumAdjustmentModeEnum.SCE,
            CQSpectrumAdjustmentModeEnum.SAP => SpectrumAdjustmentModeEnum.SAP,
            CQSpectrumAdjustmentModeEnum.DominantWavelengthSCI => SpectrumAdjustmentModeEnum.DominantWavelengthSCI,
            CQSpectrumAdjustmentModeEnum.DominantWavelengthSCE => SpectrumAdjustmentModeEnum.DominantWavelengthSCE,
            CQSpectrumAdjustmentModeEnum.DotGainA => SpectrumAdjustmentModeEnum.DotGainA,
            CQSpectrumAdjustmentModeEnum.DotGainESCI => SpectrumAdjustmentModeEnum.DotGainESCI,
            CQSpectrumAdjustmentModeEnum.DotGainESAP => SpectrumAdjustmentModeEnum.DotGainESAP,
            CQSpectrumAdjustmentModeEnum.DotGainTCSCI => SpectrumAdjustmentModeEnum.DotGainTCSCI,
            CQSpectrumAdjustmentModeEnum.DotGainTCSAP => SpectrumAdjustmentModeEnum.DotGainTCSAP,
            CQSpectrumAdjustmentModeEnum.DotGainDINSCI => SpectrumAdjustmentModeEnum.DotGainDINSCI,
            CQSpectrumAdjustmentModeEnum.DotGainDINESCI => SpectrumAdjustmentModeEnum.DotGainDINESCI,
            CQSpectrumAdjustmentModeEnum.DotGainDINESAP => SpectrumAdjustmentModeEnum.DotGainDINESAP,
            CQSpectrumAdjustmentModeEnum.DotGainESAP_DP => SpectrumAdjustmentModeEnum.DotGainESAP_DP,
            CQSpectrumAdjustmentModeEnum.DotGainISOESCIE => SpectrumAdjustmentModeEnum.DotGainISOESCIE,
            CQSpectrumAdjustmentModeEnum.DotGainESAP_E => SpectrumAdjustmentModeEnum.DotGainESAP_E,
            CQSpectrumAdjustmentModeEnum.DotGainISOESCIT => SpectrumAdjustmentModeEnum.DotGainISOESCIT,
            CQSpectrumAdjustmentModeEnum.DotGainISOESAPT => SpectrumAdjustmentModeEnum.DotGainISOESAPT,
            _ => throw new ArgumentOutOfRangeException(nameof(cqSpectrumAdjustmentMode), cqSpectrumAdjustmentMode, null)
        };
    }

    /// <summary>
    /// The reverse of ToSpectrumAdjustmentModeEnum, used by ToCQLimit for SpectrumCorrectionMode.
    /// It covers the same eighteen modes, and its exception message names the unsupported mode.
    /// </summary>
    public static CQSpectrumAdjustmentModeEnum? ToCQSpectrumAdjustmentModeEnum(this SpectrumAdjustmentModeEnum? mode)
    {
        if (!mode.HasValue)
            return null;

        // Switches on mode.Value rather than on the nullable, because the null case has already
        // returned. The discard arm therefore catches only numbers that are not members of the
        // enum.
        CQSpectrumAdjustmentModeEnum result = mode.Value switch
        {
            SpectrumAdjustmentModeEnum.SCI => CQSpectrumAdjustmentModeEnum.SCI,
            SpectrumAdjustmentModeEnum.SCE => CQSpectrumAdjustmentModeEnum.SCE,
            SpectrumAdjustmentModeEnum.SAP => CQSpectrumAdjustmentModeEnum.SAP,
            SpectrumAdjustmentModeEnum.DominantWavelengthSCI => CQSpectrumAdjustmentModeEnum.DominantWavelengthSCI,
            SpectrumAdjustmentModeEnum.DominantWavelengthSCE => CQSpectrumAdjustmentModeEnum.DominantWavelengthSCE,
            SpectrumAdjustmentModeEnum.DotGainA => CQSpectrumAdjustmentModeEnum.DotGainA,
            SpectrumAdjustmentModeEnum.DotGainESCI => CQSpectrumAdjustmentModeEnum.DotGainESCI,
            SpectrumAdjustmentModeEnum.DotGainESAP => CQSpectrumAdjustmentModeEnum.DotGainESAP,
            SpectrumAdjustmentModeEnum.DotGainTCSCI => CQSpectrumAdjustmentModeEnum.DotGainTCSCI,
            SpectrumAdjustmentModeEnum.DotGainTCSAP => CQSpectrumAdjustmentModeEnum.DotGainTCSAP,
            SpectrumAdjustmentModeEnum.DotGainDINSCI => CQSpectrumAdjustmentModeEnum.DotGainDINSCI,
            SpectrumAdjustmentModeEnum.DotGainDINESCI => CQSpectrumAdjustmentModeEnum.DotGainDINESCI,
            SpectrumAdjustmentModeEnum.DotGainDINESAP => CQSpectrumAdjustmentModeEnum.DotGainDINESAP,
            SpectrumAdjustmentModeEnum.DotGainESAP_DP => CQSpectrumAdjustmentModeEnum.DotGainESAP_DP,
            SpectrumAdjustmentModeEnum.DotGainISOESCIE => CQSpectrumAdjustmentModeEnum.DotGainISOESCIE,
            SpectrumAdjustmentModeEnum.DotGainESAP_E => CQSpectrumAdjustmentModeEnum.DotGainESAP_E,
            SpectrumAdjustmentModeEnum.DotGainISOESCIT => CQSpectrumAdjustmentModeEnum.DotGainISOESCIT,
            SpectrumAdjustmentModeEnum.DotGainISOESAPT => CQSpectrumAdjustmentModeEnum.DotGainISOESAPT,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, $"Unsupported spectrum adjustment mode: {mode}")
        };

        return result;
    }

    #endregion ToSpectrumAdjustmentModeEnum

    #region ToCOLOR_DEPTH_LEVEL

    /// <summary>
    /// Maps the six depth levels name for name, and returns null for null. ToLimit casts the result
    /// to int?, so the domain Limit stores the numeric value of the COLOR_DEPTH_LEVEL member, not
    /// that of the Cq member.
    /// </summary>
    public static COLOR_DEPTH_LEVEL? ToCOLOR_DEPTH_LEVEL(this PRITEVIO_DEPTH_LEVELEnum? priteVio_DEPTH_LEVEL)
    {
        if (!priteVio_DEPTH_LEVEL.HasValue)
            return null;

        return priteVio_DEPTH_LEVEL switch
        {
            PRITEVIO_DEPTH_LEVELEnum._8BIT => COLOR_DEPTH_LEVEL._8BIT,
            PRITEVIO_DEPTH_LEVELEnum._16BIT => COLOR_DEPTH_LEVEL._16BIT,
            PRITEVIO_DEPTH_LEVELEnum.CMYK => COLOR_DEPTH_LEVEL.CMYK,
            PRITEVIO_DEPTH_LEVELEnum.SubSampling25 => COLOR_DEPTH_LEVEL.SubSampling25,
            PRITEVIO_DEPTH_LEVELEnum.SubSampling200 => COLOR_DEPTH_LEVEL.SubSampling200,
            PRITEVIO_DEPTH_LEVELEnum.Speedmode => COLOR_DEPTH_LEVEL.Speedmode,
            _ => throw new ArgumentOutOfRangeException(nameof(priteVio_DEPTH_LEVEL), priteVio_DEPTH_LEVEL, null)
        };
    }

    /// <summary>
    /// The reverse of ToCOLOR_DEPTH_LEVEL. ToCQLimit first casts the stored int? to
    /// COLOR_DEPTH_LEVEL? and then calls this. A stored number that is none of the six members
    /// reaches the discard arm and throws, while a null stored value yields null.
    /// </summary>
    public static PRITEVIO_DEPTH_LEVELEnum? ToPRITEVIO_DEPTH_LEVELEnum(this COLOR_DEPTH_LEVEL? colorDepthLevel)
    {
        if (!colorDepthLevel.HasValue)
            return null;

        return colorDepthLevel switch
        {
            COLOR_DEPTH_LEVEL._8BIT => PRITEVIO_DEPTH_LEVELEnum._8BIT,
            COLOR_DEPTH_LEVEL._16BIT => PRITEVIO_DEPTH_LEVELEnum._16BIT,
            COLOR_DEPTH_LEVEL.CMYK => PRITEVIO_DEPTH_LEVELEnum.CMYK,
            COLOR_DEPTH_LEVEL.SubSampling25 => PRITEVIO_DEPTH_LEVELEnum.SubSampling25,
            COLOR_DEPTH_LEVEL.SubSampling200 => PRITEVIO_DEPTH_LEVELEnum.SubSampling200,
            COLOR_DEPTH_LEVEL.Speedmode => PRITEVIO_DEPTH_LEVELEnum.Speedmode,
            _ => throw new ArgumentOutOfRangeException(nameof(colorDepthLevel), colorDepthLevel, null)
        };
    }

    #endregion ToCOLOR_DEPTH_LEVEL

    #region CQBreakdownLimit mapping

    /// <summary>Maps a Cq breakdown limit to a domain DotGainBreakdownLimit.</summary>
    public static DotGainBreakdownLimit ToDotGainBreakdownLimit(this CQBreakdownLimit cQBreakdownLimit) =>
        new()
        {
            Breakdownlevel = cQBreakdownLimit.Breakdownlevel,
            Lower = cQBreakdownLimit.Lower,
            Upper = cQBreakdownLimit.Upper,
            LowerInner = cQBreakdownLimit.LowerInner,
            UpperInner = cQBreakdownLimit.UpperInner
        };

    /// <summary>Maps a domain breakdown limit to a Cq breakdown limit.</summary>
    public static CQBreakdownLimit ToCQBreakdownLimit(this ICustomBreakdownLimit breakdownLimit)
    {
        // ToCQLimitBlob maps the four domain lists entry by entry through this method. A null
        // entry inside any of those lists therefore aborts the whole blob conversion with this
        // exception.
        if (breakdownLimit == null)
            throw new ArgumentNullException(nameof(breakdownLimit));

        // This method takes the common ICustomBreakdownLimit interface, so one method serves all
        // four domain limit lists. The level and the four bounds are copied unchanged. Which Cq
        // list a limit ends up in depends only on the Add method the caller uses.
        return new CQBreakdownLimit
        {
            Breakdownlevel = breakdownLimit.Breakdownlevel,
            Lower = breakdownLimit.Lower,
            Upper = breakdownLimit.Upper,
            LowerInner = breakdownLimit.LowerInner,
            UpperInner = breakdownLimit.UpperInner
        };
    }

    /// <summary>Maps a Cq breakdown limit to a SpotColorToneValueIncreaseBreakdownLimit.</summary>
    public static SpotColorToneValueIncreaseBreakdownLimit ToSpotColorToneValueIncreaseBreakdownLimit(
        this CQBreakdownLimit cQBreakdownLimit) =>
        new()
        {
            Breakdownlevel = cQBreakdownLimit.Breakdownlevel,
            Lower = cQBreakdownLimit.Lower,
            Upper = cQBreakdownLimit.Upper,
            LowerInner = cQBreakdownLimit.LowerInner,
            UpperInner = cQBreakdownLimit.UpperInner
        };

    /// <summary>Maps a Cq breakdown limit to a ToneSpreadBreakdownLimit.</summary>
    public static ToneSpreadBreakdownLimit ToToneSpreadBreakdownLimit(this CQBreakdownLimit cQBreakdownLimit) =>
        new()
        {
            Breakdownlevel = cQBreakdownLimit.Breakdownlevel,
            Lower = cQBreakdownLimit.Lower,
            Upper = cQBreakdownLimit.Upper,
            LowerInner = cQBreakdownLimit.LowerInner,
            UpperInner = cQBreakdownLimit.UpperInner
        };

    /// <summary>Maps a Cq breakdown limit to a DeltaSpotColorToneValueBreakdownLimit.</summary>
    public static DeltaSpotColorToneValueBreakdownLimit ToDeltaSpotColorToneValueBreakdownLimit(
        this CQBreakdownLimit cQBreakdownLimit) =>
        new()
        {
            Breakdownlevel = cQBreakdownLimit.Breakdownlevel,
            Lower = cQBreakdownLimit.Lower,
            Upper = cQBreakdownLimit.Upper,
            LowerInner = cQBreakdownLimit.LowerInner,
            UpperInner = cQBreakdownLimit.UpperInner
        };

    /// <summary>Maps a Cq limit blob entity to a domain LimitBlob.</summary>
    public static LimitBlob? ToLimitBlob(this CQLimitBlob? cQLimitBlob)
    {
        // Null stays null, so a Cq limit without a blob becomes a Limit without one.
        if (cQLimitBlob == null)
            return null;

        // The empty blob comes from the ILimitBlobFactory resolved through
        // ServiceLocator.ObjectFactory, so the service locator must be configured before this
        // runs. The four lists are then filled by appending to whatever that empty blob already
        // holds.
        LimitBlob limitBlob = ServiceLocator.ObjectFactory.Create<ILimitBlobFactory>().CreateEmpty();

        // Every Cq list holds the same CQBreakdownLimit type. Which domain class an entry becomes,
        // such as DotGainBreakdownLimit, depends only on the list it sits in. Each of the four
        // converters copies the same five values.
        limitBlob.DotGainBreakdownLimits.AddRange(cQLimitBlob.DotGainBreakdownLimits.Select(x => x.ToDotGainBreakdownLimit()).ToList());
        limitBlob.SpotColorToneValueIncreaseBreakdownLimits.AddRange(
            cQLimitBlob.SpotColorToneValueIncreaseBreakdownLimits.Select(x => x.ToSpotColorToneValueIncreaseBreakdownLimit()).ToList());
        limitBlob.ToneSpreadBreakdownLimits.AddRange(cQLimitBlob.ToneSpreadBreakdownLimits.Select(x => x.ToToneSpreadBreakdownLimit()).ToList());
        limitBlob.DeltaSpotColorToneValueBreakdownLimits.AddRange(
            cQLimitBlob.DeltaSpotColorToneValueBreakdownLimits.Select(x => x.ToDeltaSpotColorToneValueBreakdownLimit()).ToList());

        return limitBlob;
    }
    
    /// <summary>Maps a domain LimitBlob to a Cq limit blob entity.</summary>
    public static CQLimitBlob? ToCQLimitBlob(this LimitBlob? limitBlob)
    {
        if (limitBlob == null)
            return null;

        // Starts from an empty CQLimitBlob and fills it through its Add methods, not by assigning
        // lists.
        var cqLimitBlob = new CQLimitBlob();

        // A null domain list is skipped, and the matching Cq list stays as the constructor left
        // it. Each entry goes through ToCQBreakdownLimit, which throws ArgumentNullException on a
        // null entry.
        if (limitBlob.DotGainBreakdownLimits != null)
            cqLimitBlob.AddDotGainBreakdownLimits(limitBlob.DotGainBreakdownLimits.Select(bl => bl.ToCQBreakdownLimit()));

        if (limitBlob.SpotColorToneValueIncreaseBreakdownLimits != null)
            cqLimitBlob.AddSpotColorToneValueIncreaseBreakdownLimits(limitBlob.SpotColorToneValueIncreaseBreakdownLimits.Select(bl => bl.ToCQBreakdownLimit()));

        if (limitBlob.ToneSpreadBreakdownLimits != null)
            cqLimitBlob.AddToneSpreadBreakdownLimits(limitBlob.ToneSpreadBreakdownLimits.Select(bl => bl.ToCQBreakdownLimit()));

        if (limitBlob.DeltaSpotColorToneValueBreakdownLimits != null)
            cqLimitBlob.AddDeltaSpotColorToneValueBreakdownLimits(limitBlob.DeltaSpotColorToneValueBreakdownLimits.Select(bl => bl.ToCQBreakdownLimit()));

        return cqLimitBlob;
    }

    #endregion

    #region ToDELTA_TYPE

    /// <summary>
    /// Enum.IsDefined is checked first because ToString on an undefined value returns its number,
    /// for example "42". Enum.TryParse accepts numeric strings, so without the check that number
    /// would be carried into DELTA_TYPE unchanged. This TryParse overload is case-sensitive, so
    /// member names must match exactly, including their casing.
    /// </summary>
    public static DELTA_TYPE ToDELTA_TYPE(this CQDELTA_TYPEEnum source)
    {
        // Maps by member name rather than by numeric value. A value not defined in the source
        // enum, or a name with no counterpart in DELTA_TYPE, becomes DELTA_TYPE.UNKNOWN instead of
        // throwing, unlike the switch-based mappers in this class.
        return Enum.IsDefined(source) && Enum.TryParse(source.ToString(), out DELTA_TYPE deltaType) ? deltaType : DELTA_TYPE.UNKNOWN;
    }

    /// <summary>
    /// Uses the same guard in the other direction. A defined DELTA_TYPE member whose name has no
    /// exact match in CQDELTA_TYPEEnum makes TryParse fail and yields CQDELTA_TYPEEnum.UNKNOWN. A
    /// valid value can therefore come back from a round trip as UNKNOWN.
    /// </summary>
    public static CQDELTA_TYPEEnum ToCQDELTA_TYPEEnum(this DELTA_TYPE source)
    {
        // This is the reverse of ToDELTA_TYPE and also matches by name. Undefined values and names
        // missing from the Cq enum fall back to CQDELTA_TYPEEnum.UNKNOWN.
        return Enum.IsDefined(source) && Enum.TryParse(source.ToString(), out CQDELTA_TYPEEnum deltaType) ? deltaType : CQDELTA_TYPEEnum.UNKNOWN;
    }

    #endregion ToDELTA_TYPE

    #region ToCqResultType

    /// <summary>
    /// Maps a <see cref="RESULT_TYPE"/> to the Produce <see cref="CQResultType"/> enum.
    /// </summary>
    public static CQResultType ToCqResultType(this RESULT_TYPE source) =>
        source switch
        {
            RESULT_TYPE.Unknown => CQResultType.Unknown,
            RESULT_TYPE.Measurement => CQResultType.Measurement,
            RESULT_TYPE.Calibration => CQResultType.Calibration,
            RESULT_TYPE.SubSpectralFunctionEvaluation => CQResultType.SubSpectralFunctionEvaluation,
            RESULT_TYPE.Migration => CQResultType.Migration,
            RESULT_TYPE.Primaries => CQResultType.Primaries,
            RESULT_TYPE.Thickness => CQResultType.Thickness,
            RESULT_TYPE.Comparison => CQResultType.Comparison,
            _ => throw new ArgumentOutOfRangeException(nameof(source), source, $"Unsupported result type: {source}")
        };

    #endregion

    #region ToLimit

    /// <summary>
    /// Copies every CQLimit field into a new Limit. Only the illuminant, observer, adjustment mode,
    /// target colour depth and limit blob are converted, and the rest are plain copies. Light is
    /// stored as the enum's member name text, so D65 becomes "D65", while Observer is stored as the
    /// enum's numeric value. ToCQLimit does not read these two fields directly but rebuilds them
    /// through GetStdIlluminant and GetStdObserver.
    /// </summary>
    public static Limit ToLimit(this CQLimit cQLimit)
    {
        // This field list mirrors the one in ToCQLimit. A field added to only one of the two
        // methods is lost on a round trip. Converting the blob needs the service locator whenever
        // LimitBlobEntity is not null.
        var limit = new Limit
        {
            StandardOid = cQLimit.StandardOid,
            dE_CIELab = cQLimit.dE_CIELab,
            dE_94 = cQLimit.dE_94,
            dE_2000 = cQLimit.dE_2000,
            lL = cQLimit.lL,
            uL = cQLimit.uL,
            la = cQLimit.la,
            ua = cQLimit.ua,
            lb = cQLimit.lb,
            ub = cQLimit.ub,
            lC = cQLimit.lC,
            uC = cQLimit.uC,
            lh = cQLimit.lh,
            uh = cQLimit.uh,
            lX = cQLimit.lX,
            uX = cQLimit.uX,
            lY = cQLimit.lY,
            uY = cQLimit.uY,
            lZ = cQLimit.lZ,
            uZ = cQLimit.uZ,
            dCMC = cQLimit.dCMC,
            dFMC2 = cQLimit.dFMC2,
            dE_Hunter = cQLimit.dE_Hunter,
            Light = cQLimit.Light.ToString(),
            Observer = (int?)cQLimit.Observer,
            BorderlinePercent = cQLimit.BorderlinePercent,
            dCMC_l = cQLimit.dCMC_l,
            dCMC_c = cQLimit.dCMC_c,
            dE_94_kl = cQLimit.dE_94_kl,
            dE_94_kc = cQLimit.dE_94_kc,
            dE_94_kh = cQLimit.dE_94_kh,
            dE_2000_kl = cQLimit.dE_2000_kl,
            dE_2000_kc = cQLimit.dE_2000_kc,
            dE_2000_kh = cQLimit.dE_2000_kh,
            SpectrumCorrectionMode = ToSpectrumAdjustmentModeEnum(cQLimit.SpectrumCorrectionMode),
            Name = cQLimit.Name,
            TargetColorDepth = (int?) cQLimit.TargetColorDepth.ToCOLOR_DEPTH_LEVEL(),
            MetamerismLight_1 = cQLimit.MetamerismLight_1,
            MetamerismLight_2 = cQLimit.MetamerismLight_2,
            deltaDotGain = cQLimit.deltaDotGain,
            deltaDensity_ANSI_T = cQLimit.deltaDensity_ANSI_T,
            deltaDensity_DIN = cQLimit.deltaDensity_DIN,
            IsDIN6175_1 = cQLimit.IsDIN6175_1,
            dDIN6175_2 = cQLimit.dDIN6175_2,
            dDIN6175_2_paintout = cQLimit.dDIN6175_2_paintout,
            Sequence = cQLimit.Sequence,
            LimitsOrder = cQLimit.LimitsOrder,
            DefaultLimit = cQLimit.DefaultLimit,
            ApplySaunderson = cQLimit.ApplySaunderson,
            SubtractGlossStd = cQLimit.SubtractGlossStd,
            GlossSubtractionStd = cQLimit.GlossSubtractionStd,
            SubtractGlossSample = cQLimit.SubtractGlossSample,
            GlossSubtractionSample = cQLimit.GlossSubtractionSample,
            dE_CIELab_i = cQLimit.dE_CIELab_i,
            dE_94_i = cQLimit.dE_94_i,
            dE_2000_i = cQLimit.dE_2000_i,
            lL_i = cQLimit.lL_i,
            uL_i = cQLimit.uL_i,
            la_i = cQLimit.la_i,
            ua_i = cQLimit.ua_i,
            lb_i = cQLimit.lb_i,
            ub_i = cQLimit.ub_i,
            lC_i = cQLimit.lC_i,
            uC_i = cQLimit.uC_i,
            lh_i = cQLimit.lh_i,
            uh_i = cQLimit.uh_i,
            lX_i = cQLimit.lX_i,
            uX_i = cQLimit.uX_i,
            lY_i = cQLimit.lY_i,
            uY_i = cQLimit.uY_i,
            lZ_i = cQLimit.lZ_i,
            uZ_i = cQLimit.uZ_i,
            dCMC_i = cQLimit.dCMC_i,
            dFMC2_i = cQLimit.dFMC2_i,
            dE_Hunter_i = cQLimit.dE_Hunter_i,
            dCMC_l_i = cQLimit.dCMC_l_i,
            dCMC_c_i = cQLimit.dCMC_c_i,
            dE_94_kl_i = cQLimit.dE_94_kl_i,
            dE_94_kc_i = cQLimit.dE_94_kc_i,
            dE_94_kh_i = cQLimit.dE_94_kh_i,
            dE_2000_kl_i = cQLimit.dE_2000_kl_i,
            dE_2000_kc_i = cQLimit.dE_2000_kc_i,
            dE_2000_kh_i = cQLimit.dE_2000_kh_i,
            dDIN6175_2_i = cQLimit.dDIN6175_2_i,
            dDIN6175_2_paintout_i = cQLimit.dDIN6175_2_paintout_i,
            UseExplicitInnerLimits = cQLimit.UseExplicitInnerLimits,
            Angle = cQLimit.Angle,
            Display = cQLimit.Display,
            Active = cQLimit.Active,
            InstrumentOffset = cQLimit.InstrumentOffset,
            InstrumentFactor = cQLimit.InstrumentFactor,
            lGloss = cQLimit.lGloss,
            uGloss = cQLimit.uGloss,
            lGloss_i = cQLimit.lGloss_i,
            uGloss_i = cQLimit.uGloss_i,
            LimitBlobEntity = cQLimit.LimitBlobEntity.ToLimitBlob(),
            lDeltaDensityIsoE = cQLimit.lDeltaDensityIsoE,
            uDeltaDensityIsoE = cQLimit.uDeltaDensityIsoE,
            lDeltaDensityIsoE_i = cQLimit.lDeltaDensityIsoE_i,
            uDeltaDensityIsoE_i = cQLimit.uDeltaDensityIsoE_i,
            MidToneSpread = cQLimit.MidToneSpread,
            MidToneSpread_i = cQLimit.MidToneSpread_i,
            DeltaSpotColorToneValue = cQLimit.DeltaSpotColorToneValue,
            DeltaSpotColorToneValue_i = cQLimit.DeltaSpotColorToneValue_i,
            FilterStandardStatus = cQLimit.FilterStandardStatus,
            StatusRelativeMode = cQLimit.StatusRelativeMode,
            DensityLambdaMaxRelativeMode = cQLimit.DensityLambdaMaxRelativeMode,
            DensityDinRelativeMode = cQLimit.DensityDinRelativeMode,
            DensityIsoERelativeMode = cQLimit.DensityIsoERelativeMode,
            DensityIsoTRelativeMode = cQLimit.DensityIsoTRelativeMode,
            lDensityIsoE = cQLimit.lDensityIsoE,
            uDensityIsoE = cQLimit.uDensityIsoE,
            lDensityIsoE_i = cQLimit.lDensityIsoE_i,
            uDensityIsoE_i = cQLimit.uDensityIsoE_i,
            lBrillianceIndex = cQLimit.lBrillianceIndex,
            uBrillianceIndex = cQLimit.uBrillianceIndex,
            lBrillianceIndex_i = cQLimit.lBrillianceIndex_i,
            uBrillianceIndex_i = cQLimit.uBrillianceIndex_i,
            lDeltaBrillianceIndex = cQLimit.lDeltaBrillianceIndex,
            uDeltaBrillianceIndex = cQLimit.uDeltaBrillianceIndex,
            lDeltaBrillianceIndex_i = cQLimit.lDeltaBrillianceIndex_i,
            uDeltaBrillianceIndex_i = cQLimit.uDeltaBrillianceIndex_i,
            lSurfaceTemperature = cQLimit.lSurfaceTemperature,
            uSurfaceTemperature = cQLimit.uSurfaceTemperature,
            lSurfaceTemperature_i = cQLimit.lSurfaceTemperature_i,
            uSurfaceTemperature_i = cQLimit.uSurfaceTemperature_i
        };

        return limit;
    }

    #endregion ToLimit

    #region FromDeltaTypeOrDefault
    /// <summary>
    /// Converts a Cq delta type to a list of limit identifiers.
    /// </summary>
    public static List<LimitIdentifier> FromDeltaTypeOrDefault(this CQDELTA_TYPEEnum cQDELTA_TYPE)
    {
        // The Cq delta type passes through ToDELTA_TYPE first. An undefined or unmatched value
        // therefore reaches LimitIdentifier.FromDeltaTypeOrDefault as DELTA_TYPE.UNKNOWN instead
        // of throwing here.
        return LimitIdentifier.FromDeltaTypeOrDefault(cQDELTA_TYPE.ToDELTA_TYPE());
    }
    #endregion

    #region ToEvaluationCondition

    /// <summary>
    /// Builds an evaluation condition from a Cq limit. It first converts the limit with ToLimit,
    /// then reads its settings through the Limit getters and combines them with the geometry type
    /// derived from the given specular geometry. It throws NullReferenceException when the limit's
    /// illuminant and observer pair cannot be resolved.
    /// </summary>
    public static IEvaluationCondition ToEvaluationCondition(this CQLimit cqEvaluationCondition, SpecularGeometryType specularGeometryType)
    {
        // Any exception from ToLimit surfaces here, such as an unlisted adjustment mode or depth
        // level, or a blob conversion without a configured service locator.
        var evalCondition = cqEvaluationCondition.ToLimit();
        var geometryType = specularGeometryType.GetGeometryType();
        // The specular type is looked up with the limit's own angle sequence. The geometry's
        // DefaultSequence is used only when the getter returns null. A zero is not null, so it is
        // passed as zero here even though it is cleared below.
        var specularType = geometryType.GetSpecularTypeFromAngleSequence(evalCondition.GetAngleSequence() ?? geometryType.DefaultSequence);
        var stdIlluminantObserver = evalCondition.GetStdIlluminantObserver();

        if (stdIlluminantObserver == null)
            throw new NullReferenceException("The std illuminant observer could not be found.");

        var angleSequence = evalCondition.GetAngleSequence();
        // Sequences below 1 are stored as null. Worked cases: a getter result of 0 means the
        // specular type was looked up for 0 and AngleSequence becomes null. A result of 2 uses 2
        // for both. A result of null means the specular type comes from DefaultSequence and
        // AngleSequence stays null.
        angleSequence = angleSequence < 1 ? null : angleSequence;

        // Illuminant and observer come from the enums of the resolved pair. The gloss, instrument,
        // Saunderson and adjustment settings come from the Limit getters, not from its raw fields.
        // The specular type is converted with ToColorQualitySpecularTypeEnum.
        var limitEvaluationCondition = new Limit.LimitEvaluationCondition
        {
            StdIlluminantEnum = stdIlluminantObserver.Illuminant.Enum,
            StdObserverEnum = stdIlluminantObserver.Observer.Enum,
            SubtractGlossStd = evalCondition.GetSubtractGlossStd(),
            GlossSubtractionStd = evalCondition.GetGlossSubtractionStd(),
            SubtractGlossSample = evalCondition.GetSubtractGlossSample(),
            GlossSubtractionSample = evalCondition.GetGlossSubtractionSample(),
            InstrumentFactor = evalCondition.GetInstrumentFactor(),
            InstrumentOffset = evalCondition.GetInstrumentOffset(),
            ApplySaunderson = evalCondition.GetApplySaunderson(),
            SpectrumAdjustmentModeEnum = evalCondition.GetSpectrumAdjustmentMode().ModeEnum,
            AngleSequence = angleSequence,
            SpecularTypeEnum = specularType.ToColorQualitySpecularTypeEnum()
        };

        return limitEvaluationCondition;
    }

    #endregion ToEvaluationCondition

    #region ToCQLimit

    /// <summary>
    /// The reverse of ToLimit. Light and Observer are resolved through GetStdIlluminant and
    /// GetStdObserver and then converted with ToCQStdIlluminantEnum and ToCQStdObserverEnum, so an
    /// illuminant or observer with no Cq counterpart throws. TargetColorDepth is cast from int? to
    /// COLOR_DEPTH_LEVEL? before it is mapped, and a null LimitBlobEntity stays null.
    /// </summary>
    public static CQLimit ToCQLimit(this Limit limit)
    {
        var cqLimit = new CQLimit
        {
            StandardOid = limit.StandardOid,
            dE_CIELab = limit.dE_CIELab,
            dE_94 = limit.dE_94,
            dE_2000 = limit.dE_2000,
            lL = limit.lL,
            uL = limit.uL,
            la = limit.la,
            ua = limit.ua,
            lb = limit.lb,
            ub = limit.ub,
            lC = limit.lC,
            uC = limit.uC,
            lh = limit.lh,
            uh = limit.uh,
            lX = limit.lX,
            uX = limit.uX,
            lY = limit.lY,
            uY = limit.uY,
            lZ = limit.lZ,
            uZ = limit.uZ,
            dCMC = limit.dCMC,
            dFMC2 = limit.dFMC2,
            dE_Hunter = limit.dE_Hunter,
            Light = limit.GetStdIlluminant().Enum.ToCQStdIlluminantEnum(),
            Observer = limit.GetStdObserver().Enum.ToCQStdObserverEnum(),
            BorderlinePercent = limit.BorderlinePercent,
            dCMC_l = limit.dCMC_l,
            dCMC_c = limit.dCMC_c,
            dE_94_kl = limit.dE_94_kl,
            dE_94_kc = limit.dE_94_kc,
            dE_94_kh = limit.dE_94_kh,
            dE_2000_kl = limit.dE_2000_kl,
            dE_2000_kc = limit.dE_2000_kc,
            dE_2000_kh = limit.dE_2000_kh,
            SpectrumCorrectionMode = limit.SpectrumCorrectionMode.ToCQSpectrumAdjustmentModeEnum(),
            Name = limit.Name,
            TargetColorDepth = ((COLOR_DEPTH_LEVEL?)limit.TargetColorDepth).ToPRITEVIO_DEPTH_LEVELEnum(),
            MetamerismLight_1 = limit.MetamerismLight_1,
            MetamerismLight_2 = limit.MetamerismLight_2,
            deltaDotGain = limit.deltaDotGain,
            deltaDensity_ANSI_T = limit.deltaDensity_ANSI_T,
            deltaDensity_DIN = limit.deltaDensity_DIN,
            IsDIN6175_1 = limit.IsDIN6175_1,
            dDIN6175_2 = limit.dDIN6175_2,
            dDIN6175_2_paintout = limit.dDIN6175_2_paintout,
            Sequence = limit.Sequence,
            LimitsOrder = limit.LimitsOrder,
            DefaultLimit = limit.DefaultLimit,
            ApplySaunderson = limit.ApplySaunderson,
            SubtractGlossStd = limit.SubtractGlossStd,
            GlossSubtractionStd = limit.GlossSubtractionStd,
            SubtractGlossSample = limit.SubtractGlossSample,
            GlossSubtractionSample = limit.GlossSubtractionSample,
            dE_CIELab_i = limit.dE_CIELab_i,
            dE_94_i = limit.dE_94_i,
            dE_2000_i = limit.dE_2000_i,
            lL_i = limit.lL_i,
            uL_i = limit.uL_i,
            la_i = limit.la_i,
            ua_i = limit.ua_i,
            lb_i = limit.lb_i,
            ub_i = limit.ub_i,
            lC_i = limit.lC_i,
            uC_i = limit.uC_i,
            lh_i = limit.lh_i,
            uh_i = limit.uh_i,
            lX_i = limit.lX_i,
            uX_i = limit.uX_i,
            lY_i = limit.lY_i,
            uY_i = limit.uY_i,
            lZ_i = limit.lZ_i,
            uZ_i = limit.uZ_i,
            dCMC_i = limit.dCMC_i,
            dFMC2_i = limit.dFMC2_i,
            dE_Hunter_i = limit.dE_Hunter_i,
            dCMC_l_i = limit.dCMC_l_i,
            dCMC_c_i = limit.dCMC_c_i,
            dE_94_kl_i = limit.dE_94_kl_i,
            dE_94_kc_i = limit.dE_94_kc_i,
            dE_94_kh_i = limit.dE_94_kh_i,
            dE_2000_kl_i = limit.dE_2000_kl_i,
            dE_2000_kc_i = limit.dE_2000_kc_i,
            dE_2000_kh_i = limit.dE_2000_kh_i,
            dDIN6175_2_i = limit.dDIN6175_2_i,
            dDIN6175_2_paintout_i = limit.dDIN6175_2_paintout_i,
            UseExplicitInnerLimits = limit.UseExplicitInnerLimits,
            Angle = limit.Angle,
            Display = limit.Display,
            Active = limit.Active,
            InstrumentOffset = limit.InstrumentOffset,
            InstrumentFactor = limit.InstrumentFactor,
            lGloss = limit.lGloss,
            uGloss = limit.uGloss,
            lGloss_i = limit.lGloss_i,
            uGloss_i = limit.uGloss_i,
            LimitBlobEntity = limit.LimitBlobEntity?.ToCQLimitBlob(),
            lDeltaDensityIsoE = limit.lDeltaDensityIsoE,
            uDeltaDensityIsoE = limit.uDeltaDensityIsoE,
            lDeltaDensityIsoE_i = limit.lDeltaDensityIsoE_i,
            uDeltaDensityIsoE_i = limit.uDeltaDensityIsoE_i,
            MidToneSpread = limit.MidToneSpread,
            MidToneSpread_i = limit.MidToneSpread_i,
            DeltaSpotColorToneValue = limit.DeltaSpotColorToneValue,
            DeltaSpotColorToneValue_i = limit.DeltaSpotColorToneValue_i,
            FilterStandardStatus = limit.FilterStandardStatus,
            StatusRelativeMode = limit.StatusRelativeMode,
            DensityLambdaMaxRelativeMode = limit.DensityLambdaMaxRelativeMode,
            DensityDinRelativeMode = limit.DensityDinRelativeMode,
            DensityIsoERelativeMode = limit.DensityIsoERelativeMode,
            DensityIsoTRelativeMode = limit.DensityIsoTRelativeMode,
            lDensityIsoE = limit.lDensityIsoE,
            uDensityIsoE = limit.uDensityIsoE,
            lDensityIsoE_i = limit.lDensityIsoE_i,
            uDensityIsoE_i = limit.uDensityIsoE_i,
            lBrillianceIndex = limit.lBrillianceIndex,
            uBrillianceIndex = limit.uBrillianceIndex,
            lBrillianceIndex_i = limit.lBrillianceIndex_i,
            uBrillianceIndex_i = limit.uBrillianceIndex_i,
            lDeltaBrillianceIndex = limit.lDeltaBrillianceIndex,
            uDeltaBrillianceIndex = limit.uDeltaBrillianceIndex,
            lDeltaBrillianceIndex_i = limit.lDeltaBrillianceIndex_i,
            uDeltaBrillianceIndex_i = limit.uDeltaBrillianceIndex_i,
            lSurfaceTemperature = limit.lSurfaceTemperature,
            uSurfaceTemperature = limit.uSurfaceTemperature,
            lSurfaceTemperature_i = limit.lSurfaceTemperature_i,
            uSurfaceTemperature_i = limit.uSurfaceTemperature_i
        };

        return cqLimit;
    }

    #endregion ToCQLimit

    #region ToCQAbstractSample

    /// <summary>
    /// Dispatches on the runtime type. The three standard arms all end in ToCQStandard, and they
    /// come before the Sample arm because ToCQSample also accepts a Standard as a Sample. C#
    /// rejects a switch arm that an earlier arm already covers, so the narrower types must stay
    /// first. Plain samples become CQSample, breakdowns and substrates use their own converters,
    /// and any other type throws ArgumentException naming that type.
    /// </summary>
    public static CQAbstractSample ToCQAbstractSample(this AbstractSample sample) =>
        sample switch
        {
            MasterStandard masterStandard => masterStandard.ToCQStandard(),
            DependentStandard dependentStandard => dependentStandard.ToCQStandard(),
            Standard standard => standard.ToCQStandard(),
            Domain.DbEntities.SampleAggregate.Sample cqSample => cqSample.ToCQSample<CQSample>(),
            Breakdown breakdown => breakdown.ToCQBreakdown(),
            Substrate substrate => substrate.ToCQSubstrate(),
            _ => throw new ArgumentException("Unsupported sample type: " + sample.GetType().Name, nameof(sample))
        };

    /// <summary>
    /// Null stays null, and the six lifecycle states map to the Cq members with the same names. Any
    /// other value throws. MapCQAbstractSample uses this for Status.
    /// </summary>
    public static CQSampleLifeCycleStatusEnum? ToCQSampleLifeCycleStatusEnum(this SampleLifeCycleStatusEnum? status)
    {
        if (!status.HasValue)
            return null;

        return status switch
        {
            SampleLifeCycleStatusEnum.Undefined => CQSampleLifeCycleStatusEnum.Undefined,
            SampleLifeCycleStatusEnum.Default => CQSampleLifeCycleStatusEnum.Default,
            SampleLifeCycleStatusEnum.Reference => CQSampleLifeCycleStatusEnum.Reference,
            SampleLifeCycleStatusEnum.Actual => CQSampleLifeCycleStatusEnum.Actual,
            SampleLifeCycleStatusEnum.Defect => CQSampleLifeCycleStatusEnum.Defect,
            SampleLifeCycleStatusEnum.Inline => CQSampleLifeCycleStatusEnum.Inline,
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
        };
    }

    /// <summary>
    /// The nullable twin of the non-nullable ToCQFORMULATION_TYPEEnum further down, and the two
    /// tables must stay identical. Two names differ: GIVEN_MASTERBATCH becomes GivenMasterbatch and
    /// CALCULATEDMASTERBATCH becomes Calculated. Matching by name, as the delta-type mappers do,
    /// would therefore fail for these two.
    /// </summary>
    public static CQFORMULATION_TYPEEnum? ToCQFORMULATION_TYPEEnum(this FORMULATION_TYPE? formulationType)
    {
        if (!formulationType.HasValue)
            return null;

        return formulationType switch
        {
            FORMULATION_TYPE.Solid => CQFORMULATION_TYPEEnum.Solid,
            FORMULATION_TYPE.GIVEN_MASTERBATCH => CQFORMULATION_TYPEEnum.GivenMasterbatch,
            FORMULATION_TYPE.ANILOX => CQFORMULATION_TYPEEnum.Anilox,
            FORMULATION_TYPE.THIN_FILM => CQFORMULATION_TYPEEnum.ThinFilm,
            FORMULATION_TYPE.PrProcess => CQFORMULATION_TYPEEnum.PrProcess,
            FORMULATION_TYPE.CALCULATEDMASTERBATCH => CQFORMULATION_TYPEEnum.Calculated,
            FORMULATION_TYPE.Volume => CQFORMULATION_TYPEEnum.Volume,
            _ => throw new ArgumentOutOfRangeException(nameof(formulationType), formulationType, null),
        };
    }

    /// <summary>
    /// The reverse table with the same two renamings, so Calculated becomes CALCULATEDMASTERBATCH
    /// and GivenMasterbatch becomes GIVEN_MASTERBATCH. Null returns null, and an unlisted value
    /// throws.
    /// </summary>
    public static FORMULATION_TYPE? ToFORMULATION_TYPE(this CQFORMULATION_TYPEEnum? cqFormulationType)
    {
        if (!cqFormulationType.HasValue)
            return null;

        return cqFormulationType switch
        {
            CQFORMULATION_TYPEEnum.Solid => FORMULATION_TYPE.Solid,
            CQFORMULATION_TYPEEnum.GivenMasterbatch => FORMULATION_TYPE.GIVEN_MASTERBATCH,
            CQFORMULATION_TYPEEnum.Anilox => FORMULATION_TYPE.ANILOX,
            CQFORMULATION_TYPEEnum.ThinFilm => FORMULATION_TYPE.THIN_FILM,
            CQFORMULATION_TYPEEnum.PrProcess => FORMULATION_TYPE.PrProcess,
            CQFORMULATION_TYPEEnum.Calculated => FORMULATION_TYPE.CALCULATEDMASTERBATCH,
            CQFORMULATION_TYPEEnum.Volume => FORMULATION_TYPE.Volume,
            _ => throw new ArgumentOutOfRangeException(nameof(cqFormulationType), cqFormulationType, null)
        };
    }

    #endregion ToCQAbstractSample

    #region ToCQAbstractSample

    /// <summary>
    /// Copies the fields shared by every sample kind. ToCQSample, ToCQBreakdown, ToCQWhitebase and
    /// ToCQSubstrate each call it after setting their own fields. It writes into the object it is
    /// given instead of returning one, so each caller decides which concrete Cq type to create.
    /// </summary>
    private static void MapCQAbstractSample(AbstractSample sample, CQAbstractSample cqAbstractSample)
    {
        cqAbstractSample.Oid = sample.Oid;
        cqAbstractSample.Name = sample.Name;
        cqAbstractSample.Memo = sample.Memo;
        cqAbstractSample.L = sample.L;
        cqAbstractSample.a = sample.a;
        cqAbstractSample.b = sample.b;
        cqAbstractSample.C = sample.C;
        cqAbstractSample.h = sample.h;
        cqAbstractSample.Contrast = sample.Contrast;
        cqAbstractSample.CreationDate = sample.CreationDate;
        cqAbstractSample.ModificationDate = sample.ModificationDate;
        // Status goes through the nullable converter, so a missing status stays null and an
        // unlisted status throws.
        cqAbstractSample.Status = sample.Status.ToCQSampleLifeCycleStatusEnum();
        cqAbstractSample.MyId = sample.MyId;
        cqAbstractSample.ColorPreview = sample.ColorPreview;
        // A null custom property dictionary becomes an empty one, so the Cq object always receives
        // a dictionary. Keys are kept, and each value is rebuilt with a null PropertyTypeId
        // replaced by an empty string. DisplayValue() is evaluated now, so the stored display text
        // is fixed at mapping time.
        cqAbstractSample.CustomProperties = (sample.CustomProperties ?? new Dictionary<string, DomainCustomProperty>())
            .ToDictionary(
                i => i.Key,
                i => new CQDomainCustomProperty(
                    i.Value.PropertyTypeId ?? "",
                    i.Value.RecordOid,
                    i.Value.RecordSequence,
                    i.Value.PropertyValue,
                    i.Value.Type,
                    i.Value.DisplayValue()));

        // The null test is needed because ToCQBlobSample throws ArgumentNullException on null. A
        // sample without a blob gets a null BlobSample.
        cqAbstractSample.BlobSample = sample.BlobSample != null ? sample.BlobSample.ToCQBlobSample() : null;
        // Each measurement is converted with ToCQMeasurement and appended through AddMeasurements,
        // in the order Measurements yields them.
        cqAbstractSample.AddMeasurements(sample.Measurements.Select(m => m.ToCQMeasurement()));
    }

    /// <summary>
    /// Generic so that ToCQStandard can reuse it with CQStandard, and the new() constraint lets it
    /// create any CQSample subtype. It sets the sample fields first, then appends breakdowns and
    /// solid recipes, and finally writes the shared fields through MapCQAbstractSample.
    /// </summary>
    public static T ToCQSample<T>(this Domain.DbEntities.SampleAggregate.Sample sample) where T : CQSample, new()
    {
        // HasOpticalContact is true for any non-zero Contact, such as 1 or -1, and false for null
        // or 0. Substrate is never null in the result, because ToCQSubstrate returns an empty
        // CQSubstrate for a null substrate. FormulationType and ColorimetrySampleType keep null as
        // null.
        var cqSample = new T
        {
            Thickness = sample.Thickness.GetValueOrDefault(), // Value may sometimes be null
            Viscosity = sample.Viscosity,
            Topcoat = sample.Topcoat,
            Titer = sample.Titer,
            HasOpticalContact = sample.Contact.HasValue && sample.Contact.Value != 0,
            SelectedCalibration = sample.SelectedCalibration,
            BatchAmount = sample.BatchAmount,
            IsMetallic = sample.Metallic,
            Concentration = sample.Concentration,
            RenderCorrection = sample.RenderCorrection,
            FormulationType = sample.FormulationType.ToCQFORMULATION_TYPEEnum(),
            ColorimetrySampleType = sample.ColorimetrySampleType.ToPRITEVIOIMETRY_SAMPLE_TYPEEnum(),
            ManuallyChanged = sample.ManuallyChanged,
            SamplingAmount = sample.SamplingAmount,
            PigmentWeight = sample.PigmentWeight,
            BinderWeight = sample.BinderWeight,
            SubstrateOid = sample.SubstrateOid,
            RecipeInfo = sample.RecipeInfo,
            SeWarning = sample.SeWarning,
            FormulationParametersOid = sample.FormulationParametersOid,
            Price = sample.Price,
            RememberedSelectedCalibration = sample.RememberedSelectedCalibration,
            CalibrationBinderConc = sample.CalibrationBinderConc,
            CalibrationColorantConc = sample.CalibrationColorantConc,
            CalibrationWhiteConc = sample.CalibrationWhiteConc,
            CalibrationBlackConc = sample.CalibrationBlackConc,
            CalibrationAdditionalIngredient1Conc = sample.CalibrationAdditionalIngredient1Conc,
            CalibrationAdditionalIngredient2Conc = sample.CalibrationAdditionalIngredient2Conc,
            TransientInkFilmThickness = sample.TransientInkFilmThickness,
            TransientInkFilmThicknessMinimum = sample.TransientInkFilmThicknessMinimum,
            MaxBatchAmount = sample.MaxBatchAmount,
            PhysicalSampleDeltaE = sample.PhysicalSampleDeltaE,
            ManuallyChangedRecipe = sample.ManuallyChangedRecipe,
            Substrate = sample.Substrate.ToCQSubstrate()
        };

        // Each breakdown becomes a full CQBreakdown and runs MapCQAbstractSample for itself, so
        // breakdowns carry their own measurements and custom properties. Each solid recipe goes
        // through ToCQSolidRecipe, which throws for a null entry.
        cqSample.AddBreakdowns(sample.Breakdowns.Select(b => b.ToCQBreakdown()));
        cqSample.AddSolidRecipes(sample.SolidRecipes.Select(b => b.ToCQSolidRecipe()));
        
        MapCQAbstractSample(sample, cqSample);

        return cqSample;
    }

    #endregion ToCQAbstractSample

    #region ToCQSolidRecipe

    /// <summary>
    /// Copies a solid recipe field by field. Only the ingredient type, expert rating, viscosity
    /// unit and colour group are converted. IngredientType.None becomes null, and
    /// ToIngredientTypeEnum turns that null back into None.
    /// </summary>
    public static CQSolidRecipe ToCQSolidRecipe(this SolidRecipe solidRecipe)
    {
        if (solidRecipe == null)
            throw new ArgumentNullException(nameof(solidRecipe));

        // A null Unit and VISCOSITY_UNIT.undefined both give null. The undefined check is needed
        // because ToCQVISCOSITY_UNITEnum has no arm for undefined and would throw. A null colour
        // group stays null instead of reaching ToPriteVioGroupEnum.
        var cqSolidRecipe = new CQSolidRecipe
        {
            SampleOid = solidRecipe.SampleOid,
            Sequence = solidRecipe.Sequence,
            IngredientOid = solidRecipe.IngredientOid,
            IngredientType = solidRecipe.IngredientType.ToCQIngredientTypeEnum(),
            IngredientName = solidRecipe.IngredientName,
            Concentration = solidRecipe.Concentration,
            VolumetricContent = solidRecipe.VolumetricContent,
            FormulationConcentration = solidRecipe.FormulationConcentration,
            FormulationConcentration1 = solidRecipe.FormulationConcentration1,
            Supplier = solidRecipe.Supplier,
            ExpertRating = solidRecipe.ExpertRating.ToCQEXPERTSYSTEM_RATINGEnum(),
            IngredientBindConc = solidRecipe.IngredientBindConc,
            IngredientConc = solidRecipe.IngredientConc,
            IngredientDensity = solidRecipe.IngredientDensity,
            HyperLink = solidRecipe.HyperLink,
            PhysicalSampleConcentration = solidRecipe.PhysicalSampleConcentration,
            Viscosity = solidRecipe.Viscosity,
            Unit = solidRecipe.Unit.HasValue && solidRecipe.Unit.Value != VISCOSITY_UNIT.undefined ? solidRecipe.Unit.Value.ToCQVISCOSITY_UNITEnum() : null,
            SolvConc = solidRecipe.SolvConc,
            InkConc = solidRecipe.InkConc,
            HeavyInkViscosity = solidRecipe.HeavyInkViscosity,
            PrInkAmount = solidRecipe.PrInkAmount,
            PrInkAddition = solidRecipe.PrInkAddition,
            InkPasteConc = solidRecipe.InkPasteConc,
            InkTechBinderConc = solidRecipe.InkTechBinderConc,
            HeavyInkAmount = solidRecipe.HeavyInkAmount,
            HeavyInkAddition = solidRecipe.HeavyInkAddition,
            PasteInkAmount = solidRecipe.PasteInkAmount,
            PasteInkAddition = solidRecipe.PasteInkAddition,
            IsFixed = solidRecipe.IsFixed,
            IngredientPrice = solidRecipe.IngredientPrice,
            ColorIndex = solidRecipe.ColorIndex,
            ColorPreview = solidRecipe.ColorPreview,
            IngredientColorGroup = solidRecipe.IngredientColorGroup.HasValue ? solidRecipe.IngredientColorGroup.Value.ToPriteVioGroupEnum() : null,
            ConcentrationFactor = solidRecipe.ConcentrationFactor,
            ProductCode = solidRecipe.ProductCode,
            MinimumConcentration = solidRecipe.MinimumConcentration,
            MaximumConcentration = solidRecipe.MaximumConcentration,
            FixedConcentration = solidRecipe.FixedConcentration,
            LotNo = solidRecipe.LotNo,
            Comment = solidRecipe.Comment,
            FixFormulationConcentration = solidRecipe.FixFormulationConcentration
        };

        return cqSolidRecipe;
    }

    /// <summary>
    /// Rebuilds a domain SolidRecipe through the factory using positional arguments, so their order
    /// must match ISolidRecipeFactory.Create exactly. Swapping two arguments of the same type would
    /// still build. Fields such as SampleOid, Supplier and HyperLink are not among the arguments.
    /// Both parameters are checked for null before anything is read.
    /// </summary>
    public static SolidRecipe ToSolid(this CQSolidRecipe cqSolidRecipe, ISolidRecipeFactory solidRecipeFactory)
    {
        if (cqSolidRecipe == null)
            throw new ArgumentNullException(nameof(cqSolidRecipe));

        if (solidRecipeFactory == null)
            throw new ArgumentNullException(nameof(solidRecipeFactory));

        // A null IngredientName becomes an empty string, and a null IngredientType becomes
        // IngredientType.None. Unit is kept only if its number is a defined CQVISCOSITY_UNITEnum
        // member, so the Undefined member still reaches ToVISCOSITY_UNIT.
        // GetViscosityUnitOrDefault, by contrast, treats Undefined as missing. Null expert ratings
        // and colour groups stay null.
        return solidRecipeFactory.Create(
            cqSolidRecipe.Sequence,
            cqSolidRecipe.IngredientOid,
            cqSolidRecipe.IngredientType.ToIngredientTypeEnum(),
            cqSolidRecipe.IngredientName ?? string.Empty,
            cqSolidRecipe.Concentration,
            cqSolidRecipe.IngredientBindConc,
            cqSolidRecipe.IngredientConc,
            cqSolidRecipe.IngredientDensity,
            cqSolidRecipe.FormulationConcentration,
            cqSolidRecipe.FormulationConcentration1,
            cqSolidRecipe.Viscosity,
            cqSolidRecipe.SolvConc,
            cqSolidRecipe.InkConc,
            cqSolidRecipe.Unit.HasValue && Enum.IsDefined(typeof(CQVISCOSITY_UNITEnum), cqSolidRecipe.Unit.Value) ? cqSolidRecipe.Unit.Value.ToVISCOSITY_UNIT() : null,
            cqSolidRecipe.ExpertRating.HasValue ? cqSolidRecipe.ExpertRating.Value.ToEXPERTSYSTEM_RATING() : null,
            cqSolidRecipe.IngredientPrice,
            cqSolidRecipe.IsFixed,
            cqSolidRecipe.ColorPreview,
            cqSolidRecipe.ColorIndex,
            cqSolidRecipe.IngredientColorGroup.HasValue ? cqSolidRecipe.IngredientColorGroup.Value.ToColorGroup() : null,
            cqSolidRecipe.InkPasteConc,
            cqSolidRecipe.ProductCode,
            cqSolidRecipe.LotNo,
            cqSolidRecipe.Comment,
            cqSolidRecipe.FixFormulationConcentration,
            cqSolidRecipe.HeavyInkAmount,
            cqSolidRecipe.PasteInkAmount,
            cqSolidRecipe.PrInkAmount,
            cqSolidRecipe.ConcentrationFactor,
            cqSolidRecipe.VolumetricContent);
    }

    /// <summary>
    /// Maps the ten colour groups by name, and any other value throws. ToSolid calls this only when
    /// IngredientColorGroup has a value.
    /// </summary>
    public static ColorGroup ToColorGroup(this PriteVioGroupEnum priteVioGroup)
    {
        return priteVioGroup switch
        {
            PriteVioGroupEnum.None => ColorGroup.None,
            PriteVioGroupEnum.White => ColorGroup.White,
            PriteVioGroupEnum.Black => ColorGroup.Black,
            PriteVioGroupEnum.Yellow => ColorGroup.Yellow,
            PriteVioGroupEnum.Magenta => ColorGroup.Magenta,
            PriteVioGroupEnum.Cyan => ColorGroup.Cyan,
            PriteVioGroupEnum.Orange => ColorGroup.Orange,
            PriteVioGroupEnum.Green => ColorGroup.Green,
            PriteVioGroupEnum.Brown => ColorGroup.Brown,
            PriteVioGroupEnum.Special => ColorGroup.Special,
            _ => throw new ArgumentOutOfRangeException(nameof(priteVioGroup), priteVioGroup, null)
        };
    }

    /// <summary>
    /// The reverse of ToColorGroup, used by ToCQSolidRecipe. The two tables must list the same ten
    /// groups.
    /// </summary>
    public static PriteVioGroupEnum ToPriteVioGroupEnum(this ColorGroup colorGroup)
    {
        return colorGroup switch
        {
            ColorGroup.None => PriteVioGroupEnum.None,
            ColorGroup.White => PriteVioGroupEnum.White,
            ColorGroup.Black => PriteVioGroupEnum.Black,
            ColorGroup.Yellow => PriteVioGroupEnum.Yellow,
            ColorGroup.Magenta => PriteVioGroupEnum.Magenta,
            ColorGroup.Cyan => PriteVioGroupEnum.Cyan,
            ColorGroup.Orange => PriteVioGroupEnum.Orange,
            ColorGroup.Green => PriteVioGroupEnum.Green,
            ColorGroup.Brown => PriteVioGroupEnum.Brown,
            ColorGroup.Special => PriteVioGroupEnum.Special,
            _ => throw new ArgumentOutOfRangeException(nameof(colorGroup), colorGroup, null)
        };
    }

    /// <summary>
    /// IngredientType.None has no Cq member and becomes null. The other nine types map by name, and
    /// an unlisted value throws.
    /// </summary>
    public static CQIngredientTypeEnum? ToCQIngredientTypeEnum(this IngredientType ingredientType)
    {
        return ingredientType switch
        {
            IngredientType.None => null,
            IngredientType.Colorant => CQIngredientTypeEnum.Colorant,
            IngredientType.Binder => CQIngredientTypeEnum.Binder,
            IngredientType.Solvent => CQIngredientTypeEnum.Solvent,
            IngredientType.Base => CQIngredientTypeEnum.Base,
            IngredientType.Mastermix => CQIngredientTypeEnum.Mastermix,
            IngredientType.GivenMasterbatch => CQIngredientTypeEnum.GivenMasterbatch,
            IngredientType.Solid => CQIngredientTypeEnum.Solid,
            IngredientType.PrInk => CQIngredientTypeEnum.PrInk,
            IngredientType.InkPaste => CQIngredientTypeEnum.InkPaste,
            _ => throw new ArgumentOutOfRangeException(nameof(ingredientType), ingredientType, null)
        };
    }

    /// <summary>
    /// A null input yields IngredientType.None, matching the None-to-null rule of
    /// ToCQIngredientTypeEnum, so None survives a round trip. The inner switch runs only when a
    /// value is present.
    /// </summary>
    public static IngredientType ToIngredientTypeEnum(this CQIngredientTypeEnum? cqIngredientType)
    {
        return cqIngredientType.HasValue
            ? cqIngredientType.Value switch
            {
                CQIngredientTypeEnum.Colorant => IngredientType.Colorant,
                CQIngredientTypeEnum.Binder => IngredientType.Binder,
                CQIngredientTypeEnum.Solvent => IngredientType.Solvent,
                CQIngredientTypeEnum.Base => IngredientType.Base,
                CQIngredientTypeEnum.Mastermix => IngredientType.Mastermix,
                CQIngredientTypeEnum.GivenMasterbatch => IngredientType.GivenMasterbatch,
                CQIngredientTypeEnum.Solid => IngredientType.Solid,
                CQIngredientTypeEnum.PrInk => IngredientType.PrInk,
                CQIngredientTypeEnum.InkPaste => IngredientType.InkPaste,
                _ => throw new ArgumentOutOfRangeException(nameof(cqIngredientType), cqIngredientType, null)
            }
            : IngredientType.None;
    }

    /// <summary>
    /// Casts the stored integer straight to EXPERTSYSTEM_RATING without a range test. An integer
    /// outside the five ratings, for example 99, casts without error and then hits the discard arm
    /// of the overload below, which throws ArgumentOutOfRangeException. Null returns null.
    /// </summary>
    public static CQEXPERTSYSTEM_RATINGEnum? ToCQEXPERTSYSTEM_RATINGEnum(this int? rating)
    {
        if (!rating.HasValue)
            return null;

        return ((EXPERTSYSTEM_RATING) rating.Value).ToCQEXPERTSYSTEM_RATINGEnum();
    }

    /// <summary>
    /// Maps the five ratings by name. The return type is nullable, but every listed arm returns a
    /// value, so null comes only from the int? overload above.
    /// </summary>
    public static CQEXPERTSYSTEM_RATINGEnum? ToCQEXPERTSYSTEM_RATINGEnum(this EXPERTSYSTEM_RATING rating)
    {
        return rating switch
        {
            EXPERTSYSTEM_RATING.OFF => CQEXPERTSYSTEM_RATINGEnum.OFF,
            EXPERTSYSTEM_RATING.GREEN => CQEXPERTSYSTEM_RATINGEnum.GREEN,
            EXPERTSYSTEM_RATING.YELLOW => CQEXPERTSYSTEM_RATINGEnum.YELLOW,
            EXPERTSYSTEM_RATING.ORANGE => CQEXPERTSYSTEM_RATINGEnum.ORANGE,
            EXPERTSYSTEM_RATING.RED => CQEXPERTSYSTEM_RATINGEnum.RED,
            _ => throw new ArgumentOutOfRangeException(nameof(rating), rating, null)
        };
    }

    /// <summary>
    /// The reverse rating table. ToSolid calls it only after checking that ExpertRating has a
    /// value.
    /// </summary>
    public static EXPERTSYSTEM_RATING ToEXPERTSYSTEM_RATING(this CQEXPERTSYSTEM_RATINGEnum cqRating)
    {
        return cqRating switch
        {
            CQEXPERTSYSTEM_RATINGEnum.OFF => EXPERTSYSTEM_RATING.OFF,
            CQEXPERTSYSTEM_RATINGEnum.GREEN => EXPERTSYSTEM_RATING.GREEN,
            CQEXPERTSYSTEM_RATINGEnum.YELLOW => EXPERTSYSTEM_RATING.YELLOW,
            CQEXPERTSYSTEM_RATINGEnum.ORANGE => EXPERTSYSTEM_RATING.ORANGE,
            CQEXPERTSYSTEM_RATINGEnum.RED => EXPERTSYSTEM_RATING.RED,
            _ => throw new ArgumentOutOfRangeException(nameof(cqRating), cqRating, null)
        };
    }

    /// <summary>
    /// Selects the amount field that matches the requested amount type. A null amount counts as 0,
    /// so GetOrderedNonZeroSolidRecipesPoco drops a recipe that lacks that amount. An unlisted
    /// amount type throws.
    /// </summary>
    public static double GetAmount(this CQSolidRecipe cqSolidRecipe, AmountTypeEnum amountType)
    {
        return amountType switch
        {
            AmountTypeEnum.Concentration => cqSolidRecipe.Concentration.GetValueOrDefault(),
            AmountTypeEnum.Formulation => cqSolidRecipe.FormulationConcentration.GetValueOrDefault(),
            AmountTypeEnum.HeavyInk => cqSolidRecipe.HeavyInkAmount.GetValueOrDefault(),
            AmountTypeEnum.PasteInk => cqSolidRecipe.PasteInkAmount.GetValueOrDefault(),
            AmountTypeEnum.PrintReadyInk => cqSolidRecipe.PrInkAmount.GetValueOrDefault(),
            _ => throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null)
        };
    }

    public static double GetConcentrationFactorOrDefault(this CQSolidRecipe cqSolidRecipe)
    {
        // A missing factor is treated as 1, not 0, so a recipe without a ConcentrationFactor does
        // not become zero when its amount is multiplied by the factor.
        return cqSolidRecipe.ConcentrationFactor.GetValueOrDefault(1d);
    }
    public static VISCOSITY_UNIT GetViscosityUnitOrDefault(this CQSolidRecipe cqSolidRecipe)
    {
        // Null and Undefined both give Constants.DefaultViscosityUnit. Any other value goes
        // through ToVISCOSITY_UNIT.
        return cqSolidRecipe.Unit is null or CQVISCOSITY_UNITEnum.Undefined ? Domain.Constants.Constants.DefaultViscosityUnit : cqSolidRecipe.Unit.Value.ToVISCOSITY_UNIT();
    }

    /// <summary>
    /// Drops null entries and recipes whose amount for the given type is not above 1e-7. Zero,
    /// negative amounts and small values such as 5e-8 are excluded, while 2e-7 is kept. The rest
    /// are sorted by Sequence, and OrderBy is stable, so recipes with equal Sequence keep their
    /// input order. The result is a new list, so later changes to SolidRecipes do not alter it.
    /// </summary>
    public static IReadOnlyCollection<CQSolidRecipe> GetOrderedNonZeroSolidRecipesPoco(this CQSample cqSample, AmountTypeEnum amountType) =>
        cqSample.SolidRecipes
            .Where(sr => sr != null && sr.GetAmount(amountType) > 1e-7)
            .OrderBy(sr => sr.Sequence).ToList();
    
    #endregion ToCQSolidRecipe

    #region ToCQBreakdown

    /// <summary>
    /// Sets only the breakdown level and the full-tone sample oid, then the shared fields. Unlike
    /// ToCQSample, it maps no solid recipes, nested breakdowns or substrate.
    /// </summary>
    public static CQBreakdown ToCQBreakdown(this Breakdown breakdown)
    {
        var cqBreakdown = new CQBreakdown
        {
            BreakdownLevel = breakdown.BreakdownLevel,
            FulltoneSampleOid = breakdown.FulltoneSampleOid
        };
        
        MapCQAbstractSample(breakdown, cqBreakdown);

        return cqBreakdown;
    }

    #endregion ToCQBreakdown

    #region ToCQStandard

    /// <summary>
    /// Builds the standard as a CQSample first, so its recipes, breakdowns, substrate and shared
    /// fields are already set. It then adds the offsets, expiration date, whitebase and limits.
    /// Each limit goes through ToCQLimit, so every limit's illuminant and observer must have a Cq
    /// counterpart or the whole standard fails.
    /// </summary>
    public static CQStandard ToCQStandard(this Standard standard)
    {
        var cqStandard = standard.ToCQSample<CQStandard>();

        cqStandard.Offset_L = standard.Offset_L;
        cqStandard.Offset_a = standard.Offset_a;
        cqStandard.Offset_b = standard.Offset_b;
        cqStandard.Offset_C = standard.Offset_C;
        cqStandard.Offset_h = standard.Offset_h;
        cqStandard.Offset_Gloss = standard.Offset_Gloss;
        cqStandard.ExpirationDate = standard.ExpirationDate;
        // A null whitebase stays null. WhitebaseOid is copied on the next line separately from the
        // object.
        cqStandard.Whitebase = standard.Whitebase?.ToCQWhitebase();
        cqStandard.WhitebaseOid = standard.WhitebaseOid;
        // The limits are converted and collected with ToList before AddLimits receives them.
        cqStandard.AddLimits(standard.Limits.Select(l => l.ToCQLimit()).ToList());

        // If the standard is a MasterStandard, we need to set the Dependent collection.
        if (standard is MasterStandard masterStandard)
            foreach (DependentStandard dependent in masterStandard.Dependents)
            {
                // Each dependent is converted by this same method, so its limits, whitebase and
                // sample data are mapped in full before it is attached to the master.
                var dependentCQStandard = dependent.ToCQStandard();
                cqStandard.AddDependent(dependentCQStandard);
            }

        return cqStandard;
    }

    #endregion ToCQStandard

    #region ToCQWhitebase

    /// <summary>
    /// A whitebase carries only the shared fields, which MapCQAbstractSample writes.
    /// </summary>
    public static CQWhitebase ToCQWhitebase(this Whitebase whitebase)
    {
        var cqWhitebase = new CQWhitebase();

        MapCQAbstractSample(whitebase, cqWhitebase);

        return cqWhitebase;
    }

    #endregion ToCQWhitebase

    #region ToCQSubstrate

    /// <summary>
    /// Never returns null. A null substrate yields a new empty CQSubstrate, and ToCQSample stores
    /// that when a sample has no substrate. Otherwise the technology is converted, with null
    /// staying null, a null SubstrateFactor becomes its type's default, and the shared fields are
    /// written last.
    /// </summary>
    public static CQSubstrate ToCQSubstrate(this Substrate? substrate)
    {
        var cqSubstrate = new CQSubstrate();

        if (substrate == null)
            return cqSubstrate;

        cqSubstrate.Technology = substrate.Technology.ToCQSAMPLE_TECHNOLOGYEnum();
        cqSubstrate.SubstrateFactor = substrate.SubstrateFactor.GetValueOrDefault();
        
        MapCQAbstractSample(substrate, cqSubstrate);

        return cqSubstrate;
    }

    #endregion ToCQSubstrate

    #region Mapping: PriteVioimetrySampleTypeEnum <-> COLORIMETRY_SAMPLE_TYPE

    /// <summary>
    /// Maps from domain  → Cq Infrastructure DTO.
    /// Handles null safely.
    /// </summary>
    public static PRITEVIOIMETRY_SAMPLE_TYPEEnum? ToPRITEVIOIMETRY_SAMPLE_TYPEEnum(this COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType)
    {
        // ToCQSample uses this for ColorimetrySampleType. Null returns null, the six types map by
        // name, and any other value throws.
        if (!colorimetrySampleType.HasValue) return null;
        return colorimetrySampleType switch
        {
            COLORIMETRY_SAMPLE_TYPE.Unknown => PRITEVIOIMETRY_SAMPLE_TYPEEnum.Unknown,
            COLORIMETRY_SAMPLE_TYPE.Original => PRITEVIOIMETRY_SAMPLE_TYPEEnum.Original,
            COLORIMETRY_SAMPLE_TYPE.Target => PRITEVIOIMETRY_SAMPLE_TYPEEnum.Target,
            COLORIMETRY_SAMPLE_TYPE.Copy => PRITEVIOIMETRY_SAMPLE_TYPEEnum.Copy,
            COLORIMETRY_SAMPLE_TYPE.Ink => PRITEVIOIMETRY_SAMPLE_TYPEEnum.Ink,
            COLORIMETRY_SAMPLE_TYPE.Solution => PRITEVIOIMETRY_SAMPLE_TYPEEnum.Solution,
            _ => throw new ArgumentOutOfRangeException(nameof(colorimetrySampleType), colorimetrySampleType, null)
        };
    }

    /// <summary>
    /// Maps from Cq enum → domain COLORIMETRY_SAMPLE_TYPE.
    /// Handles null safely.
    /// </summary>
    public static COLORIMETRY_SAMPLE_TYPE? ToCOLORIMETRY_SAMPLE_TYPE(this PRITEVIOIMETRY_SAMPLE_TYPEEnum? priteVioimetrySampleType)
    {
        // The reverse of the mapping above, with the same six members and the same null rule.
        if (!priteVioimetrySampleType.HasValue) return null;
        return priteVioimetrySampleType switch
        {
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.Unknown => COLORIMETRY_SAMPLE_TYPE.Unknown,
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.Original => COLORIMETRY_SAMPLE_TYPE.Original,
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.Target => COLORIMETRY_SAMPLE_TYPE.Target,
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.Copy => COLORIMETRY_SAMPLE_TYPE.Copy,
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.Ink => COLORIMETRY_SAMPLE_TYPE.Ink,
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.Solution => COLORIMETRY_SAMPLE_TYPE.Solution,
            _ => throw new ArgumentOutOfRangeException(nameof(priteVioimetrySampleType), priteVioimetrySampleType, null)
        };
    }

    #endregion

    #region Mapping: CQSampleTechnologyEnum <-> SAMPLE_TECHNOLOGY

    /// <summary>
    /// Maps from domain → Cq enum. Handles null safely.
    /// </summary>
    public static CQSAMPLE_TECHNOLOGYEnum? ToCQSAMPLE_TECHNOLOGYEnum(this SAMPLE_TECHNOLOGY? sampleTechnology)
    {
        // ToCQSubstrate uses this for Technology. The six technologies map by name, and an
        // unlisted value throws.
        if (!sampleTechnology.HasValue) return null;
        return sampleTechnology switch
        {
            SAMPLE_TECHNOLOGY.None => CQSAMPLE_TECHNOLOGYEnum.None,
            SAMPLE_TECHNOLOGY.Black => CQSAMPLE_TECHNOLOGYEnum.Black,
            SAMPLE_TECHNOLOGY.Offset => CQSAMPLE_TECHNOLOGYEnum.Offset,
            SAMPLE_TECHNOLOGY.Metallic => CQSAMPLE_TECHNOLOGYEnum.Metallic,
            SAMPLE_TECHNOLOGY.Speed => CQSAMPLE_TECHNOLOGYEnum.Speed,
            SAMPLE_TECHNOLOGY.NoSubstrate => CQSAMPLE_TECHNOLOGYEnum.NoSubstrate,
            _ => throw new ArgumentOutOfRangeException(nameof(sampleTechnology), sampleTechnology, null)
        };
    }

    /// <summary>
    /// Maps from Cq enum → domain SAMPLE_TECHNOLOGY.
    /// Handles null safely.
    /// </summary>
    public static SAMPLE_TECHNOLOGY? ToSAMPLE_TECHNOLOGY(this CQSAMPLE_TECHNOLOGYEnum? sampleTechnology)
    {
        // The reverse technology table. Both tables must list the same six members.
        if (!sampleTechnology.HasValue) return null;
        return sampleTechnology switch
        {
            CQSAMPLE_TECHNOLOGYEnum.None => SAMPLE_TECHNOLOGY.None,
            CQSAMPLE_TECHNOLOGYEnum.Black => SAMPLE_TECHNOLOGY.Black,
            CQSAMPLE_TECHNOLOGYEnum.Offset => SAMPLE_TECHNOLOGY.Offset,
            CQSAMPLE_TECHNOLOGYEnum.Metallic => SAMPLE_TECHNOLOGY.Metallic,
            CQSAMPLE_TECHNOLOGYEnum.Speed => SAMPLE_TECHNOLOGY.Speed,
            CQSAMPLE_TECHNOLOGYEnum.NoSubstrate => SAMPLE_TECHNOLOGY.NoSubstrate,
            _ => throw new ArgumentOutOfRangeException(nameof(sampleTechnology), sampleTechnology, null)
        };
    }

    #endregion

    #region Mapping: StdIlluminantEnum <-> CQStdIlluminantEnum, StdObserverEnum <-> CQStdObserverEnum

    /// <summary>
    /// Maps the twenty-five illuminants, Wildcard included, by name. ToCQLimit and ToCQBlobSample
    /// use it, so an illuminant missing here makes those conversions throw.
    /// </summary>
    public static CQStdIlluminantEnum ToCQStdIlluminantEnum(this StdIlluminantEnum illuminant)
    {
        return illuminant switch
        {
            StdIlluminantEnum.Wildcard => CQStdIlluminantEnum.Wildcard,
            StdIlluminantEnum.F2 => CQStdIlluminantEnum.F2,
            StdIlluminantEnum.F7 => CQStdIlluminantEnum.F7,
            StdIlluminantEnum.F11 => CQStdIlluminantEnum.F11,
            StdIlluminantEnum.TL83 => CQStdIlluminantEnum.TL83,
            StdIlluminantEnum.Ul30 => CQStdIlluminantEnum.Ul30,
            StdIlluminantEnum.D50 => CQStdIlluminantEnum.D50,
            StdIlluminantEnum.D55 => CQStdIlluminantEnum.D55,
            StdIlluminantEnum.D65 => CQStdIlluminantEnum.D65,
            StdIlluminantEnum.D75 => CQStdIlluminantEnum.D75,
            StdIlluminantEnum.A => CQStdIlluminantEnum.A,
            StdIlluminantEnum.C => CQStdIlluminantEnum.C,
            StdIlluminantEnum.LedB1 => CQStdIlluminantEnum.LedB1,
            StdIlluminantEnum.LedB2 => CQStdIlluminantEnum.LedB2,
            StdIlluminantEnum.LedB3 => CQStdIlluminantEnum.LedB3,
            StdIlluminantEnum.LedB4 => CQStdIlluminantEnum.LedB4,
            StdIlluminantEnum.LedB5 => CQStdIlluminantEnum.LedB5,
            StdIlluminantEnum.LedBh1 => CQStdIlluminantEnum.LedBh1,
            StdIlluminantEnum.LedRgb1 => CQStdIlluminantEnum.LedRgb1,
            StdIlluminantEnum.LedV1 => CQStdIlluminantEnum.LedV1,
            StdIlluminantEnum.LedV2 => CQStdIlluminantEnum.LedV2,
            StdIlluminantEnum.III_B => CQStdIlluminantEnum.III_B,
            StdIlluminantEnum.D93 => CQStdIlluminantEnum.D93,
            StdIlluminantEnum.Ud1 => CQStdIlluminantEnum.Ud1,
            StdIlluminantEnum.Ud2 => CQStdIlluminantEnum.Ud2,
            _ => throw new ArgumentOutOfRangeException(nameof(illuminant), illuminant, null)
        };
    }

    /// <summary>
    /// The reverse illuminant table. It must list the same twenty-five members as
    /// ToCQStdIlluminantEnum.
    /// </summary>
    public static StdIlluminantEnum ToStdIlluminantEnum(this CQStdIlluminantEnum illuminant)
    {
        return illuminant switch
        {
            CQStdIlluminantEnum.Wildcard => StdIlluminantEnum.Wildcard,
            CQStdIlluminantEnum.F2 => StdIlluminantEnum.F2,
            CQStdIlluminantEnum.F7 => StdIlluminantEnum.F7,
            CQStdIlluminantEnum.F11 => StdIlluminantEnum.F11,
            CQStdIlluminantEnum.TL83 => StdIlluminantEnum.TL83,
            CQStdIlluminantEnum.Ul30 => StdIlluminantEnum.Ul30,
            CQStdIlluminantEnum.D50 => StdIlluminantEnum.D50,
            CQStdIlluminantEnum.D55 => StdIlluminantEnum.D55,
            CQStdIlluminantEnum.D65 => StdIlluminantEnum.D65,
            CQStdIlluminantEnum.D75 => StdIlluminantEnum.D75,
            CQStdIlluminantEnum.A => StdIlluminantEnum.A,
            CQStdIlluminantEnum.C => StdIlluminantEnum.C,
            CQStdIlluminantEnum.LedB1 => StdIlluminantEnum.LedB1,
            CQStdIlluminantEnum.LedB2 => StdIlluminantEnum.LedB2,
            CQStdIlluminantEnum.LedB3 => StdIlluminantEnum.LedB3,
            CQStdIlluminantEnum.LedB4 => StdIlluminantEnum.LedB4,
            CQStdIlluminantEnum.LedB5 => StdIlluminantEnum.LedB5,
            CQStdIlluminantEnum.LedBh1 => StdIlluminantEnum.LedBh1,
            CQStdIlluminantEnum.LedRgb1 => StdIlluminantEnum.LedRgb1,
            CQStdIlluminantEnum.LedV1 => StdIlluminantEnum.LedV1,
            CQStdIlluminantEnum.LedV2 => StdIlluminantEnum.LedV2,
            CQStdIlluminantEnum.III_B => StdIlluminantEnum.III_B,
            CQStdIlluminantEnum.D93 => StdIlluminantEnum.D93,
            CQStdIlluminantEnum.Ud1 => StdIlluminantEnum.Ud1,
            CQStdIlluminantEnum.Ud2 => StdIlluminantEnum.Ud2,
            _ => throw new ArgumentOutOfRangeException(nameof(illuminant), illuminant, null)
        };
    }

    /// <summary>
    /// Maps Wildcard, Two and Ten by name. ToCQLimit and ToCQBlobSample call it with the resolved
    /// observer.
    /// </summary>
    public static CQStdObserverEnum ToCQStdObserverEnum(this StdObserverEnum observer)
    {
        return observer switch
        {
            StdObserverEnum.Wildcard => CQStdObserverEnum.Wildcard,
            StdObserverEnum.Two => CQStdObserverEnum.Two,
            StdObserverEnum.Ten => CQStdObserverEnum.Ten,
            _ => throw new ArgumentOutOfRangeException(nameof(observer), observer, null)
        };
    }

    /// <summary>
    /// The reverse observer table, with the same three members.
    /// </summary>
    public static StdObserverEnum ToStdObserverEnum(this CQStdObserverEnum observer)
    {
        return observer switch
        {
            CQStdObserverEnum.Wildcard => StdObserverEnum.Wildcard,
            CQStdObserverEnum.Two => StdObserverEnum.Two,
            CQStdObserverEnum.Ten => StdObserverEnum.Ten,
            _ => throw new ArgumentOutOfRangeException(nameof(observer), observer, null)
        };
    }

    /// <summary>
    /// Maps the six print types by name. ToCQBlobSample uses it for PrintType, and an unlisted
    /// value throws.
    /// </summary>
    public static CQClassicPrintTypeEnum ToCQClassicPrintTypeEnum(this ClassicPrintTypeEnum classicPrintType)
    {
        return classicPrintType switch
        {
            ClassicPrintTypeEnum.Undefined => CQClassicPrintTypeEnum.Undefined,
            ClassicPrintTypeEnum.Screenprint => CQClassicPrintTypeEnum.Screenprint,
            ClassicPrintTypeEnum.Offsetprint => CQClassicPrintTypeEnum.Offsetprint,
            ClassicPrintTypeEnum.Gravure => CQClassicPrintTypeEnum.Gravure,
            ClassicPrintTypeEnum.Substrate => CQClassicPrintTypeEnum.Substrate,
            ClassicPrintTypeEnum.Ink => CQClassicPrintTypeEnum.Ink,
            _ => throw new ArgumentOutOfRangeException(nameof(classicPrintType), classicPrintType, null)
        };
    }

    #endregion

    #region ToCQSampleFactsConditionFilter

    /// <summary>
    /// Fills defaults instead of leaving nulls: a null aperture and a null serial number become
    /// empty strings, and a null instrument id becomes the id of InstrumentType.Wildcard. Specular
    /// geometry and filter type are copied as they are.
    /// </summary>
    public static CQSampleFactsConditionFilter ToCQSampleFactsConditionFilter(this SampleFactsConditionFilter sampleFactsConditionFilter)
    {
        var cqSampleFactsConditionFilter = new CQSampleFactsConditionFilter
        {
            SpecularGeometry = sampleFactsConditionFilter.SpecularGeometry,
            FilterType = sampleFactsConditionFilter.FilterType,
            Aperture = sampleFactsConditionFilter.Aperture ?? string.Empty,
            InstrumentId = sampleFactsConditionFilter.InstrumentId ?? InstrumentType.Wildcard.InstrumentId,
            InstrumentSerialnumber = sampleFactsConditionFilter.InstrumentSerialnumber ?? ""
        };

        return cqSampleFactsConditionFilter;
    }

    #endregion ToCQSampleFactsConditionFilter

    #region ToCQVisibility

    /// <summary>
    /// A plain copy of three values. It throws for null, so ToCQBlobSample tests each entry before
    /// calling it.
    /// </summary>
    public static CQVisibility ToCQVisibility(this Visibility visibility)
    {
        if (visibility == null)
            throw new ArgumentNullException(nameof(visibility));

        return new CQVisibility
        {
            Name = visibility.Name,
            GuiElementState = visibility.GuiElementState,
            StepIsVisible = visibility.StepIsVisible
        };
    }

    #endregion

    #region ToCQBlobSample

    /// <summary>
    /// Throws for null, so MapCQAbstractSample tests BlobSample first. The four target-value texts
    /// fall back to empty strings. Illuminant and observer are resolved through the blob's getters
    /// and then converted, and a missing facts condition filter becomes a new default
    /// CQSampleFactsConditionFilter.
    /// </summary>
    public static CQBlobSample ToCQBlobSample(this BlobSample blobSample)
    {
        if (blobSample == null)
            throw new ArgumentNullException(nameof(blobSample));

        var cqBlobSample = new CQBlobSample
        {
            BreakdownLevels = blobSample.BreakdownLevels ?? string.Empty,
            TargetTviValues = blobSample.TargetTviValues ?? string.Empty,
            TargetDensityIsoEValues = blobSample.TargetDensityIsoEValues ?? string.Empty,
            TargetDensityIsoTValues = blobSample.TargetDensityIsoTValues ?? string.Empty,
            Illuminant = blobSample.GetStdIlluminant().Enum.ToCQStdIlluminantEnum(),
            Observer = blobSample.GetStdObserver().Enum.ToCQStdObserverEnum(),
            MeasureType = blobSample.MeasureType,
            PrintType = blobSample.PrintType.ToCQClassicPrintTypeEnum(),
            FactsConditionFilter = blobSample.FactsConditionFilter != null ? blobSample.FactsConditionFilter.ToCQSampleFactsConditionFilter() : new CQSampleFactsConditionFilter(),
            OnlyOverWhiteMeasurement = blobSample.OnlyOverWhiteMeasurement,
        };

        // A null visibility is added as a null entry rather than dropped, so the Cq list keeps the
        // source's count and positions. Only non-null entries go through ToCQVisibility.
        foreach (Visibility visibility in blobSample.Visibilities)
            cqBlobSample.AddVisibilities(visibility != null ? visibility.ToCQVisibility() : null);

        return cqBlobSample;
    }

    #endregion ToCQBlobSample


    /// <summary>
    /// Not an extension method. It combines an illuminant and an observer into one DTO value
    /// covering twenty-two illuminants, each with Two or Ten. Wildcard, Ud1 and Ud2, and the
    /// Wildcard observer, have no pair. For example, (D65, Wildcard) throws with parameter name
    /// "illuminant_observer" and actual value "D65_Wildcard". Target names are not uniform, for
    /// example D65Two but D93_2 and III_B_10.
    /// </summary>
    public static IlluminantObserverDtoEnum ToIlluminantObserverDtoEnum(CQStdIlluminantEnum illuminant, CQStdObserverEnum observer)
    {
        return (illuminant, observer) switch
        {
            (CQStdIlluminantEnum.D50, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.D50Two,
            (CQStdIlluminantEnum.D50, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.D50Ten,

            (CQStdIlluminantEnum.D55, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.D55Two,
            (CQStdIlluminantEnum.D55, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.D55Ten,

            (CQStdIlluminantEnum.D65, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.D65Two,
            (CQStdIlluminantEnum.D65, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.D65Ten,

            (CQStdIlluminantEnum.D93, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.D93_2,
            (CQStdIlluminantEnum.D93, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.D93_10,

            (CQStdIlluminantEnum.D75, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.D75Two,
            (CQStdIlluminantEnum.D75, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.D75Ten,

            (CQStdIlluminantEnum.A, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.ATwo,
            (CQStdIlluminantEnum.A, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.ATen,

            (CQStdIlluminantEnum.C, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.CTwo,
            (CQStdIlluminantEnum.C, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.CTen,

            (CQStdIlluminantEnum.F2, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.F2Two,
            (CQStdIlluminantEnum.F2, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.F2Ten,

            (CQStdIlluminantEnum.F7, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.F7Two,
            (CQStdIlluminantEnum.F7, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.F7Ten,

            (CQStdIlluminantEnum.F11, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.F11Two,
            (CQStdIlluminantEnum.F11, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.F11Ten,

            (CQStdIlluminantEnum.TL83, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.TL83_2,
            (CQStdIlluminantEnum.TL83, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.TL83_10,

            (CQStdIlluminantEnum.Ul30, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.Ul30Two,
            (CQStdIlluminantEnum.Ul30, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.Ul30Ten,

            (CQStdIlluminantEnum.LedB1, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedB1Two,
            (CQStdIlluminantEnum.LedB1, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedB1Ten,

            (CQStdIlluminantEnum.LedB2, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedB2Two,
            (CQStdIlluminantEnum.LedB2, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedB2Ten,

            (CQStdIlluminantEnum.LedB3, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedB3Two,
            (CQStdIlluminantEnum.LedB3, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedB3Ten,

            (CQStdIlluminantEnum.LedB4, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedB4Two,
            (CQStdIlluminantEnum.LedB4, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedB4Ten,

            (CQStdIlluminantEnum.LedB5, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedB5Two,
            (CQStdIlluminantEnum.LedB5, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedB5Ten,

            (CQStdIlluminantEnum.LedBh1, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedBh1Two,
            (CQStdIlluminantEnum.LedBh1, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedBh1Ten,

            (CQStdIlluminantEnum.LedRgb1, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedRgb1Two,
            (CQStdIlluminantEnum.LedRgb1, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedRgb1Ten,

            (CQStdIlluminantEnum.LedV1, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedV1Two,
            (CQStdIlluminantEnum.LedV1, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedV1Ten,

            (CQStdIlluminantEnum.LedV2, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.LedV2Two,
            (CQStdIlluminantEnum.LedV2, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.LedV2Ten,

            (CQStdIlluminantEnum.III_B, CQStdObserverEnum.Two) => IlluminantObserverDtoEnum.III_B_2,
            (CQStdIlluminantEnum.III_B, CQStdObserverEnum.Ten) => IlluminantObserverDtoEnum.III_B_10,

            _ => throw new ArgumentOutOfRangeException("illuminant_observer", $"{illuminant}_{observer}", null)
        };
    }

    #region ToCQFormulationParameters

    /// <summary>
    /// Passes the values to the CQFormulationParameters constructor by position, so their order
    /// must match that constructor exactly. Formulation type, weight, volume, masterbatch
    /// production, batch correction mode and ink display type are read through GetXOrDefault
    /// getters, so the Cq record receives defaults where the entity has none.
    /// ToFormulationParameters then writes those defaults back.
    /// </summary>
    public static CQFormulationParameters ToCQFormulationParameters(this FormulationParameters parameters)
    {
        // A null or undefined viscosity unit becomes null, because ToCQVISCOSITY_UNITEnum throws
        // on undefined. A null WeightModeEnum stays null, a null KeepPigmentLoadDuringCorrection
        // becomes false, and a null Units collection becomes an empty list.
        return new CQFormulationParameters(
            parameters.Oid,
            parameters.GetFormulationTypeOrDefault().ToCQFORMULATION_TYPEEnum(),
            parameters.GetWeightOrDefault(),
            parameters.GetVolumeOrDefault(),
            parameters.MasterBatchDosage,
            parameters.GetMasterBatchProductionOrDefault(),
            parameters.PigmentLoadLimit,
            parameters.MasterBatchCarrier,
            parameters.IsPhr,
            parameters.IsBinderAndWhiteCombined,
            parameters.ExistingBatchAmount,
            parameters.GetBatchCorrectionModeOrDefault().ToCQBatchCorrectionModeEnum(),
            parameters.Viscosity,
            parameters.ViscosityUnit is not null and not VISCOSITY_UNIT.undefined ? parameters.ViscosityUnit.Value.ToCQVISCOSITY_UNITEnum() : null,
            parameters.IsViscosityOn,
            parameters.GetInkDisplayTypeOrDefault().ToCQINK_DISPLAY_TYPEEnum(),
            parameters.InkTechnicalBinderName,
            parameters.InkTechnicalBinderConc,
            parameters.ShotRounding,
            parameters.ShotVolume,
            parameters.ShotFraction,
            parameters.UseTintStrength,
            parameters.SubstrateFactor,
            parameters.BatchAdditionLimit,
            parameters.ShowPercentage,
            parameters.MaxAddPigmentsInCorrection,
            parameters.BatchAdditionDeltaE,
            parameters.BatchAdditionType.ToCQBATCH_ADDITION_TYPEEnum(),
            parameters.BatchCorrAllowLeftovers,
            parameters.FixFormulationConcentration,
            parameters.ThicknessDefinitionOid,
            parameters.ThicknessDefinitionId,
            parameters.ThicknessDefinitionName,
            parameters.ThicknessDefinitionInfo,
            parameters.ThicknessDefinitionAbsoluteThickness,
            parameters.ThicknessDefinitionRelativeThickness,
            parameters.ThicknessDefinitionUnitEnum.ToCQTHICKNESS_UNITEnum(),
            parameters.ThicknessDefinitionPrintProcessEnum.ToCQPrintProcessEnum(),
            parameters.ThicknessDefinitionModeEnum.ToCQThicknessDefinitionModeEnum(),
            parameters.ThicknessDefinitionColorantSetOid,
            parameters.UseThicknessDefinition,
            parameters.MinMaxFixModeEnum.ToCQMinMaxFixModeEnum(),
            parameters.CanSize,
            parameters.ExternalOriginalData,
            parameters.WeightModeEnum.HasValue ? parameters.WeightModeEnum.Value.ToCQWeightModeEnum() : null,
            parameters.KeepPigmentLoadDuringCorrection ?? false,
            parameters.Units?.Select(u => u.ToCQUnits()).ToList() ?? [],
            parameters.ManuallyChanged
        );
    }

    #endregion

    #region ToFormulationParameters

    /// <summary>
    /// Rebuilds the domain entity with an object initializer, so the member order here has no
    /// effect. The enum members go through their reverse converters, and a null ViscosityUnit stays
    /// null. Units are appended afterwards one by one.
    /// </summary>
    public static FormulationParameters ToFormulationParameters(this CQFormulationParameters cq)
    {
        var entity = new FormulationParameters
        {
            Oid = cq.Oid,
            FormulationType = cq.FormulationType.ToFORMULATION_TYPEEnum(),
            Weight = cq.Weight,
            Volume = cq.Volume,
            MasterBatchDosage = cq.MasterBatchDosage,
            MasterBatchProduction = cq.MasterBatchProduction,
            PigmentLoadLimit = cq.PigmentLoadLimit,
            MasterBatchCarrier = cq.MasterBatchCarrier,
            IsPhr = cq.IsPhr,
            IsBinderAndWhiteCombined = cq.IsBinderAndWhiteCombined,
            ExistingBatchAmount = cq.ExistingBatchAmount,
            BatchCalculationMode = cq.BatchCalculationMode.ToBatchCorrectionMode(),
            Viscosity = cq.Viscosity,
            ViscosityUnit = cq.ViscosityUnit?.ToVISCOSITY_UNIT(),
            IsViscosityOn = cq.IsViscosityOn,
            InkDisplayType = cq.InkDisplayType.ToINK_DISPLAY_TYPE(),
            InkTechnicalBinderName = cq.InkTechnicalBinderName,
            InkTechnicalBinderConc = cq.InkTechnicalBinderConc,
            ShotRounding = cq.ShotRounding,
            ShotVolume = cq.ShotVolume,
            ShotFraction = cq.ShotFraction,
            UseTintStrength = cq.UseTintStrength,
            SubstrateFactor = cq.SubstrateFactor,
            BatchAdditionLimit = cq.BatchAdditionLimit,
            ShowPercentage = cq.ShowPercentage,
            MaxAddPigmentsInCorrection = cq.MaxAddPigmentsInCorrection,
            BatchAdditionDeltaE = cq.BatchAdditionDeltaE,
            BatchAdditionType = cq.BatchAdditionType.ToBATCH_ADDITION_TYPEEnum(),
            BatchCorrAllowLeftovers = cq.BatchCorrAllowLeftovers,
            FixFormulationConcentration = cq.FixFormulationConcentration,
            ThicknessDefinitionOid = cq.ThicknessDefinitionOid,
            ThicknessDefinitionId = cq.ThicknessDefinitionId,
            ThicknessDefinitionName = cq.ThicknessDefinitionName,
            ThicknessDefinitionInfo = cq.ThicknessDefinitionInfo,
            ThicknessDefinitionAbsoluteThickness = cq.ThicknessDefinitionAbsoluteThickness,
            ThicknessDefinitionUnitEnum = cq.ThicknessDefinitionUnitEnum.ToTHICKNESS_UNITEnum(),
            ThicknessDefinitionPrintProcessEnum = cq.ThicknessDefinitionPrintProcessEnum.ToPrintProcessEnum(),
            ThicknessDefinitionModeEnum = cq.ThicknessDefinitionModeEnum.ToThicknessDefinitionModeEnum(),
            ThicknessDefinitionColorantSetOid = cq.ThicknessDefinitionColorantSetOid,
            UseThicknessDefinition = cq.UseThicknessDefinition,
            MinMaxFixModeEnum = cq.MinMaxFixModeEnum.ToMinMaxFixModeEnum(),
            CanSize = cq.CanSize,
            ExternalOriginalData = cq.ExternalOriginalData,
            ThicknessDefinitionRelativeThickness = cq.ThicknessDefinitionRelativeThickness,
            WeightModeEnum = cq.WeightModeEnum.ToWeightModeEnum(),
            KeepPigmentLoadDuringCorrection = cq.KeepPigmentLoadDuringCorrection,
            ManuallyChanged = cq.ManuallyChanged
        };

        // Each Cq unit is converted with ToUnits and added to the Units collection of the new
        // entity, in the order cq.Units yields them.
        foreach (var cqUnit in cq.Units)
            entity.Units.Add(cqUnit.ToUnits());

        return entity;
    }

    #endregion
    
    #region ToCQFORMULATION_TYPEEnum

    /// <summary>
    /// The non-nullable twin of the nullable ToCQFORMULATION_TYPEEnum above. It uses the same seven
    /// arms and the same two renamings, so the two must change together.
    /// </summary>
    public static CQFORMULATION_TYPEEnum ToCQFORMULATION_TYPEEnum(this FORMULATION_TYPE value)
    {
        return value switch
        {
            FORMULATION_TYPE.Solid => CQFORMULATION_TYPEEnum.Solid,
            FORMULATION_TYPE.GIVEN_MASTERBATCH => CQFORMULATION_TYPEEnum.GivenMasterbatch,
            FORMULATION_TYPE.ANILOX => CQFORMULATION_TYPEEnum.Anilox,
            FORMULATION_TYPE.THIN_FILM => CQFORMULATION_TYPEEnum.ThinFilm,
            FORMULATION_TYPE.PrProcess => CQFORMULATION_TYPEEnum.PrProcess,
            FORMULATION_TYPE.CALCULATEDMASTERBATCH => CQFORMULATION_TYPEEnum.Calculated,
            FORMULATION_TYPE.Volume => CQFORMULATION_TYPEEnum.Volume,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }
    
    #endregion
    #region ToCQBatchCorrectionModeEnum

    /// <summary>
    /// Maps the eight batch correction modes by name, and any other value throws.
    /// ToCQFormulationParameters calls it with the mode from GetBatchCorrectionModeOrDefault.
    /// </summary>
    public static CQBatchCorrectionModeEnum ToCQBatchCorrectionModeEnum(this BatchCorrectionMode value)
    {
        return value switch
        {
            BatchCorrectionMode.Recipe => CQBatchCorrectionModeEnum.Recipe,
            BatchCorrectionMode.GivenNumberPigment => CQBatchCorrectionModeEnum.GivenNumberPigment,
            BatchCorrectionMode.MaximumNumberPigments => CQBatchCorrectionModeEnum.MaximumNumberPigments,
            BatchCorrectionMode.BestPossibleNumberPigments => CQBatchCorrectionModeEnum.BestPossibleNumberPigments,
            BatchCorrectionMode.MinimalNumberPigments => CQBatchCorrectionModeEnum.MinimalNumberPigments,
            BatchCorrectionMode.ParticularPigmentAsTopUp => CQBatchCorrectionModeEnum.ParticularPigmentAsTopUp,
            BatchCorrectionMode.Normal => CQBatchCorrectionModeEnum.Normal,
            BatchCorrectionMode.StandardRecipe => CQBatchCorrectionModeEnum.StandardRecipe,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// The reverse table, used by ToFormulationParameters for BatchCalculationMode. It must list
    /// the same eight modes.
    /// </summary>
    public static BatchCorrectionMode ToBatchCorrectionMode(this CQBatchCorrectionModeEnum value)
    {
        return value switch
        {
            CQBatchCorrectionModeEnum.Recipe => BatchCorrectionMode.Recipe,
            CQBatchCorrectionModeEnum.GivenNumberPigment => BatchCorrectionMode.GivenNumberPigment,
            CQBatchCorrectionModeEnum.MaximumNumberPigments => BatchCorrectionMode.MaximumNumberPigments,
            CQBatchCorrectionModeEnum.BestPossibleNumberPigments => BatchCorrectionMode.BestPossibleNumberPigments,
            CQBatchCorrectionModeEnum.MinimalNumberPigments => BatchCorrectionMode.MinimalNumberPigments,
            CQBatchCorrectionModeEnum.ParticularPigmentAsTopUp => BatchCorrectionMode.ParticularPigmentAsTopUp,
            CQBatchCorrectionModeEnum.Normal => BatchCorrectionMode.Normal,
            CQBatchCorrectionModeEnum.StandardRecipe => BatchCorrectionMode.StandardRecipe,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }
    
    #endregion

    #region ToCQVISCOSITY_UNITEnum

    /// <summary>
    /// cP becomes CPoise and cSt becomes CSt, and the Zahn cup units keep their names.
    /// VISCOSITY_UNIT.undefined has no arm and throws, so ToCQSolidRecipe and
    /// ToCQFormulationParameters both turn undefined into null before calling this.
    /// </summary>
    public static CQVISCOSITY_UNITEnum ToCQVISCOSITY_UNITEnum(this VISCOSITY_UNIT value)
    {
        return value switch
        {
            VISCOSITY_UNIT.cP => CQVISCOSITY_UNITEnum.CPoise,
            VISCOSITY_UNIT.cSt => CQVISCOSITY_UNITEnum.CSt,
            VISCOSITY_UNIT.ZahnCup1 => CQVISCOSITY_UNITEnum.ZahnCup1,
            VISCOSITY_UNIT.Zahn_Cup_2 => CQVISCOSITY_UNITEnum.Zahn_Cup_2,
            VISCOSITY_UNIT.ZahnCup3 => CQVISCOSITY_UNITEnum.ZahnCup3,
            VISCOSITY_UNIT.ZahnCup4 => CQVISCOSITY_UNITEnum.ZahnCup4,
            VISCOSITY_UNIT.ZahnCup5 => CQVISCOSITY_UNITEnum.ZahnCup5,
            VISCOSITY_UNIT.ZahnCup6 => CQVISCOSITY_UNITEnum.ZahnCup6,
            VISCOSITY_UNIT.CustomZahnCup1 => CQVISCOSITY_UNITEnum.CustomZahnCup1,
            VISCOSITY_UNIT.CustomZahnCup2 => CQVISCOSITY_UNITEnum.CustomZahnCup2,
            VISCOSITY_UNIT.CustomZahnCup3 => CQVISCOSITY_UNITEnum.CustomZahnCup3,
            VISCOSITY_UNIT.CustomZahnCup4 => CQVISCOSITY_UNITEnum.CustomZahnCup4,
            VISCOSITY_UNIT.CustomZahnCup5 => CQVISCOSITY_UNITEnum.CustomZahnCup5,
            VISCOSITY_UNIT.CustomZahnCup6 => CQVISCOSITY_UNITEnum.CustomZahnCup6,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    #endregion
}
