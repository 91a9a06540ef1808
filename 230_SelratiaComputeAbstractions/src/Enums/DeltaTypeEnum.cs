/*
 * Kinds of difference value, from colour-difference formulas to density, tone, gloss, brilliance
 * and temperature deltas; the smartmatch interfaces take one of them as deltaType.
 */
using System.ComponentModel.DataAnnotations; // for [Display]

namespace Selratia.Compute.Abstractions.Enums;

public enum DeltaTypeEnum
{
    /// <summary>
    /// None and Unknown are negative, so default(DeltaTypeEnum) is 0, which is CieLab and not None;
    /// a field that was never set therefore reads as CieLab.
    /// </summary>
    [Display(Name = nameof(None))]
    None = -2,

    [Display(Name = nameof(Unknown))]
    Unknown = -1,

    /// <summary>
    /// From here the values count up implicitly: CieLab is 0, CMC 1, E94 2 and E2000 3, continuing
    /// through to SurfaceTemperature at 21.
    /// </summary>
    [Display(Name = nameof(CieLab))]
    CieLab,

    [Display(Name = nameof(CMC))]
    CMC,

    [Display(Name = nameof(E94))]
    E94,

    [Display(Name = nameof(E2000))]
    E2000,

    [Display(Name = nameof(Hunter))]
    Hunter,

    [Display(Name = nameof(Fmc2))]
    Fmc2,

    /// <summary>
    /// Lab, Lch and Xyz take 6, 7 and 8, after the formula members.
    /// </summary>
    [Display(Name = nameof(Lab))] Lab,
    [Display(Name = nameof(Lch))] Lch,
    [Display(Name = nameof(Xyz))] Xyz,

    /// <summary>
    ///     DIN 6175 Teil 1
    /// </summary>
    [Display(Name = nameof(DELimitDin61751))]
    DELimitDin61751,

    /// <summary>
    ///     DIN 6175 Teil 2
    /// </summary>
    [Display(Name = nameof(Din61752))]
    Din61752,

    [Display(Name = nameof(Gloss))] Gloss,
    [Display(Name = nameof(DotGain))] DotGain,
    [Display(Name = nameof(DeltaDensityIsoE))]
    DeltaDensityIsoE,
    [Display(Name = nameof(SpotColorToneValueIncrease))]
    SpotColorToneValueIncrease,
    [Display(Name = nameof(DeltaSpotColorToneValue))]
    DeltaSpotColorToneValue,
    [Display(Name = nameof(MidToneSpread))]
    MidToneSpread,
    [Display(Name = nameof(ToneSpread))]
    ToneSpread,
    [Display(Name = nameof(DensityIsoE))]
    DensityIsoE,
    [Display(Name = nameof(BrillianceIndex))]
    BrillianceIndex,
    [Display(Name = nameof(DeltaBrillianceIndex))]
    DeltaBrillianceIndex,
    [Display(Name = nameof(SurfaceTemperature))]
    SurfaceTemperature,

}
