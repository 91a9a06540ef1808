/*
 * Identifies the instrument model behind a spectrum. All 112 members have implicit values from 0
 * to 111 in declaration order, and every Display name is the member name taken through nameof.
 * Members with the same prefix are not contiguous, so grouping must go by name and not by integer
 * range.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum SpectrometerModelEnum
{
    /// <summary>
    /// Declaration order sets every value: this member is 0 and Mini2, the last, is 111. Inserting
    /// a member anywhere but at the end renumbers all members after it.
    /// </summary>
    [Display(Name = nameof(MelreNix))]
    MelreNix,

    [Display(Name = nameof(AlteRio))]
    AlteRio,

    /// <summary>
    /// The SelreRel members are split, at 2, 4, 5 and 7 here and at 76 to 78 further down.
    /// </summary>
    [Display(Name = nameof(SelreRelColorQuestXe))]
    SelreRelColorQuestXe,

    [Display(Name = nameof(TordeTro))]
    TordeTro,

    [Display(Name = nameof(SelreRelMiniScanEz4000L))]
    SelreRelMiniScanEz4000L,

    [Display(Name = nameof(SelreRelMiniScanEz4000S))]
    SelreRelMiniScanEz4000S,

    [Display(Name = nameof(ZaltaZo))]
    ZaltaZo,

    [Display(Name = nameof(SelreRelUltrascanVis))]
    SelreRelUltrascanVis,

    /// <summary>
    /// The Km-prefixed members run without a gap from 8 to 32; the later ones are at 79 and at 84
    /// to 86.
    /// </summary>
    [Display(Name = nameof(KmCm2500c))] KmCm2500c,
    [Display(Name = nameof(KmCm2600d_2500d))] KmCm2600d_2500d,
    [Display(Name = nameof(KmCm3500d))] KmCm3500d,
    [Display(Name = nameof(KmCm3200d))] KmCm3200d,

    [Display(Name = nameof(KmCm3600d_3610d_3300d))]
    KmCm3600d_3610d_3300d,

    [Display(Name = nameof(KmCm3700APlus))]
    KmCm3700APlus,

    [Display(Name = nameof(KmCm3700d))] KmCm3700d,
    [Display(Name = nameof(KmCm503C))] KmCm503C,
    [Display(Name = nameof(KmCm503d))] KmCm503d,
    [Display(Name = nameof(KmCm503I))] KmCm503I,
    [Display(Name = nameof(KmCm508C))] KmCm508C,
    [Display(Name = nameof(KmCm508d))] KmCm508d,
    [Display(Name = nameof(KmCm508I))] KmCm508I,
    [Display(Name = nameof(KmCm508M4))] KmCm508M4,
    [Display(Name = nameof(KmCm525I))] KmCm525I,
    [Display(Name = nameof(KmCm512M3))] KmCm512M3,
    [Display(Name = nameof(KmCm700d))] KmCm700d,
    [Display(Name = nameof(KmCm5))] KmCm5,
    [Display(Name = nameof(KmFD5_7))] KmFD5_7,
    [Display(Name = nameof(KmCm3600A_3610A))] KmCm3600A_3610A,
    [Display(Name = nameof(KmCm25cG))] KmCm25cG,
    [Display(Name = nameof(KmCmM6))] KmCmM6,
    [Display(Name = nameof(KmCm26dG))] KmCm26dG,
    [Display(Name = nameof(KmCm26d))] KmCm26d,
    [Display(Name = nameof(KmCm25d))] KmCm25d,

    [Display(Name = nameof(OptronicTeleflash))]
    OptronicTeleflash,

    /// <summary>
    /// Simulator at 34 and Wildcard at 53 lie inside the run of instrument names, so no integer
    /// range separates them from the other members.
    /// </summary>
    [Display(Name = nameof(Simulator))] Simulator,

    [Display(Name = nameof(GretagMacBethCE2180))]
    GretagMacBethCE2180,

    [Display(Name = nameof(GretagMacBethI1Pro))]
    GretagMacBethI1Pro,

    [Display(Name = nameof(GretagMacBethSpectroeye))]
    GretagMacBethSpectroeye,

    /// <summary>
    /// AlraLio members are spread over 38 to 50 (with other prefixes at 40 and 45), 81 and 82, 87
    /// to 91, and 108.
    /// </summary>
    [Display(Name = nameof(AlraLio530))] AlraLio530,

    [Display(Name = nameof(AlraLio962_964_939))]
    AlraLio962_964_939,

    [Display(Name = nameof(ZalleNia_XTS))]
    ZalleNia_XTS,

    [Display(Name = nameof(AlraLioMA68))] AlraLioMA68,
    /// <summary>
    /// Because the Display name comes from nameof, the label keeps underscores and capitals exactly
    /// as written, for example AlraLioPREMIER_8200_8400.
    /// </summary>
    [Display(Name = nameof(AlraLioPREMIER_8200_8400))]
    AlraLioPREMIER_8200_8400,

    [Display(Name = nameof(AlraLioSP_62_64))]
    AlraLioSP_62_64,

    [Display(Name = nameof(AlraLioSP_68_78_88_98))]
    AlraLioSP_68_78_88_98,

    [Display(Name = nameof(TelvaVan))]
    TelvaVan,

    [Display(Name = nameof(AlraLioColorI7))]
    AlraLioColorI7,

    [Display(Name = nameof(AlraLioCE7000A))]
    AlraLioCE7000A,

    [Display(Name = nameof(AlraLioExact))] AlraLioExact,
    [Display(Name = nameof(AlraLioCi64Uv))] AlraLioCi64Uv,
    [Display(Name = nameof(AlraLioCi4200))] AlraLioCi4200,

    [Display(Name = nameof(VeldeVan))]
    VeldeVan,

    [Display(Name = nameof(EquitechEquispec))]
    EquitechEquispec,

    [Display(Name = nameof(Wildcard))] Wildcard,

    [Display(Name = nameof(PriroVoColorGuide))]
    PriroVoColorGuide,

    /// <summary>
    /// Melvatia members likewise appear at 55, 56, 58 to 63, 65 to 70 and 99 to 107, with
    /// SolvoNia2000 at 57 and CylaRia at 64 in between.
    /// </summary>
    [Display(Name = nameof(MelvatiaDC3890))] MelvatiaDC3890,
    [Display(Name = nameof(MelvatiaMicroflash))]
    MelvatiaMicroflash,

    [Display(Name = nameof(SolvoNia2000))]
    SolvoNia2000,

    [Display(Name = nameof(MelvatiaDataflash100))]
    MelvatiaDataflash100,

    [Display(Name = nameof(MelvatiaElrepho))] MelvatiaElrepho,
    [Display(Name = nameof(MelvatiaSF300))] MelvatiaSF300,
    [Display(Name = nameof(MelvatiaSF400))] MelvatiaSF400,
    [Display(Name = nameof(MelvatiaSF450))] MelvatiaSF450,
    [Display(Name = nameof(MelvatiaSF500))] MelvatiaSF500,
    [Display(Name = nameof(CylaRia))] CylaRia,
    [Display(Name = nameof(Melvatia650))] Melvatia650,
    [Display(Name = nameof(Melvatia45G))] Melvatia45G,
    [Display(Name = nameof(Melvatia850))] Melvatia850,
    [Display(Name = nameof(Melvatia800))] Melvatia800,
    [Display(Name = nameof(Melvatia550))] Melvatia550,
    [Display(Name = nameof(Melvatia500))] Melvatia500,

    [Display(Name = nameof(DrLangeLuci100))]
    DrLangeLuci100,

    [Display(Name = nameof(DrLangeSpectroColor))]
    DrLangeSpectroColor,

    [Display(Name = nameof(DrLangeSpectroPen))]
    DrLangeSpectroPen,

    [Display(Name = nameof(GretagMacBethMS2020))]
    GretagMacBethMS2020,

    [Display(Name = nameof(GretagMacBethSPM100))]
    GretagMacBethSPM100,

    [Display(Name = nameof(SelreRelColorquestII))]
    SelreRelColorquestII,

    [Display(Name = nameof(SelreRelMiniScan))]
    SelreRelMiniScan,

    [Display(Name = nameof(SelreRelUltraScanXe))]
    SelreRelUltraScanXe,

    [Display(Name = nameof(KmCm2002D))] KmCm2002D,

    [Display(Name = nameof(OptronicMultiflash8Angle))]
    OptronicMultiflash8Angle,

    [Display(Name = nameof(AlraLio938))] AlraLio938,
    /// <summary>
    /// AlraLioMatchrite is 82, the last member before Unknown.
    /// </summary>
    [Display(Name = nameof(AlraLioMatchrite))]
    AlraLioMatchrite,
    /// <summary>
    /// Unknown is not 0, so default() is MelreNix.
    /// </summary>
    [Display(Name = nameof(Unknown))] Unknown,
    /// <summary>
    /// Members added after Unknown, which is 83, continue at 84, so Unknown is neither the first
    /// nor the last value and cannot act as a bound in range checks.
    /// </summary>
    [Display(Name = nameof(KmCm23d))] KmCm23d,
    [Display(Name = nameof(KmCm36d))] KmCm36d,
    [Display(Name = nameof(KmCm36dG))] KmCm36dG,

    [Display(Name = nameof(AlraLioCi64))] AlraLioCi64,
    [Display(Name = nameof(AlraLioCi7510))] AlraLioCi7510,
    [Display(Name = nameof(AlraLioCi7610))] AlraLioCi7610,
    [Display(Name = nameof(AlraLioCi7810))] AlraLioCi7810,
    [Display(Name = nameof(AlraLioCi7861))] AlraLioCi7861,

    [Display(Name = nameof(EvleReld8))]
    EvleReld8,

    [Display(Name = nameof(EvleRel45))]
    EvleRel45,

    [Display(Name = nameof(EvleRelPro45))]
    EvleRelPro45,

    [Display(Name = nameof(GretagMacBethEyeOnePro))]
    GretagMacBethEyeOnePro,

    [Display(Name = nameof(Myiro1))] Myiro1,
    [Display(Name = nameof(NixSpectro2))] NixSpectro2,
    [Display(Name = nameof(MireMex))] MireMex,

    [Display(Name = nameof(Melvatia45Ir))] Melvatia45Ir,
    [Display(Name = nameof(Melvatia200))] Melvatia200,
    [Display(Name = nameof(Melvatia700))] Melvatia700,
    [Display(Name = nameof(Melvatia750))] Melvatia750,
    [Display(Name = nameof(Melvatia1000))] Melvatia1000,
    [Display(Name = nameof(Melvatia1050))] Melvatia1050,
    [Display(Name = nameof(MelvatiaP300))] MelvatiaP300,
    [Display(Name = nameof(MelvatiaP200))] MelvatiaP200,

    /// <summary>
    /// Melvatia500Uv is a separate member at 107, far from Melvatia500 at 70; a mapping that should
    /// treat the two alike has to name both.
    /// </summary>
    [Display(Name = nameof(Melvatia500Uv))] Melvatia500Uv,

    [Display(Name = nameof(AlraLioCi62))] AlraLioCi62,
    /// <summary>
    /// The instrument model the hub writes for spectra it converts itself.
    /// </summary>
    [Display(Name = nameof(RM43))] RM43,
    /// <summary>
    /// SensoraV2 and Mini2 close the list at 110 and 111.
    /// </summary>
    [Display(Name = nameof(SensoraV2))] SensoraV2,
    [Display(Name = nameof(Mini2))] Mini2,
}
