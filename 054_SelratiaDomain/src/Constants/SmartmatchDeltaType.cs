using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using DELTA_TYPE = Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE;

namespace Selratia.Domain.Constants;

/// <summary>Contains methods and members that handle delta types for color matching.</summary>
public class SmartmatchDeltaType : Interfaces.Services.ISmartmatchDeltaType
{
    private readonly string id;
    private readonly SmartmatchDeltaTypeEnum code;

    /// <summary> An array containing the necessary parameters for the ∆E00, ∆ECMC21, ∆ECMC11 or ∆E94 functions included in the ColorEngine class.</summary>
    private readonly double[] kParameters;
    private readonly DELTA_TYPE deltaType;

    /// <summary> Initializes a new instance of the smartMatch class based on specified parameters.</summary>
    /// <param name="code">The unique SmartmatchDeltaType identifier.</param>
    /// <param name="id">An identifier for this instance.</param>
    private SmartmatchDeltaType(SmartmatchDeltaTypeEnum code, string id, DELTA_TYPE deltaType) : this(code, id, deltaType, null)
    {
    }
    /// <summary> Initializes a new instance of the smartMatch class based on specified parameters.</summary>
    /// <param name="code">The unique SmartmatchDeltaType identifier.</param>
    /// <param name="id">An identifier for this instance.</param>
    private SmartmatchDeltaType(SmartmatchDeltaTypeEnum code, string id, DELTA_TYPE deltaType, double[] kParameters)
    {
        this.id = id;
        this.code = code;
        // The array is stored as given, not copied, and is shared by every reader of KParameters.
        // E passes null here, so callers must handle a missing array.
        this.kParameters = kParameters;
        this.deltaType = deltaType;
    }

    /// <summary>
    ///   <para>An identifier to obtain language dependend displaynames.</para>
    /// </summary>
    [ModelProperty(PropertyAlias = "Id")]
    public string Id { get { return id; } }

    /// <summary>
    ///   <para>Gets the localized display name of the type of delta.</para>
    /// </summary>
    [ModelProperty(PropertyAlias = "DiNa")]
    public string DisplayName { [System.Diagnostics.DebuggerStepThrough] get { return Literals.Instance.GetLiteral(id); } }

    /// <summary>
    ///   <para>Gets the identifier code of the type of delta.</para>
    /// </summary>
    [ModelProperty(PropertyAlias = "Co")]
    public int Code { get { return (int)code; } }

    /// <summary>
    /// The enum form of Code; GetSmartmatchDeltaType compares against this value.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoEn")]
    public SmartmatchDeltaTypeEnum CodeEnum { get { return code; } }

    /// <summary> Returns a string which represents the type of delta.</summary>
    /// <returns> A string containing the name of the assigned delta type.</returns>
    public override string ToString()
    {
        // DisplayName is looked up on every call, so the text follows the current language.
        return DisplayName;
    }

    /// <summary> Gets the SmartmatchDeltaType corresponding to code. If none is found, null is returned.</summary>
    /// <param name="code">The code (int type values).</param>
    public static SmartmatchDeltaType GetSmartmatchDeltaType(int code)
    {
        // The int is cast to the enum without a range check, so any value is accepted and an
        // undefined one simply finds no match and yields null.
        return GetSmartmatchDeltaType((SmartmatchDeltaTypeEnum)code);
    }
    /// <summary> Gets the SmartmatchDeltaType corresponding to code. If none is found, null is returned.</summary>
    /// <param name="code">The nullable SmartmatchDeltaType to check for an underlying enum value.
    /// If this is not null the underlying enum value is used to find and determine the SmartmatchDeltaType.
    /// If this is null the result will be null as well.</param>
    public static SmartmatchDeltaType GetSmartmatchDeltaType(SmartmatchDeltaTypeEnum? code)
    {
        // A null enum yields null instead of a default instance, unlike the other constant classes
        // here.
        return code is null
            ? null
            : GetSmartmatchDeltaType(code.Value);
    }
    /// <summary> Gets the SmartmatchDeltaType corresponding to code. If none is found, null is returned.</summary>
    /// <param name="code">The code (SmartmatchDeltaTypeEnum type value).</param>
    public static SmartmatchDeltaType GetSmartmatchDeltaType(SmartmatchDeltaTypeEnum code)
    {
        // Linear search over five entries; the first match wins, so codes must stay unique across
        // the list.
        foreach (var smartmatchDeltaType in ALL_SMARTMATCH_DELTA_TYPES)
        {
            if (smartmatchDeltaType.CodeEnum == code)
                return smartmatchDeltaType;
        }

        // Unknown codes return null rather than throwing, so callers must check the result.
        return null;
    }

    /// <summary>
    ///   <para>An array containing the pre-defined parametric factor values.</para>
    /// </summary>
    [ModelProperty(PropertyAlias = "KPa")]
    public double[] KParameters { get { return kParameters; } }

    /// <summary>
    /// CMC21 and CMC11 both map to DELTA_TYPE.CMC and differ only by their k parameters, so
    /// DeltaType alone cannot tell them apart.
    /// </summary>
    [ModelProperty(PropertyAlias = "DeTy")]
    public DELTA_TYPE DeltaType { get { return deltaType; } }

    /// <summary>User chosen ∆E formula.</summary>
    public static readonly SmartmatchDeltaType E = new SmartmatchDeltaType(SmartmatchDeltaTypeEnum.E, "SmartmatchDeltaTypeE", DELTA_TYPE.CIELab);

    /// <summary>CIEDE2000 color difference formula (CIEDE00).</summary>
    public static readonly SmartmatchDeltaType E00 = new SmartmatchDeltaType(SmartmatchDeltaTypeEnum.E00, "SmartmatchDeltaTypeE00", DELTA_TYPE.E2000, [1.0, 1.0, 1.0]);

    /// <summary>Color Measurement Committee color difference formula (CMC21).</summary>
    public static readonly SmartmatchDeltaType CMC21 = new SmartmatchDeltaType(SmartmatchDeltaTypeEnum.Cmc21, "SmartmatchDeltaTypeCMC21", DELTA_TYPE.CMC, [2.0, 1.0]);

    /// <summary>Color Measurement Committee color difference formula (CMC11).</summary>
    public static readonly SmartmatchDeltaType CMC11 = new SmartmatchDeltaType(SmartmatchDeltaTypeEnum.Cmc11, "SmartmatchDeltaTypeCMC11", DELTA_TYPE.CMC, [1, 1]);

    /// <summary>CIE94 color difference formula (∆E94).</summary>
    public static readonly SmartmatchDeltaType E94 = new SmartmatchDeltaType(SmartmatchDeltaTypeEnum.E94, "SmartmatchDeltaTypeE94", DELTA_TYPE.E94, [1, 1, 1]);

    /// <summary> Gets an array containing all supported SmartmatchDeltaType.</summary>
    public static readonly SmartmatchDeltaType[] SmartmatchDeltaTypes = [E, E00, CMC21, CMC11, E94];

    /// <summary> Gets a list of all available delta SmartmatchDeltaType.</summary>
    /// <remarks> Copy of all available delta SmartmatchDeltaType</remarks>
    public static readonly System.Collections.Generic.IList<SmartmatchDeltaType> ALL_SMARTMATCH_DELTA_TYPES =
        new System.Collections.Generic.List<SmartmatchDeltaType>(SmartmatchDeltaTypes);
}
