/*
 * Holds the tolerance settings for one standard: delta-E formulas and their weighting factors,
 * colour coordinate bounds, and density, gloss, brilliance and temperature bounds. Each has an _i
 * counterpart in the inner-border regions, and there are switches for gloss subtraction and
 * relative modes. The order of limit types is stored as a comma-delimited string in LimitsOrder.
 * LimitsOrderNameArray splits and rebuilds that string, and LimitsOrderAsEnums converts the names
 * to delta types and appends any defined in LimitBlobEntity. DefaultLimit is handled the same way
 * through DefaultLimitAsDeltaType, which gives UNKNOWN for blank or unconvertible text.
 */
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQLimit
{
    public Guid StandardOid { get; set; }

    public double? dE_CIELab { get; set; }

    public double? dE_94 { get; set; }

    public double? dE_2000 { get; set; }

    public double? lL { get; set; }

    public double? uL { get; set; }

    public double? la { get; set; }

    public double? ua { get; set; }

    public double? lb { get; set; }

    public double? ub { get; set; }

    public double? lC { get; set; }

    public double? uC { get; set; }

    public double? lh { get; set; }

    public double? uh { get; set; }

    public double? lX { get; set; }

    public double? uX { get; set; }

    public double? lY { get; set; }

    public double? uY { get; set; }

    public double? lZ { get; set; }

    public double? uZ { get; set; }

    public double? dCMC { get; set; }

    public double? dFMC2 { get; set; }

    public double? dE_Hunter { get; set; }

    public CQStdIlluminantEnum Light { set; get; }

    public CQStdObserverEnum Observer { set; get; }

    public double? BorderlinePercent { get; set; }

    public double? dCMC_l { get; set; }
    
    public double? dCMC_c { get; set; }
    
    public double? dE_94_kl { set; get; }

    public double? dE_94_kc { set; get; }

    public double? dE_94_kh { set; get; }

    public double? dE_2000_kl { set; get; }

    public double? dE_2000_kc { set; get; }

    public double? dE_2000_kh { set; get; }

    public CQSpectrumAdjustmentModeEnum? SpectrumCorrectionMode { get; set; }

    public string? Name { set; get; }

    //IUPACCOLOR_DEPTH
    public PRITEVIO_DEPTH_LEVELEnum? TargetColorDepth { get; set; }


    public string? MetamerismLight_1 { get; set; }

    public string? MetamerismLight_2 { get; set; }

    public double? deltaDotGain { get; set; }

    public double? deltaDensity_ANSI_T { get; set; }

    public double? deltaDensity_DIN { get; set; }

    public bool? IsDIN6175_1 { get; set; }

    public double? dDIN6175_2 { get; set; }

    public double? dDIN6175_2_paintout { get; set; }

    public int? Sequence { get; set; }

    /// <summary>
    /// In CSV: Text with citations and comma separation, i.e. ",dE_CIELab,dE_94",  deprecated,
    /// only here for migration/to save csv-blob readable into CQ_LIMIT table
    /// </summary>
    public string? LimitsOrder { get; set; }

    /// <summary>
    /// Represents the LimitsOrder Textelement as array to handle the citation and comma separation easier
    /// </summary>
    public string[] LimitsOrderNameArray
    {
        get
        {
            try
            {
                // Null reads as an empty array rather than null.
                if (LimitsOrder == null)
                    return [];

                // RemoveEmptyEntries drops the empty pieces that the setter's doubled commas
                // leave, so ",dE_94,,dE_2000," reads back as ["dE_94", "dE_2000"]. A name that
                // contains a comma would split into two entries.
                return LimitsOrder.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception)
            {
                return [];
            }
        }
        set
        {
            if (value is null)
            {
                // Null clears the order to an empty string, which the getter reads as an empty
                // array.
                LimitsOrder = "";
                return;
            }

            var listOfStrings = new List<string>();

            foreach (var s in value)
            {
                // Wraps every name in its own pair of commas, and the getter's empty-entry removal
                // undoes this. An empty name adds just ",,", which also reads back as nothing.
                listOfStrings.AddRange([",", s, ","]);
            }

            LimitsOrder = string.Concat(listOfStrings);
        }
    }

    /// <summary>
    /// Wraps <see cref="LimitsOrderNameArray"/> as an enum list
    /// </summary>
    public IReadOnlyCollection<CQDELTA_TYPEEnum> LimitsOrderAsEnums
    {
        get
        {
            // Builds a fresh list on every read, so changes to LimitsOrder or LimitBlobEntity show
            // at the next read.
            var deltaTypes = new List<CQDELTA_TYPEEnum>();
            foreach (var name in LimitsOrderNameArray)
            {
                try
                {
                    // The split already removes empty pieces but not pieces made only of spaces,
                    // so those are skipped here before conversion.
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        continue;
                    }

                    // A name the converter cannot map throws here and is left out by the catch, so
                    // one bad name does not lose the rest.
                    var deltaType = Framework.Enum.EnumConverter<CQDELTA_TYPEEnum, string>.Convert(name);

                    deltaTypes.Add(deltaType);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // plus the ones from the blob
            if (LimitBlobEntity != null)
            {
                // Blob types go after the string-ordered ones, appended as returned with no check
                // against types already in the list.
                var defined = LimitBlobEntity.GetDefinedDeltaTypes();
                deltaTypes.AddRange(defined);
            }

            return deltaTypes.AsReadOnly();
        }
        set
        {
            // Null stores the single empty name, giving LimitsOrder ",,", which reads back as no
            // names.
            if (value is null)
            {
                LimitsOrderNameArray = new[] { "" };
                return;
            }

            var list = new List<string>();

            foreach (var s in value)
            {
                // Delta types for which IsBreakdownLevelLimitDeltaType is true are not written to
                // LimitsOrder. After a set, the getter returns them only if the blob supplies
                // them.
                if (CQDeltaTypeConstants.IsBreakdownLevelLimitDeltaType(s) == false)
                {
                    // Stores the enum member name as the text that the getter later hands to
                    // EnumConverter.
                    list.Add(s.ToString());
                }
            }

            // Goes through the array setter, so the comma wrapping is applied the same way.
            LimitsOrderNameArray = list.ToArray();
        }
    }
    /// <summary>
    /// Example: DeltaType.dE_CIELAB_TimesL_Name  (eg dE_CIELAB_TimesL or dE_CIELAB_Times_LName)
    /// </summary>
    public string? DefaultLimit { set; get; }

    /// <summary>
    /// Wraps <see cref="DefaultLimit"/> as an enum
    /// </summary>
    public CQDELTA_TYPEEnum DefaultLimitAsDeltaType
    {
        get
        {
            // Null, empty or whitespace text means no default and maps to UNKNOWN without calling
            // the converter.
            if (string.IsNullOrWhiteSpace(DefaultLimit))
            {
                return CQDELTA_TYPEEnum.UNKNOWN;
            }

            try
            {
                // Text the converter rejects by throwing also yields UNKNOWN, so this getter does
                // not throw.
                return Framework.Enum.EnumConverter<CQDELTA_TYPEEnum, string>.Convert(DefaultLimit);
            }
            catch (Exception)
            {
                return CQDELTA_TYPEEnum.UNKNOWN;
            }
        }
        set
        {
            // Stores the member name, so setting UNKNOWN writes the text "UNKNOWN" rather than
            // clearing DefaultLimit.
            DefaultLimit = value.ToString();
        }
    }



    #region Color Inner Borders
    /// <summary>
    /// Inner-border values: each mirrors the outer field of the same name without the _i suffix.
    /// </summary>
    public double? dE_CIELab_i { get; set; }

    public double? dE_94_i { get; set; }

    public double? dE_2000_i { get; set; }

    public double? lL_i { get; set; }

    public double? uL_i { get; set; }

    public double? la_i { get; set; }

    public double? ua_i { get; set; }

    public double? lb_i { get; set; }

    public double? ub_i { get; set; }

    public double? lC_i { get; set; }

    public double? uC_i { get; set; }

    public double? lh_i { get; set; }

    public double? uh_i { get; set; }

    public double? lX_i { get; set; }

    public double? uX_i { get; set; }

    public double? lY_i { get; set; }

    public double? uY_i { get; set; }

    public double? lZ_i { get; set; }

    public double? uZ_i { get; set; }

    public double? dCMC_i { get; set; }

    public double? dFMC2_i { get; set; }

    public double? dE_Hunter_i { get; set; }

    public double? dCMC_l_i { get; set; }

    public double? dCMC_c_i { get; set; }

    public double? dE_94_kl_i { set; get; }

    public double? dE_94_kc_i { set; get; }

    public double? dE_94_kh_i { set; get; }

    public double? dE_2000_kl_i { set; get; }

    public double? dE_2000_kc_i { set; get; }

    public double? dE_2000_kh_i { set; get; }

    public double? dDIN6175_2_i { get; set; }

    public double? dDIN6175_2_paintout_i { get; set; }
    #endregion

    public bool UseExplicitInnerLimits { get; set; }

    /// <summary>
    /// Nullable flags like this one allow an unset state that differs from false.
    /// </summary>
    public bool? ApplySaunderson
    {
        get;
        set;
    }

    public bool? SubtractGlossStd
    {
        get;
        set;
    }

    public double? GlossSubtractionStd
    {
        get;
        set;
    }

    public bool? SubtractGlossSample
    {
        get;
        set;
    }

    public double? GlossSubtractionSample
    {
        get;
        set;
    }

    public int? Angle { get; set; }

    public bool? Display
    {
        get;
        set;
    }

    /// <summary>
    /// Sets if this limitation is active or not.
    /// </summary>
    public bool? Active
    {
        get;
        set;
    }

    public double? InstrumentOffset { set; get; }

    public double? InstrumentFactor { set; get; }

    #region Glossvalues STD
    /// <summary>
    /// Glossvalue of the standard
    /// </summary>
    public double? lGloss { get; set; }

    /// <summary>
    /// Glossvalue of the standard
    /// </summary>
    public double? uGloss { get; set; }
    #endregion

    #region Glossvalues SAMPLE
    /// <summary>
    /// Glossvalue of the sample
    /// </summary>
    public double? lGloss_i { get; set; }

    public double? uGloss_i { get; set; }
    #endregion

    /// <summary>
    /// Optional blob whose defined delta types LimitsOrderAsEnums adds after the names in
    /// LimitsOrder; when it is null, only LimitsOrder counts.
    /// </summary>
    public CQLimitBlob? LimitBlobEntity { get; set; }


    #region STATUS & DIN Filter
    public double? lDeltaDensityIsoE { get; set; }

    public double? uDeltaDensityIsoE { get; set; }

    public double? lDeltaDensityIsoE_i { get; set; }

    public double? uDeltaDensityIsoE_i { get; set; }

    public double? MidToneSpread { get; set; }

    public double? MidToneSpread_i { get; set; }

    public double? DeltaSpotColorToneValue { get; set; }

    public double? DeltaSpotColorToneValue_i { get; set; }

    public string? FilterStandardStatus { get; set; }

    public bool? StatusRelativeMode { get; set; }

    public bool? DensityLambdaMaxRelativeMode { get; set; }

    public bool? DensityDinRelativeMode { get; set; }

    public bool? DensityIsoERelativeMode { get; set; }

    public bool? DensityIsoTRelativeMode { get; set; }
    #endregion

    #region Density Iso E
    public double? lDensityIsoE { get; set; }

    public double? uDensityIsoE { get; set; }

    public double? lDensityIsoE_i { get; set; }

    public double? uDensityIsoE_i { get; set; }
    #endregion


    #region Brilliance
    public double? lBrillianceIndex { get; set; }

    public double? uBrillianceIndex { get; set; }

    public double? lBrillianceIndex_i { get; set; }

    public double? uBrillianceIndex_i { get; set; }

    // Delta Brilliance
    public double? lDeltaBrillianceIndex { get; set; }

    public double? uDeltaBrillianceIndex { get; set; }

    public double? lDeltaBrillianceIndex_i { get; set; }

    public double? uDeltaBrillianceIndex_i { get; set; }
    #endregion

    #region Surface temperature
    public double? lSurfaceTemperature { get; set; }

    public double? uSurfaceTemperature { get; set; }

    public double? lSurfaceTemperature_i { get; set; }

    public double? uSurfaceTemperature_i { get; set; }
    #endregion
}
