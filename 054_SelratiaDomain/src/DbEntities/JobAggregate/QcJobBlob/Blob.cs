/*
 * Holds a QC job's settings as one flat model: display precisions, tab and trend choices,
 * weighting values for three delta formulas, illuminant pairs, density relative-mode flags, and
 * layout, spectrum and sort strings. Each private field supplies the starting value, and each
 * public property pairs that field with a DefaultValue attribute and a short ModelProperty alias.
 * Most setters go through ModelBase's SetValuePersistent. The filter-status and relative-mode
 * settings are written directly instead, and the plain Get methods at the end return them,
 * alongside the IReadOnlyQcJobBlob interface the class implements.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

public class Blob : ModelBase, IReadOnlyQcJobBlob
{
    /// <summary>
    /// The field initializers, not the DefaultValue attributes, set a new instance's values;
    /// DefaultValueAttribute only describes a default, so when changing one, keep the initializer
    /// and the matching attribute in step.
    /// </summary>
    private int precision = 1;
    private string tabNames = "CIELab";
    private int precisionOfThickness = 1;
    private bool showPassedOnPrintout = false;
    /// <summary>
    /// TargetColorDepth starts at 0, while the two precision fields above start at 1.
    /// </summary>
    private int targetColorDepth = 0;
    /// <summary>
    /// All eight weighting values for the Cmc, E94 and E2000 settings start at 1.
    /// </summary>
    private double deltaCmcL = 1;
    private double deltaCmcC = 1;
    private double deltaE94kL = 1;
    private double deltaE94kC = 1;
    private double deltaE94kH = 1;
    private double deltaE2000kL = 1;
    private double deltaE2000kC = 1;
    private double deltaE2000kH = 1;
    /// <summary>
    /// DefinedWavelength starts at 550, matching DefaultValue(550) on its property.
    /// </summary>
    private int definedWavelength = 550;
    /// <summary>
    /// The illuminants are kept as strings made from StdIlluminant members, so the DefaultValue
    /// strings "A" and "F11" on the properties are expected to equal these ToString results.
    /// </summary>
    private string metamerismIlluminant1 = StdIlluminant.A.ToString();
    private string metamerismIlluminant2 = StdIlluminant.F11.ToString();
    /// <summary>
    /// Trend attributes are kept as one comma-separated string, and the starting value names three
    /// attributes.
    /// </summary>
    private string trendAttributes = "L,a,b";
    private string colorInconstancyIlluminant1 = StdIlluminant.A.ToString();
    private string colorInconstancyIlluminant2 = StdIlluminant.F11.ToString();
    /// <summary>
    /// The filter-status string and the five relative-mode flags below are the settings whose
    /// setters write the field directly and which the Get methods at the end return.
    /// </summary>
    private string filterStandardStatus = "StatusT";
    private bool statusRelativeMode = true;
    private bool densityLambdaMaxRelativeMode = true;
    private bool densityDinRelativeMode = true;
    private bool densityIsoERelativeMode = true;
    private bool densityIsoTRelativeMode = false;
    /// <summary>
    /// These free-form strings start as empty strings rather than null, matching DefaultValue("")
    /// on their properties.
    /// </summary>
    private string savePathTemplate = string.Empty;
    private string qCControlDockLayout = string.Empty;
    /// <summary>
    /// Starts at 0; nothing in this class checks the value against a range.
    /// </summary>
    private int smartmatchDeltaType = 0;
    private bool summaryShowLastSample = false;
    private bool summaryShowTrendchart = false;
    private string spectrumData = string.Empty;
    private string sortOrder = string.Empty;
    private bool mergeLimits = false;
    private bool groupByLimit = false;
    private string attributeSortOrder = string.Empty;
    /// <summary>
    /// Each property follows one pattern: the getter returns the backing field, and the setter
    /// passes that field by ref with the new value to SetValuePersistent. ModelProperty attaches a
    /// short alias, and no two properties in the class share one.
    /// </summary>
    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "Pr")]
    public int Precision
    {
        get => precision;
        set => SetValuePersistent(ref precision, value);
    }

    /// <summary>
    /// TabNames is a single string that starts as "CIELab".
    /// </summary>
    [DefaultValue("CIELab")]
    [ModelProperty(PropertyAlias = "TaNa")]
    public string TabNames
    {
        get => tabNames;
        set => SetValuePersistent(ref tabNames, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "PrOfTh")]
    public int PrecisionOfThickness
    {
        get => precisionOfThickness;
        set => SetValuePersistent(ref precisionOfThickness, value);
    }

    /// <summary>
    /// The printout flag starts false, like the two summary flags and the two limit flags further
    /// down.
    /// </summary>
    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShPaOnPr")]
    public bool ShowPassedOnPrintout
    {
        get => showPassedOnPrintout;
        set => SetValuePersistent(ref showPassedOnPrintout, value);
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "TaCoDe")]
    public int TargetColorDepth
    {
        get => targetColorDepth;
        set => SetValuePersistent(ref targetColorDepth, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeCmL")]
    public double DeltaCmcL
    {
        get => deltaCmcL;
        set => SetValuePersistent(ref deltaCmcL, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeCmC")]
    public double DeltaCmcC
    {
        get => deltaCmcC;
        set => SetValuePersistent(ref deltaCmcC, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeE9L")]
    public double DeltaE94kL
    {
        get => deltaE94kL;
        set => SetValuePersistent(ref deltaE94kL, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeE9C")]
    public double DeltaE94kC
    {
        get => deltaE94kC;
        set => SetValuePersistent(ref deltaE94kC, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeE9H")]
    public double DeltaE94kH
    {
        get => deltaE94kH;
        set => SetValuePersistent(ref deltaE94kH, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeE2L")]
    public double DeltaE2000kL
    {
        get => deltaE2000kL;
        set => SetValuePersistent(ref deltaE2000kL, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeE2C")]
    public double DeltaE2000kC
    {
        get => deltaE2000kC;
        set => SetValuePersistent(ref deltaE2000kC, value);
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "DeE2H")]
    public double DeltaE2000kH
    {
        get => deltaE2000kH;
        set => SetValuePersistent(ref deltaE2000kH, value);
    }

    [DefaultValue(550)]
    [ModelProperty(PropertyAlias = "DeWa")]
    public int DefinedWavelength
    {
        get => definedWavelength;
        set => SetValuePersistent(ref definedWavelength, value);
    }

    [DefaultValue("A")]
    [ModelProperty(PropertyAlias = "MeIl1")]
    public string MetamerismIlluminant1
    {
        get => metamerismIlluminant1;
        set => SetValuePersistent(ref metamerismIlluminant1, value);
    }

    [DefaultValue("F11")]
    [ModelProperty(PropertyAlias = "MeIl2")]
    public string MetamerismIlluminant2
    {
        get => metamerismIlluminant2;
        set => SetValuePersistent(ref metamerismIlluminant2, value);
    }

    [DefaultValue("L,a,b")]
    [ModelProperty(PropertyAlias = "TrAt")]
    public string TrendAttributes
    {
        get => trendAttributes;
        set => SetValuePersistent(ref trendAttributes, value);
    }

    [DefaultValue("A")]
    [ModelProperty(PropertyAlias = "CoInIl1")]
    public string ColorInconstancyIlluminant1
    {
        get => colorInconstancyIlluminant1;
        set => SetValuePersistent(ref colorInconstancyIlluminant1, value);
    }

    [DefaultValue("F11")]
    [ModelProperty(PropertyAlias = "CoInIl2")]
    public string ColorInconstancyIlluminant2
    {
        get => colorInconstancyIlluminant2;
        set => SetValuePersistent(ref colorInconstancyIlluminant2, value);
    }

    [DefaultValue("StatusT")]
    [ModelProperty(PropertyAlias = "FiStSt")]
    public string FilterStandardStatus
    {
        get => filterStandardStatus;
        // Unlike the properties above, this setter assigns the field directly instead of calling
        // SetValuePersistent.
        set => filterStandardStatus = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "FiReMo")]
    public bool StatusRelativeMode
    {
        get => statusRelativeMode;
        // This is also a direct assignment, as are the four density flags that follow.
        set => statusRelativeMode = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "DeLaMaReMo")]
    public bool DensityLambdaMaxRelativeMode
    {
        get => densityLambdaMaxRelativeMode;
        set => densityLambdaMaxRelativeMode = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "DeDiReMo")]
    public bool DensityDinRelativeMode
    {
        get => densityDinRelativeMode;
        set => densityDinRelativeMode = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "DeIsEReMo")]
    public bool DensityIsoERelativeMode
    {
        get => densityIsoERelativeMode;
        set => densityIsoERelativeMode = value;
    }

    /// <summary>
    /// DensityIsoTRelativeMode is the only one of the five relative-mode flags that starts false.
    /// </summary>
    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "DeIsTReMo")]
    public bool DensityIsoTRelativeMode
    {
        get => densityIsoTRelativeMode;
        set => densityIsoTRelativeMode = value;
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "SaPaTe")]
    public string SavePathTemplate
    {
        get => savePathTemplate;
        // From here to the end of the class, every property setter goes through SetValuePersistent
        // again.
        set => SetValuePersistent(ref savePathTemplate, value);
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "QcCoDoLa")]
    public string QcControlDockLayout
    {
        get => qCControlDockLayout;
        set => SetValuePersistent(ref qCControlDockLayout, value);
    }

    /// <summary>
    /// Different formulas for Smartmatch deltaE recalculation.
    /// </summary>
    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "SmDeTy")]
    public int SmartmatchDeltaType
    {
        // Stored as a plain int; the getter and setter do not interpret or range-check it.
        get => smartmatchDeltaType;
        set => SetValuePersistent(ref smartmatchDeltaType, value);
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "SuShLaSa")]
    public bool SummaryShowLastSample
    {
        get => summaryShowLastSample;
        set => SetValuePersistent(ref summaryShowLastSample, value);
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "SuShTr")]
    public bool SummaryShowTrendchart
    {
        get => summaryShowTrendchart;
        set => SetValuePersistent(ref summaryShowTrendchart, value);
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "SpDa")]
    public string SpectrumData
    {
        get => spectrumData;
        set => SetValuePersistent(ref spectrumData, value);
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "SoOr")]
    public string SortOrder
    {
        get => sortOrder;
        set => SetValuePersistent(ref sortOrder, value);
    }

    /// <summary>
    /// MergeLimits and GroupByLimit are separate flags, and nothing in this class stops both from
    /// being true.
    /// </summary>
    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "MeLi")]
    public bool MergeLimits
    {
        get => mergeLimits;
        set => SetValuePersistent(ref mergeLimits, value);
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "GrLi")]
    public bool GroupByLimit
    {
        get => groupByLimit;
        set => SetValuePersistent(ref groupByLimit, value);
    }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "AtSoOr")]
    public string AttributeSortOrder
    {
        get => attributeSortOrder;
        set => SetValuePersistent(ref attributeSortOrder, value);
    }

    /// <summary>
    /// Each Get method returns its property's current value without conversion; together the six
    /// cover exactly the settings whose setters bypass SetValuePersistent.
    /// </summary>
    public string GetFilterStandardStatus()
    {
        return FilterStandardStatus;
    }

    public bool GetStatusRelativeMode()
    {
        return StatusRelativeMode;
    }

    public bool GetDensityLambdaMaxRelativeMode()
    {
        return DensityLambdaMaxRelativeMode;
    }

    public bool GetDensityDinRelativeMode()
    {
        return DensityDinRelativeMode;
    }

    public bool GetDensityIsoERelativeMode()
    {
        return DensityIsoERelativeMode;
    }

    public bool GetDensityIsoTRelativeMode()
    {
        return DensityIsoTRelativeMode;
    }
}
