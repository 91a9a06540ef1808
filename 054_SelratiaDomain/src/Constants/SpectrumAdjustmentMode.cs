/*
 * Wraps each recipe-calculation spectrum adjustment in an instance that pairs its enum value with
 * a localized name and description, a target color depth level and a color strength method. The
 * static instances are collected in AllSpectrumAdjustmentModes, and every lookup method scans that
 * array in order. Any lookup that finds nothing falls back to None rather than null. Static
 * initializers run in textual order, so the instances must stay declared above the array and list
 * that collect them.
 */
using Selratia.Framework.Architecture;
using Selratia.Domain.Attributes;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>Contains methods and members that handle different ways of recipe calculation.</summary>
public class SpectrumAdjustmentMode
{
    /// <summary>An enum type containing the different ways of recipe calculation.</summary>
    public enum SpectrumAdjustmentModeEnum
    {
        /// <summary> None.</summary>
        None,

        /// <summary>
        /// Codes 1 and 2 are not assigned to any member, so GetFromCode(1) finds no instance and
        /// yields None.
        /// </summary>
        AdjustConcentrationThickness = 0b11,
        AdjustColorStrengthGall = 0b100,
        AdjustColorStrengthDin = 0b101,
        AdjustColorStrengthRalletec = 0b110,
        AdjustStrengthSum = 0b111,
        AdjustStrengthWsum = 0b1000,
        AdjustStrengthX = 0b1001,
        AdjustStrengthY = 0b1010,
        AdjustStrengthZ = 0b1011,
        AdjustStrengthLambdamax = 0b1100,
        /// <summary>
        /// Code 13 is skipped between AdjustStrengthLambdamax (12) and AdjustColorDepthAuto (14).
        /// </summary>
        AdjustColorDepthAuto = 0b1110,
        AdjustColorDepth1 = 0b1111,
        AdjustColorDepth3 = 0b10000,
        AdjustColorDepth9 = 0b10001,
        AdjustColorDepth25 = 0b10010,
        AdjustColorDepth200 = 0b10011,
        /// <summary>
        /// These members continue numbering from 20 (SCI = 20, SCE = 21, and so on up to 37). No
        /// SpectrumAdjustmentMode instance carries them, so GetFromEnum on any of them returns
        /// None.
        /// </summary>
        SCI, SCE, SAP, DominantWavelengthSCI, DominantWavelengthSCE, DotGainA, DotGainESCI, DotGainESAP, DotGainTCSCI, DotGainTCSAP, DotGainDINSCI, DotGainDINESCI, DotGainDINESAP, DotGainESAP_DP, DotGainISOESCIE, DotGainESAP_E, DotGainISOESCIT, DotGainISOESAPT // values the Cq exchange mappers convert
    }

#region ---Members---
    /// <summary>
    /// These are resource lookups behind Name and Description. They run on each access, so the text
    /// is read when it is requested rather than fixed at construction.
    /// </summary>
    private readonly Func<string> literalDelegateName;
    private readonly Func<string> literalDelegateDescription;
    #endregion

    #region ---Constructors---
    /// <summary>
    /// The constructor is private, so only the static fields of this class create instances.
    /// </summary>
    private SpectrumAdjustmentMode(
        SpectrumAdjustmentModeEnum modeEnum,
        Func<string> literalDelegateName,
        Func<string> literalDelegateDescription,
        ColorDepthLevel targetColorDepthLevel,
        ColorStrengthMethodEnum strengthMethodEnum)
    {
        this.literalDelegateName = literalDelegateName;
        this.literalDelegateDescription = literalDelegateDescription;
        TargetColorDepthLevel = targetColorDepthLevel;
        StrengthMethodEnum = strengthMethodEnum;
        ModeEnum = modeEnum;
    }
    #endregion

    #region ---Properties---
    /// <summary>Derived SpectrumAdjustmentModeEnum.</summary>
    public SpectrumAdjustmentModeEnum ModeEnum { get; }
    /// <summary>
    /// This is AUTO for every mode except AdjustColorDepth1 through AdjustColorDepth200, which
    /// carry the matching fixed level.
    /// </summary>
    public ColorDepthLevel TargetColorDepthLevel { get; }
    /// <summary>
    /// Several modes share a value here: all six color depth modes use ColorDepthSelf, which
    /// matters for GetFromColorStrengthMethodEnum.
    /// </summary>
    public ColorStrengthMethodEnum StrengthMethodEnum { get; }
    public string Name => literalDelegateName.Invoke();
    public string Description => literalDelegateDescription.Invoke();
    /// <summary>
    /// This is the numeric value of ModeEnum, for example 4 for AdjustColorStrengthGall;
    /// GetFromCode matches on it.
    /// </summary>
    public int Code => (int)ModeEnum;
    #endregion

    #region ---Public methods---
    public static SpectrumAdjustmentMode GetFromColorStrengthMethodEnum(
        ColorStrengthMethodEnum cstMethodEnum)
    {
        // Returns the first mode in array order with this strength method, so ColorDepthSelf
        // yields AdjustColorDepthAuto and never a fixed depth mode. An unmatched method yields
        // None.
        return AllSpectrumAdjustmentModes.FirstOrDefault(m => m.StrengthMethodEnum == cstMethodEnum) ?? None;
    }
    public static SpectrumAdjustmentMode GetFromCode(int code)
    {
        // This is a linear scan: code 5 returns AdjustColorStrengthDin, while code 1 or 20 returns
        // None.
        return AllSpectrumAdjustmentModes.FirstOrDefault(m => m.Code == code) ?? None;
    }
    public static SpectrumAdjustmentMode GetFromEnum(SpectrumAdjustmentModeEnum? modeEnum)
    {
        // Null maps to None, so passing WildcardEnum returns None, not Wildcard.
        return modeEnum is null
            ? None
            : GetFromEnum(modeEnum.Value);
    }

    public static SpectrumAdjustmentMode GetFromEnum(SpectrumAdjustmentModeEnum modeEnum)
    {
        // Routes through the integer code, so enum values with no instance fall back to None in
        // the same way as unknown codes.
        return GetFromCode((int)modeEnum);
    }
    /// <summary> Returns a string representation of this <see cref="SpectrumAdjustmentMode" />.</summary>
    /// <returns> A string representation of this <see cref="SpectrumAdjustmentMode" />.</returns>
    public override string ToString()
    {
        return Name;
    }
    /// <summary>
    /// Orders modes by enum value: AdjustColorStrengthGall (4) compared with AdjustColorStrengthDin
    /// (5) gives -1.
    /// </summary>
    public int CompareTo(object obj)
    {
        // Null or any other type fails the pattern and throws.
        if (obj is not SpectrumAdjustmentMode m)
        {
            throw new ArgumentException("The object to compare to must be an CorrectionMode.");
        }

        // Callers should rely only on the sign of the result. The instances' codes lie between 0
        // and 19, so the difference stays within that span.
        return (int)ModeEnum - (int)m.ModeEnum;
    }
    #endregion

    #region ---Public static fields---
    /// <summary>
    /// This is the fallback for every failed lookup, and also the direct match for code 0 and for
    /// ColorStrengthMethodEnum.None.
    /// </summary>
    public static readonly SpectrumAdjustmentMode None = new(
        SpectrumAdjustmentModeEnum.None,
        () => LiteralsResx.SpectrumAdjustmentMode_NO_SPECTRUM_ADJUSTMENT,
        () => LiteralsResx.SpectrumAdjustmentMode_NO_SPECTRUM_ADJUSTMENT_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.None);
    
    public static readonly SpectrumAdjustmentMode AdjustConcentrationThickness =
        new(
            SpectrumAdjustmentModeEnum.AdjustConcentrationThickness,
            () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_CONCENTRATION_THICKNESS,
            () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_CONCENTRATION_THICKNESS_description,
            ColorDepthLevel.AUTO,
            ColorStrengthMethodEnum.ColorStrengthConcentrationThickness);

    public static readonly SpectrumAdjustmentMode AdjustColorStrengthGall = new(
        SpectrumAdjustmentModeEnum.AdjustColorStrengthGall,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_GALL,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_GALL_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthColorDepth);

    public static readonly SpectrumAdjustmentMode AdjustColorStrengthDin = new(
        SpectrumAdjustmentModeEnum.AdjustColorStrengthDin,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_DIN,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_DIN_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthDin);

    public static readonly SpectrumAdjustmentMode AdjustColorStrengthRalletec = new(
        SpectrumAdjustmentModeEnum.AdjustColorStrengthRalletec,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_RALLETEC,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLOR_STRENGTH_RALLETEC_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthRalletec);

    public static readonly SpectrumAdjustmentMode AdjustStrengthSum = new(
        SpectrumAdjustmentModeEnum.AdjustStrengthSum,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_SUM,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_SUM_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthSum);

    public static readonly SpectrumAdjustmentMode AdjustStrengthWsum = new(
        SpectrumAdjustmentModeEnum.AdjustStrengthWsum,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_WSUM,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_WSUM_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthWsum);

    public static readonly SpectrumAdjustmentMode AdjustStrengthX = new(
        SpectrumAdjustmentModeEnum.AdjustStrengthX,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_X,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_X_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthX);

    public static readonly SpectrumAdjustmentMode AdjustStrengthY = new(
        SpectrumAdjustmentModeEnum.AdjustStrengthY,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_Y,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_Y_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthY);

    public static readonly SpectrumAdjustmentMode AdjustStrengthZ = new(
        SpectrumAdjustmentModeEnum.AdjustStrengthZ,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_Z,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_Z_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthZ);

    public static readonly SpectrumAdjustmentMode AdjustStrengthLambdamax = new(
        SpectrumAdjustmentModeEnum.AdjustStrengthLambdamax,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_LAMBDAMAX,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_STRENGTH_LAMBDAMAX_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl);

    public static readonly SpectrumAdjustmentMode AdjustColorDepthAuto = new(
        SpectrumAdjustmentModeEnum.AdjustColorDepthAuto,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_AUTO,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_AUTO_description,
        ColorDepthLevel.AUTO,
        ColorStrengthMethodEnum.ColorDepthSelf);

    /// <summary>
    /// This mode pins TargetColorDepthLevel to _1. Like the other fixed depth modes, it cannot be
    /// reached through GetFromColorStrengthMethodEnum, because AdjustColorDepthAuto precedes it in
    /// the array.
    /// </summary>
    public static readonly SpectrumAdjustmentMode AdjustColorDepth1 = new(
        SpectrumAdjustmentModeEnum.AdjustColorDepth1,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_1,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_1_description,
        ColorDepthLevel._1,
        ColorStrengthMethodEnum.ColorDepthSelf);

    public static readonly SpectrumAdjustmentMode AdjustColorDepth3 = new(
        SpectrumAdjustmentModeEnum.AdjustColorDepth3,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_3,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_3_description,
        ColorDepthLevel._3,
        ColorStrengthMethodEnum.ColorDepthSelf);

    public static readonly SpectrumAdjustmentMode AdjustColorDepth9 = new(
        SpectrumAdjustmentModeEnum.AdjustColorDepth9,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_9,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_9_description,
        ColorDepthLevel._9,
        ColorStrengthMethodEnum.ColorDepthSelf);

    public static readonly SpectrumAdjustmentMode AdjustColorDepth25 = new(
        SpectrumAdjustmentModeEnum.AdjustColorDepth25,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_25,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_25_description,
        ColorDepthLevel._25,
        ColorStrengthMethodEnum.ColorDepthSelf);

    public static readonly SpectrumAdjustmentMode AdjustColorDepth200 = new(
        SpectrumAdjustmentModeEnum.AdjustColorDepth200,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_200,
        () => LiteralsResx.SpectrumAdjustmentMode_ADJUST_COLORDEPTH_200_description,
        ColorDepthLevel._200,
        ColorStrengthMethodEnum.ColorDepthSelf);

    /// <summary>
    /// The lookup methods never return this value, because they substitute None for missing
    /// matches.
    /// </summary>
    public static readonly SpectrumAdjustmentMode Wildcard = null;

    public static readonly SpectrumAdjustmentModeEnum? WildcardEnum = null;

    /// <summary>
    /// This array must stay declared after the instances: if it were placed earlier, it would be
    /// filled with nulls and every lookup would break. Its order also decides which mode wins when
    /// several share a strength method.
    /// </summary>
    public static readonly SpectrumAdjustmentMode[] AllSpectrumAdjustmentModes =
    [
        None,
        AdjustConcentrationThickness,
        AdjustColorStrengthGall,
        AdjustColorStrengthDin,
        AdjustColorStrengthRalletec,
        AdjustStrengthSum,
        AdjustStrengthWsum,
        AdjustStrengthX,
        AdjustStrengthY,
        AdjustStrengthZ,
        AdjustStrengthLambdamax,
        AdjustColorDepthAuto,
        AdjustColorDepth1,
        AdjustColorDepth3,
        AdjustColorDepth9,
        AdjustColorDepth25,
        AdjustColorDepth200
    ];

    /// <summary>
    /// This is a separate List built from the array's contents at initialization, so later writes
    /// to array slots do not appear here, and writes here do not appear in the array.
    /// </summary>
    public static readonly System.Collections.Generic.IList<SpectrumAdjustmentMode> AllSpectrumAdjustmentModesList =
        new System.Collections.Generic.List<SpectrumAdjustmentMode>(AllSpectrumAdjustmentModes);
    #endregion
}
