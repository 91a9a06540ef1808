/*
 * Converts the domain InstrumentType into the compute library's SpectrometerModelEnum through a
 * single extension method, so callers write instrumentType.ToCompute() wherever a compute model
 * identifier is needed. The method holds no state and shares nothing between calls. It only
 * compares its argument against a fixed list and either returns the paired identifier or throws.
 * Because several inputs reach the same output, the mapping is many-to-one, and a compute value
 * alone cannot tell which instrument produced it.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Constants;

/// <summary>
/// Holds only the forward conversion; nothing here turns a SpectrometerModelEnum back into an
/// InstrumentType, and the shared outputs mean such a conversion could not be unique.
/// </summary>
public static class InstrumentTypeExtensions
{
	/// <summary>
	/// Tests the argument with == against each listed instrument in turn, so the work grows with
	/// the position of the matching branch. Any InstrumentType value with no branch reaches the
	/// final ArgumentOutOfRangeException, which carries the parameter name and the offending value,
	/// so adding a member to InstrumentType without a new branch here fails at the first
	/// conversion, not at build time. For example, AlraLioCi62 near the end returns AlraLioCi62,
	/// and Selvera500UV, the last branch, returns Melvatia500Uv. To add a pair, insert a new test
	/// before the throw.
	/// </summary>
	public static SpectrometerModelEnum ToCompute(this InstrumentType instrumentType)
	{
		// The comparisons run top to bottom and the first match wins, so each InstrumentType must
		// appear once only. Several instruments that cover a family of models collapse to one
		// compute identifier. For example, KONICA_MINOLTA_CM_3600D_3610D_3300D gives KmCm3600d_3610d_3300d, and
		// X_RITE_SP_68_78_88_98 gives AlraLioSP_68_78_88_98. Similar names do not imply the same target.
		// SELVERA_100 gives MelvatiaDataflash100, while Selvera100 and Selvera300 both give Unknown.
		// SELVERA_SF500 gives MelvatiaSF500, while Selvera500 gives Melvatia500. UNKNOWN
		// also maps to Unknown instead of throwing, so Unknown on the compute side can come from
		// three different inputs. Wildcard and SIMULATOR pass through as their own identifiers.
		// Before merging or reusing a branch, check which compute value it yields, because the
		// enum names alone do not reveal the mapping.
		return instrumentType == InstrumentType.MELRENIX ? SpectrometerModelEnum.MelreNix
			: instrumentType == InstrumentType.PRIROVO_SPECTRO_GUIDE ? SpectrometerModelEnum.AlteRio
			: instrumentType == InstrumentType.EvleRel45 ? SpectrometerModelEnum.EvleRel45
			: instrumentType == InstrumentType.EvleReld8 ? SpectrometerModelEnum.EvleReld8
			: instrumentType == InstrumentType.EvleRelPro45 ? SpectrometerModelEnum.EvleRelPro45
			: instrumentType == InstrumentType.SELREREL_COLORQUEST_XE ? SpectrometerModelEnum.SelreRelColorQuestXe
			: instrumentType == InstrumentType.SELREREL_LABSCAN_XE ? SpectrometerModelEnum.TordeTro
			: instrumentType == InstrumentType.SelreRelMiniScanEz4000L ? SpectrometerModelEnum.SelreRelMiniScanEz4000L
			: instrumentType == InstrumentType.SelreRelMiniScanEz4000S ? SpectrometerModelEnum.SelreRelMiniScanEz4000S
			: instrumentType == InstrumentType.SELREREL_ULTRASCAN_PRO ? SpectrometerModelEnum.ZaltaZo
			: instrumentType == InstrumentType.SELREREL_ULTRASCAN_VIS ? SpectrometerModelEnum.SelreRelUltrascanVis
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_2500C ? SpectrometerModelEnum.KmCm2500c
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_2600D_2500D ? SpectrometerModelEnum.KmCm2600d_2500d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3500D ? SpectrometerModelEnum.KmCm3500d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3200D ? SpectrometerModelEnum.KmCm3200d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3600D_3610D_3300D ? SpectrometerModelEnum.KmCm3600d_3610d_3300d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3700APlus ? SpectrometerModelEnum.KmCm3700APlus
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3700D ? SpectrometerModelEnum.KmCm3700d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_503C ? SpectrometerModelEnum.KmCm503C
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_503D ? SpectrometerModelEnum.KmCm503d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_503I ? SpectrometerModelEnum.KmCm503I
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508C ? SpectrometerModelEnum.KmCm508C
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508D ? SpectrometerModelEnum.KmCm508d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508I ? SpectrometerModelEnum.KmCm508I
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508M4 ? SpectrometerModelEnum.KmCm508M4
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_525I ? SpectrometerModelEnum.KmCm525I
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_512M3 ? SpectrometerModelEnum.KmCm512M3
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_700D ? SpectrometerModelEnum.KmCm700d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_5 ? SpectrometerModelEnum.KmCm5
			: instrumentType == InstrumentType.KONICA_MINOLTA_FD5_7 ? SpectrometerModelEnum.KmFD5_7
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3600A_3610A ? SpectrometerModelEnum.KmCm3600A_3610A
			: instrumentType == InstrumentType.KonicaMinoltaCm25CG ? SpectrometerModelEnum.KmCm25cG
			: instrumentType == InstrumentType.KonicaMinoltaCmM6 ? SpectrometerModelEnum.KmCmM6
			: instrumentType == InstrumentType.KonicaMinoltaCm26dG ? SpectrometerModelEnum.KmCm26dG
			: instrumentType == InstrumentType.KonicaMinoltaCm26d ? SpectrometerModelEnum.KmCm26d
			: instrumentType == InstrumentType.KonicaMinoltaCm25d ? SpectrometerModelEnum.KmCm25d
			: instrumentType == InstrumentType.OPTRONIC_TELEFLASH ? SpectrometerModelEnum.OptronicTeleflash
			: instrumentType == InstrumentType.SIMULATOR ? SpectrometerModelEnum.Simulator
			: instrumentType == InstrumentType.GRETAGMACBETH_CE2180 ? SpectrometerModelEnum.GretagMacBethCE2180
			: instrumentType == InstrumentType.GRETAGMACBETH_SPECTROEYE ? SpectrometerModelEnum.GretagMacBethSpectroeye
			: instrumentType == InstrumentType.X_RITE_530 ? SpectrometerModelEnum.AlraLio530
			: instrumentType == InstrumentType.X_RITE_962_964_939 ? SpectrometerModelEnum.AlraLio962_964_939
			: instrumentType == InstrumentType.X_RITE_MA68 ? SpectrometerModelEnum.AlraLioMA68
			: instrumentType == InstrumentType.X_RITE_PREMIER_8200_8400 ? SpectrometerModelEnum.AlraLioPREMIER_8200_8400
			: instrumentType == InstrumentType.X_RITE_SP_62_64 ? SpectrometerModelEnum.AlraLioSP_62_64
			: instrumentType == InstrumentType.X_RITE_SP_68_78_88_98 ? SpectrometerModelEnum.AlraLioSP_68_78_88_98
			: instrumentType == InstrumentType.X_RITE_COLOR_I5 ? SpectrometerModelEnum.TelvaVan
			: instrumentType == InstrumentType.X_RITE_COLOR_I7 ? SpectrometerModelEnum.AlraLioColorI7
			: instrumentType == InstrumentType.X_RITE_CE7000A ? SpectrometerModelEnum.AlraLioCE7000A
			: instrumentType == InstrumentType.X_RITE_EXACT ? SpectrometerModelEnum.AlraLioExact
			: instrumentType == InstrumentType.X_RITE_COLOREYE_XTHXTS ? SpectrometerModelEnum.ZalleNia_XTS
			: instrumentType == InstrumentType.AlraLioCi64Uv ? SpectrometerModelEnum.AlraLioCi64Uv
			: instrumentType == InstrumentType.AlraLioCi4200 ? SpectrometerModelEnum.AlraLioCi4200
			: instrumentType == InstrumentType.ZALTERIX_SPECTRODENS ? SpectrometerModelEnum.VeldeVan
			: instrumentType == InstrumentType.EQUITECH_EQUISPEC ? SpectrometerModelEnum.EquitechEquispec
			: instrumentType == InstrumentType.Wildcard ? SpectrometerModelEnum.Wildcard
			: instrumentType == InstrumentType.PRIROVO_COLOR_GUIDE ? SpectrometerModelEnum.PriroVoColorGuide
			: instrumentType == InstrumentType.SELVERA_DC3890 ? SpectrometerModelEnum.MelvatiaDC3890
			: instrumentType == InstrumentType.SELVERA_MICROFLASH ? SpectrometerModelEnum.MelvatiaMicroflash
			: instrumentType == InstrumentType.SELVERA_MERCURY_2000 ? SpectrometerModelEnum.SolvoNia2000
			: instrumentType == InstrumentType.SELVERA_100 ? SpectrometerModelEnum.MelvatiaDataflash100
			: instrumentType == InstrumentType.SELVERA_ELREPHO ? SpectrometerModelEnum.MelvatiaElrepho
			: instrumentType == InstrumentType.SELVERA_SF300 ? SpectrometerModelEnum.MelvatiaSF300
			: instrumentType == InstrumentType.SELVERA_SF400 ? SpectrometerModelEnum.MelvatiaSF400
			: instrumentType == InstrumentType.SELVERA_SF450 ? SpectrometerModelEnum.MelvatiaSF450
			: instrumentType == InstrumentType.SELVERA_SF500 ? SpectrometerModelEnum.MelvatiaSF500
			: instrumentType == InstrumentType.SELVERA_SF600 ? SpectrometerModelEnum.CylaRia
			: instrumentType == InstrumentType.SELVERA_650 ? SpectrometerModelEnum.Melvatia650
			: instrumentType == InstrumentType.SELVERA_45G ? SpectrometerModelEnum.Melvatia45G
			: instrumentType == InstrumentType.Selvera850 ? SpectrometerModelEnum.Melvatia850
			: instrumentType == InstrumentType.Selvera800 ? SpectrometerModelEnum.Melvatia800
			: instrumentType == InstrumentType.Selvera550 ? SpectrometerModelEnum.Melvatia550
			: instrumentType == InstrumentType.Selvera500 ? SpectrometerModelEnum.Melvatia500
			: instrumentType == InstrumentType.DR_LANGE_LUCI_100 ? SpectrometerModelEnum.DrLangeLuci100
			: instrumentType == InstrumentType.DR_LANGE_SPECTRO_COLOR ? SpectrometerModelEnum.DrLangeSpectroColor
			: instrumentType == InstrumentType.DR_LANGE_SPECTRO_PEN ? SpectrometerModelEnum.DrLangeSpectroPen
			: instrumentType == InstrumentType.GRETAGMACBETH_MS2020 ? SpectrometerModelEnum.GretagMacBethMS2020
			: instrumentType == InstrumentType.GRETAGMACBETH_SPM100 ? SpectrometerModelEnum.GretagMacBethSPM100
			: instrumentType == InstrumentType.SELREREL_COLORQUEST_II ? SpectrometerModelEnum.SelreRelColorquestII
			: instrumentType == InstrumentType.SELREREL_MINISCAN ? SpectrometerModelEnum.SelreRelMiniScan
			: instrumentType == InstrumentType.SELREREL_ULTRASCAN_XE ? SpectrometerModelEnum.SelreRelUltraScanXe
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_2002D ? SpectrometerModelEnum.KmCm2002D
			: instrumentType == InstrumentType.OPTRONIC_MULTIFLASH_8_ANGLE ? SpectrometerModelEnum.OptronicMultiflash8Angle
			: instrumentType == InstrumentType.X_RITE_938 ? SpectrometerModelEnum.AlraLio938
			: instrumentType == InstrumentType.X_RITE_MATCHRITE ? SpectrometerModelEnum.AlraLioMatchrite
			: instrumentType == InstrumentType.UNKNOWN ? SpectrometerModelEnum.Unknown
			: instrumentType == InstrumentType.KonicaMinoltaCm23d ? SpectrometerModelEnum.KmCm23d
			: instrumentType == InstrumentType.KonicaMinoltaCm36d ? SpectrometerModelEnum.KmCm36d
			: instrumentType == InstrumentType.KonicaMinoltaCm36dG ? SpectrometerModelEnum.KmCm36dG
			: instrumentType == InstrumentType.AlraLioCi64 ? SpectrometerModelEnum.AlraLioCi64
			: instrumentType == InstrumentType.AlraLioCi7510 ? SpectrometerModelEnum.AlraLioCi7510
			: instrumentType == InstrumentType.AlraLioCi7610 ? SpectrometerModelEnum.AlraLioCi7610
			: instrumentType == InstrumentType.AlraLioCi7810 ? SpectrometerModelEnum.AlraLioCi7810
			: instrumentType == InstrumentType.AlraLioCi7861 ? SpectrometerModelEnum.AlraLioCi7861
			: instrumentType == InstrumentType.Myiro1 ? SpectrometerModelEnum.Myiro1
			: instrumentType == InstrumentType.NixSpectro2 ? SpectrometerModelEnum.NixSpectro2
			: instrumentType == InstrumentType.X_RITE_EXACT2 ? SpectrometerModelEnum.MireMex
			: instrumentType == InstrumentType.SELVERA_45IR ? SpectrometerModelEnum.Melvatia45Ir
			: instrumentType == InstrumentType.Selvera100 ? SpectrometerModelEnum.Unknown
			: instrumentType == InstrumentType.Fenlevik ? SpectrometerModelEnum.Melvatia200
			: instrumentType == InstrumentType.Selvera300 ? SpectrometerModelEnum.Unknown
			: instrumentType == InstrumentType.Selvera700 ? SpectrometerModelEnum.Melvatia700
			: instrumentType == InstrumentType.Selvera750 ? SpectrometerModelEnum.Melvatia750
			: instrumentType == InstrumentType.Selvera1000 ? SpectrometerModelEnum.Melvatia1000
			: instrumentType == InstrumentType.Selvera1050 ? SpectrometerModelEnum.Melvatia1050
			: instrumentType == InstrumentType.SelveraP300 ? SpectrometerModelEnum.MelvatiaP300
			: instrumentType == InstrumentType.SelveraP200 ? SpectrometerModelEnum.MelvatiaP200
			: instrumentType == InstrumentType.GRETAGMACBETH_EYE_ONE_PRO ? SpectrometerModelEnum.GretagMacBethEyeOnePro
			: instrumentType == InstrumentType.AlraLioCi62 ? SpectrometerModelEnum.AlraLioCi62
			: instrumentType == InstrumentType.Selvera500UV ? SpectrometerModelEnum.Melvatia500Uv
			: throw new ArgumentOutOfRangeException(
				nameof(instrumentType),
				instrumentType,
				"Unknown instrumentType");
	}
}
