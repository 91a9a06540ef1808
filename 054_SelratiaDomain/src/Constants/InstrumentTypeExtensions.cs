using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Constants;

/// <summary>
/// Converts the spectrometer model used in the domain into the model identifier the compute layer
/// expects.
/// </summary>
public static class InstrumentTypeExtensions
{
	/// <summary>
	/// Only the values tested in the chain below are accepted. Any other value throws
	/// ArgumentOutOfRangeException carrying the rejected value, so every new InstrumentType needs a
	/// branch here.
	/// </summary>
	public static SpectrometerModelEnum ToCompute(this InstrumentType instrumentType)
	{
		// The comparisons run top to bottom and the first match wins, so each InstrumentType must
		// appear once only. Several instruments that cover a family of models collapse to one
		// compute identifier. For example, KONICA_MINOLTA_CM_3600D_3610D_3300D gives CM3610D, and
		// X_RITE_SP_68_78_88_98 gives SP88. Similar names do not imply the same target.
		// SELVERA_100 gives Selvera100, while Selvera100 and Selvera300 both give Unknown.
		// SELVERA_SF500 gives Selvera500, while Selvera500 gives Selvera500New. UNKNOWN
		// also maps to Unknown instead of throwing, so Unknown on the compute side can come from
		// three different inputs. Wildcard and SIMULATOR pass through as their own identifiers.
		// Before merging or reusing a branch, check which compute value it yields, because the
		// enum names alone do not reveal the mapping.
		return instrumentType == InstrumentType.MELRENIX ? SpectrometerModelEnum.Lorvenex
			: instrumentType == InstrumentType.PRIROVO_SPECTRO_GUIDE ? SpectrometerModelEnum.Spectroguide
			: instrumentType == InstrumentType.EvleRel45 ? SpectrometerModelEnum.Spectro2Guide45
			: instrumentType == InstrumentType.EvleReld8 ? SpectrometerModelEnum.Spectro2Guided8
			: instrumentType == InstrumentType.EvleRelPro45 ? SpectrometerModelEnum.Spectro2GuidePro45
			: instrumentType == InstrumentType.SELREREL_COLORQUEST_XE ? SpectrometerModelEnum.ColorQuestXE
			: instrumentType == InstrumentType.SELREREL_LABSCAN_XE ? SpectrometerModelEnum.LabscanXE
			: instrumentType == InstrumentType.SelreRelMiniScanEz4000L ? SpectrometerModelEnum.Ez4000L
			: instrumentType == InstrumentType.SelreRelMiniScanEz4000S ? SpectrometerModelEnum.Ez4000S
			: instrumentType == InstrumentType.SELREREL_ULTRASCAN_PRO ? SpectrometerModelEnum.UltraScanPro
			: instrumentType == InstrumentType.SELREREL_ULTRASCAN_VIS ? SpectrometerModelEnum.UltraScanVis
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_2500C ? SpectrometerModelEnum.CM2500c
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_2600D_2500D ? SpectrometerModelEnum.CM2600d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3500D ? SpectrometerModelEnum.CM3500d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3200D ? SpectrometerModelEnum.CM3200
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3600D_3610D_3300D ? SpectrometerModelEnum.CM3610D
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3700APlus ? SpectrometerModelEnum.CM3700AP
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3700D ? SpectrometerModelEnum.CM3700D
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_503C ? SpectrometerModelEnum.CM503C
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_503D ? SpectrometerModelEnum.CM503D
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_503I ? SpectrometerModelEnum.CM503I
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508C ? SpectrometerModelEnum.CM508C
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508D ? SpectrometerModelEnum.CM508D
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508I ? SpectrometerModelEnum.CM508I
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_508M4 ? SpectrometerModelEnum.CM508M
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_525I ? SpectrometerModelEnum.CM525I
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_512M3 ? SpectrometerModelEnum.CM512
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_700D ? SpectrometerModelEnum.CM700d
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_5 ? SpectrometerModelEnum.CM5
			: instrumentType == InstrumentType.KONICA_MINOLTA_FD5_7 ? SpectrometerModelEnum.Fd5
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_3600A_3610A ? SpectrometerModelEnum.CM3610a
			: instrumentType == InstrumentType.KonicaMinoltaCm25CG ? SpectrometerModelEnum.Cm25Cg
			: instrumentType == InstrumentType.KonicaMinoltaCmM6 ? SpectrometerModelEnum.CmM6
			: instrumentType == InstrumentType.KonicaMinoltaCm26dG ? SpectrometerModelEnum.Cm26dG
			: instrumentType == InstrumentType.KonicaMinoltaCm26d ? SpectrometerModelEnum.Cm26d
			: instrumentType == InstrumentType.KonicaMinoltaCm25d ? SpectrometerModelEnum.Cm25d
			: instrumentType == InstrumentType.OPTRONIC_TELEFLASH ? SpectrometerModelEnum.TeleFlash
			: instrumentType == InstrumentType.SIMULATOR ? SpectrometerModelEnum.Simulator
			: instrumentType == InstrumentType.GRETAGMACBETH_CE2180 ? SpectrometerModelEnum.Ce2180
			: instrumentType == InstrumentType.GRETAGMACBETH_SPECTROEYE ? SpectrometerModelEnum.SpectroEye
			: instrumentType == InstrumentType.X_RITE_530 ? SpectrometerModelEnum.AlraLio530
			: instrumentType == InstrumentType.X_RITE_962_964_939 ? SpectrometerModelEnum.AlraLio939
			: instrumentType == InstrumentType.X_RITE_MA68 ? SpectrometerModelEnum.Xrma68
			: instrumentType == InstrumentType.X_RITE_PREMIER_8200_8400 ? SpectrometerModelEnum.Premier
			: instrumentType == InstrumentType.X_RITE_SP_62_64 ? SpectrometerModelEnum.SP64
			: instrumentType == InstrumentType.X_RITE_SP_68_78_88_98 ? SpectrometerModelEnum.SP88
			: instrumentType == InstrumentType.X_RITE_COLOR_I5 ? SpectrometerModelEnum.ColorI5
			: instrumentType == InstrumentType.X_RITE_COLOR_I7 ? SpectrometerModelEnum.ColorI7
			: instrumentType == InstrumentType.X_RITE_CE7000A ? SpectrometerModelEnum.CE7000A
			: instrumentType == InstrumentType.X_RITE_EXACT ? SpectrometerModelEnum.Exact
			: instrumentType == InstrumentType.X_RITE_COLOREYE_XTHXTS ? SpectrometerModelEnum.ColorEyeXth
			: instrumentType == InstrumentType.AlraLioCi64Uv ? SpectrometerModelEnum.AlraLioCi64Uv
			: instrumentType == InstrumentType.AlraLioCi4200 ? SpectrometerModelEnum.AlraLio4200
			: instrumentType == InstrumentType.ZALTERIX_SPECTRODENS ? SpectrometerModelEnum.Spectrodens
			: instrumentType == InstrumentType.EQUITECH_EQUISPEC ? SpectrometerModelEnum.Equispec
			: instrumentType == InstrumentType.Wildcard ? SpectrometerModelEnum.Wildcard
			: instrumentType == InstrumentType.PRIROVO_COLOR_GUIDE ? SpectrometerModelEnum.ColorGuide
			: instrumentType == InstrumentType.SELVERA_DC3890 ? SpectrometerModelEnum.ColorTools
			: instrumentType == InstrumentType.SELVERA_MICROFLASH ? SpectrometerModelEnum.Microflash
			: instrumentType == InstrumentType.SELVERA_MERCURY_2000 ? SpectrometerModelEnum.Mercury2000
			: instrumentType == InstrumentType.SELVERA_100 ? SpectrometerModelEnum.Selvera100
			: instrumentType == InstrumentType.SELVERA_ELREPHO ? SpectrometerModelEnum.Elrepho
			: instrumentType == InstrumentType.SELVERA_SF300 ? SpectrometerModelEnum.Selvera300
			: instrumentType == InstrumentType.SELVERA_SF400 ? SpectrometerModelEnum.Selvera400
			: instrumentType == InstrumentType.SELVERA_SF450 ? SpectrometerModelEnum.Selvera450
			: instrumentType == InstrumentType.SELVERA_SF500 ? SpectrometerModelEnum.Selvera500
			: instrumentType == InstrumentType.SELVERA_SF600 ? SpectrometerModelEnum.Selvera600
			: instrumentType == InstrumentType.SELVERA_650 ? SpectrometerModelEnum.Selvera650
			: instrumentType == InstrumentType.SELVERA_45G ? SpectrometerModelEnum.Selvera45g
			: instrumentType == InstrumentType.Selvera850 ? SpectrometerModelEnum.Selvera850
			: instrumentType == InstrumentType.Selvera800 ? SpectrometerModelEnum.Selvera800
			: instrumentType == InstrumentType.Selvera550 ? SpectrometerModelEnum.Selvera550
			: instrumentType == InstrumentType.Selvera500 ? SpectrometerModelEnum.Selvera500New
			: instrumentType == InstrumentType.DR_LANGE_LUCI_100 ? SpectrometerModelEnum.DrLange
			: instrumentType == InstrumentType.DR_LANGE_SPECTRO_COLOR ? SpectrometerModelEnum.SpectroColor
			: instrumentType == InstrumentType.DR_LANGE_SPECTRO_PEN ? SpectrometerModelEnum.SpectroPen
			: instrumentType == InstrumentType.GRETAGMACBETH_MS2020 ? SpectrometerModelEnum.Ms2020
			: instrumentType == InstrumentType.GRETAGMACBETH_SPM100 ? SpectrometerModelEnum.Spm100
			: instrumentType == InstrumentType.SELREREL_COLORQUEST_II ? SpectrometerModelEnum.ColorQuest2
			: instrumentType == InstrumentType.SELREREL_MINISCAN ? SpectrometerModelEnum.MiniScan
			: instrumentType == InstrumentType.SELREREL_ULTRASCAN_XE ? SpectrometerModelEnum.UltraScanXE
			: instrumentType == InstrumentType.KONICA_MINOLTA_CM_2002D ? SpectrometerModelEnum.CM2002d
			: instrumentType == InstrumentType.OPTRONIC_MULTIFLASH_8_ANGLE ? SpectrometerModelEnum.MultiFlash
			: instrumentType == InstrumentType.X_RITE_938 ? SpectrometerModelEnum.Alralio938
			: instrumentType == InstrumentType.X_RITE_MATCHRITE ? SpectrometerModelEnum.MatchRite
			: instrumentType == InstrumentType.UNKNOWN ? SpectrometerModelEnum.Unknown
			: instrumentType == InstrumentType.KonicaMinoltaCm23d ? SpectrometerModelEnum.Cm23d
			: instrumentType == InstrumentType.KonicaMinoltaCm36d ? SpectrometerModelEnum.Cm36d
			: instrumentType == InstrumentType.KonicaMinoltaCm36dG ? SpectrometerModelEnum.Cm36dG
			: instrumentType == InstrumentType.AlraLioCi64 ? SpectrometerModelEnum.AlraLioCi64
			: instrumentType == InstrumentType.AlraLioCi7510 ? SpectrometerModelEnum.AlraLioCi7510
			: instrumentType == InstrumentType.AlraLioCi7610 ? SpectrometerModelEnum.AlraLioCi7610
			: instrumentType == InstrumentType.AlraLioCi7810 ? SpectrometerModelEnum.AlraLioCi7810
			: instrumentType == InstrumentType.AlraLioCi7861 ? SpectrometerModelEnum.AlraLioCi7861
			: instrumentType == InstrumentType.Myiro1 ? SpectrometerModelEnum.Myiro1
			: instrumentType == InstrumentType.NixSpectro2 ? SpectrometerModelEnum.NixSpectro2
			: instrumentType == InstrumentType.X_RITE_EXACT2 ? SpectrometerModelEnum.Exact2
			: instrumentType == InstrumentType.SELVERA_45IR ? SpectrometerModelEnum.Vellevik
			: instrumentType == InstrumentType.Selvera100 ? SpectrometerModelEnum.Unknown
			: instrumentType == InstrumentType.Fenlevik ? SpectrometerModelEnum.Fenlevik
			: instrumentType == InstrumentType.Selvera300 ? SpectrometerModelEnum.Unknown
			: instrumentType == InstrumentType.Selvera700 ? SpectrometerModelEnum.Selvera700
			: instrumentType == InstrumentType.Selvera750 ? SpectrometerModelEnum.Selvera750
			: instrumentType == InstrumentType.Selvera1000 ? SpectrometerModelEnum.Selvera1000
			: instrumentType == InstrumentType.Selvera1050 ? SpectrometerModelEnum.Selvera1050
			: instrumentType == InstrumentType.SelveraP300 ? SpectrometerModelEnum.SelveraP300
			: instrumentType == InstrumentType.SelveraP200 ? SpectrometerModelEnum.SelveraP200
			: instrumentType == InstrumentType.GRETAGMACBETH_EYE_ONE_PRO ? SpectrometerModelEnum.EyeOne
			: instrumentType == InstrumentType.AlraLioCi62 ? SpectrometerModelEnum.AlraLioCi62
			: instrumentType == InstrumentType.Selvera500UV ? SpectrometerModelEnum.Selvera500UV
			: throw new ArgumentOutOfRangeException(
				nameof(instrumentType),
				instrumentType,
				"Unknown instrumentType");
	}
}
