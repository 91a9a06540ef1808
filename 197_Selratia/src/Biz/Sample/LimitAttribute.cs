using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.BusinessObject;
using Selratia.Compute;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Specify.Infrastructure;
using Selratia.Specify.Infrastructure.Persistence.Entities;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using log4net;
using static Selratia.Biz.Datasets.SampleDS;
using Passed_Constants = Selratia.Domain.Constants.Passed;

namespace Selratia.Biz.Sample
{
    /// <summary>
    /// Instances are mutable: Calculate repoints defaultValue and rewrites the cached limit values,
    /// so one instance holds the result of one evaluation at a time and each new Calculate replaces
    /// the previous one.
    /// </summary>
    public class LimitAttribute : ILimitAttribute
    {
        #region Type AttributeIndex

        /// <summary>
        /// Each member's integer value is its position, starting at dL = 0, and LimitName,
        /// AttributeName and IsColorCoordinate use it directly as an index into
        /// LimitAttributeNames. The two lists must therefore keep the same order and length:
        /// inserting a member here without inserting its name there shifts every later name by one.
        /// Example: dotGain is member 31, and LimitAttributeNames[31] is the dotGain column name.
        /// </summary>
        public enum AttributeIndex
        {
            dL = 0,
            da,
            db,
            dC,
            dh,
            dCMC,
            dE00,
            dE94,
            dE,
            dE_Hunter,
            dFMC2,
            dX,
            dY,
            dZ,
            dx,
            dy,
            dab_Hunter,
            dL_Hunter,
            da_Hunter,
            db_Hunter,
            ColorInconstancyIndex,
            ColorStrengthDIN,
            ColorStrengthGall,
            ColorStrengthRALLETEC,
            LAssessment,
            CAssessment,
            hAssessment,
            hAssessmentShort,
            IndexOfMetamerism1,
            IndexOfMetamerism2,
            Assessment,
            dotGain,
            DensityIsoT,
            Density_DIN,
            DIN6175_2,
            DIN6175_2_paintout,
            ColorStrengthLambdaMax,
            WavelengthMaxAbsorptionColumn,
            ColorStrengthLambdaUser,
            ColorStrengthX,
            ColorStrengthY,
            ColorStrengthZ,
            CorrelatedHaze,
            SmartmatchUndertoneLevel,
            SmartmatchUndertoneDelta,
            SmartmatchCorrection,
            SmartmatchDelta,
            DensityLambdaMax,
            DeltaDensityIsoT,
            DeltaDensityDIN,
            DeltaDensityLambdaMax,
            GreyScaleISO,
            ColorStrengthSUM,
            ColorStrengthWSUM,
            DeltaLprimeE00,
            DeltaCprimeE00,
            DeltaHprimeE00,
            DeltaLCmc,
            DeltaCCmc,
            DeltaHCmc,
            DeltaColorStrengthDIN,
            DeltaColorStrengthGall,
            DeltaColorStrengthRALLETEC,
            DeltaColorStrengthLambdaMax,
            DeltaColorStrengthLambdaUser,
            DeltaColorStrengthX,
            DeltaColorStrengthY,
            DeltaColorStrengthZ,
            DeltaColorStrengthSUM,
            DeltaColorStrengthWSUM,
            CorrectionFactorColorStrengthDIN,
            CorrectionFactorColorStrengthGall,
            CorrectionFactorColorStrengthRALLETEC,
            CorrectionFactorColorStrengthLambdaMax,
            CorrectionFactorColorStrengthLambdaUser,
            CorrectionFactorColorStrengthX,
            CorrectionFactorColorStrengthY,
            CorrectionFactorColorStrengthZ,
            CorrectionFactorColorStrengthSUM,
            CorrectionFactorColorStrengthWSUM,
            StrengthBaseDIN,
            StrengthBaseGall,
            StrengthBaseRALLETEC,
            StrengthBaseLambdaMax,
            StrengthBaseLambdaUser,
            StrengthBaseX,
            StrengthBaseY,
            StrengthBaseZ,
            StrengthBaseSUM,
            StrengthBaseWSUM,
            DeltaStrengthBaseDIN,
            DeltaStrengthBaseGall,
            DeltaStrengthBaseRALLETEC,
            DeltaStrengthBaseLambdaMax,
            DeltaStrengthBaseLambdaUser,
            DeltaStrengthBaseX,
            DeltaStrengthBaseY,
            DeltaStrengthBaseZ,
            DeltaStrengthBaseSUM,
            DeltaStrengthBaseWSUM,
            CorrectionFactorStrengthBaseDIN,
            CorrectionFactorStrengthBaseGall,
            CorrectionFactorStrengthBaseRALLETEC,
            CorrectionFactorStrengthBaseLambdaMax,
            CorrectionFactorStrengthBaseLambdaUser,
            CorrectionFactorStrengthBaseX,
            CorrectionFactorStrengthBaseY,
            CorrectionFactorStrengthBaseZ,
            CorrectionFactorStrengthBaseSUM,
            CorrectionFactorStrengthBaseWSUM,
            GreyScaleDifferenceIso105A04,
            StainingScaleRatingIso105A04,
            SValue,
            DeltaGloss,
            DeltaCGe,
            DeltaYyGe,
            DeltaxGe,
            DeltayGe,
            DeltaAudi2000MeanPaintBatches,
            DeltaAudi2000MaxPaintBatches,
            DeltaAudi2000PaintBatches,
            DeltaAudi2000MeanCarParts,
            DeltaAudi2000MaxCarParts,
            DeltaAudi2000CarParts,
            DensityIsoE,
            DeltaDensityIsoE,
            SpotColorToneValueIncrease,
            MidToneSpread,
            DeltaSpotColorToneValue,
            SpotColorToneValue,
            ToneSpread,
            DeltaDotGain,
            BrillianceIndex,
            DeltaBrillianceIndex,
            SurfaceTemperature,
            Strength_ISO_787_26,
            L,
            A,
            B,
            C,
            H,
            DE,
            DE_DIN99,
            CMC_L,
            CMC_C,
            SHADE_CMC,
            KL_2000,
            KC_2000,
            KH_2000,
            KL_94,
            KC_94,
            DL_94,
            DC_94,
            DH_94,
            KH_94,
            GLOSS,
            GRAININESS_DIFF,
            GRAININESS,
            SPARKLE_GRADE,
            SPARKLE_AREA,
            SPARKLE_INTENSITY,
            SPARKLE_DIFF,
            TRANSPARENCY,
            CONTRAST_RATIO,
            COLOR_STRENGTH,
            METAMERISM,
            WHITENESS,
            TINT,
            YELLOWNESS,
            DE_DIN99_O,
            DH_DIN99,
            DL_DIN99,
            DC_DIN99,
            DE_CAM02,
            DL_CAM02,
            DC_CAM02,
            DH_CAM02,
            DE_CAM16,
            X,
            Y,
            Z,
            XB,
            YB,
            RB,
            GB,
            BB,
            OPACITY,
            DC_MIN,
            DC_MAX,
            DH_MIN,
            DH_MAX,
            DE_HUNTER_MIN,
            DE_HUNTER_MAX,
            DL_HUNTER_MIN,
            DL_HUNTER_MAX,
            DA_HUNTER_MIN,
            DA_HUNTER_MAX,
            DB_HUNTER_MIN,
            DB_HUNTER_MAX,
            DC_HUNTER,
            DC_HUNTER_MIN,
            DC_HUNTER_MAX,
            DH_HUNTER,
            DH_HUNTER_MIN,
            DH_HUNTER_MAX,
            DS,
            DS_MIN,
            DS_MAX,
            DT,
            DT_MIN,
            DT_MAX,
            DE_ANGLE1,
            DE_ANGLE1_MIN,
            DE_ANGLE1_MAX,
            DE_ANGLE2,
            DE_ANGLE2_MIN,
            DE_ANGLE2_MAX,
            DE_ANGLE3,
            DE_ANGLE3_MIN,
            DE_ANGLE3_MAX,
            DE_ANGLE4,
            DE_ANGLE4_MIN,
            DE_ANGLE4_MAX,
            DE_ANGLE5,
            DE_ANGLE5_MIN,
            DE_ANGLE5_MAX,
            DE_ANGLE6,
            DE_ANGLE6_MIN,
            DE_ANGLE6_MAX,
            DE_ANGLE7,
            DE_ANGLE7_MIN,
            DE_ANGLE7_MAX,
            DE_ANGLE8,
            DE_ANGLE8_MIN,
            DE_ANGLE8_MAX,
            DE_ANGLE9,
            DE_ANGLE9_MIN,
            DE_ANGLE9_MAX,
            DE_ANGLE10,
            DE_ANGLE10_MIN,
            DE_ANGLE10_MAX,
            SHADE_SORT,
            DELTA_COLOR_STRENGTH,
            DEFINED_WAVELENGTH,
            DELTA_E_SMARTMATCH_TIP,
            DELTA_E_SMARTMATCH_COLOR,
            DELTA_E_SMARTMATCH_TIP_COLOR,
            STATUS,
            WI,
            DHTP,
            DET,
            DLu,
            DUu,
            DVu,
            DCu,
            DHu,
            DEab,
            DECMC_l2_1_c1,
            DECMC_l1_c2,
            DEep,
            DW,
            DAB,
            DW10,
            DT10,
            DAB10,
            DHTP10,
            D941,
            D942,
            DIN99,
            DECMC11,
            DECMC21,
            DEab5,
            DEuv,
            DEab45DIN6174,
            DE1,
            DE2,
            DE3,
            DELTA_VISUAL_TRAPPING_0_1,
            DELTA_COLOR_YELLOWNESS_GALL,
            DTOTAL,
            DTOTAL300,
            DTOTAL30,
            DRDTOT,
            DRDTOT300,
            DRDTOT30,
            DKSTOT,
            DKSTOT300,
            DKSTOT30,
            DTOTAL10,
            DTOTAL30010,
            DTOTAL3010,
            DRDTOT10,
            DRDTOT30010,
            DRDTOT3010,
            DKSTOT10,
            DKSTOT30010,
            DKSTOT3010,
            DTOTAL45,
            DTOTAL40045,
            DTOTAL3045,
            DRDTOT45,
            DRDTOT40045,
            DRDTOT3045,
            HIDING_POWER,
            HIDING_POWER_DRY,
            HIDING_POWER_WET,
            HIDING_POWER_10,
            HIDING_POWER_DRY_10,
            HIDING_POWER_WET_10,
            DTOTAL_L,
            DTOTAL_A,
            DTOTAL_B,
            DrdLOT,
            DrdAOT,
            DrdBOT,
            DKSLOT,
            DKSAOT,
            DKSBOT,
            DTOTAL10_L,
            DTOTAL10_A,
            DTOTAL10_B,
            DrdLOT10,
            DrdAOT10,
            DrdBOT10,
            DKSLOT10,
            DKSAOT10,
            DKSBOT10,
            DTOTAL45_L,
            DTOTAL45_A,
            DTOTAL45_B,
            DrdLOT45,
            DrdAOT45,
            DrdBOT45,
            HIDING_POWER_L,
            HIDING_POWER_A,
            HIDING_POWER_B,
            HIDING_POWER_L_10,
            HIDING_POWER_A_10,
            HIDING_POWER_B_10,
            gJunger,
            TrprozentH,
            ApparentDotSizeJ,
            gJungerHJ,
            DELTA_RICHTUNGSFREI,
            DELTA_HV_RICHTUNGSFREI_JUNGER,
            DELTA_V_RICHTUNGSFREI,
            DELTA_H_RICHTUNGSFREI,
            DELTA_DOT_SCATTERING_COEFFICIENT,
            DELTA_DOT_ABSORPTION_COEFFICIENT,
            TRC,
            DβTP,
            DαTP,
            DβTP10,
            DαTP10,
            ΔTv,
            CIE_S_SAT_UL,
            CIE_XYZ_LUL,
            CIE_XYZ_LLL,
            CIE_XYZ_LUC,
            CIE_XYZ_LLC,
            CIE_XYZ_LUH,
            CIE_XYZ_LLH,
            CIE_S_OBL_UL,
            CIE_S_OBL_LL,
            CIE_S_DME_UL,
            CIE_S_DME_LL,
            CIE_S_DWL_UL,
            AeD,
            PassingZeroCrossings,
            Peaks,
            PowerWatt,
            RpmMax,
            RpmMean,
            RpmMin,
            Torque,
            VminRms,
            VmaxPeak,
            Crest,
            Rin,
            Rpolar,
            RmsMax,
            deltaLL4s,
            deltaL1s,
            deltaL2s,
            deltaL3s,
            deltaU1s,
            deltaU2s,
            deltaU3s,
            deltaU4s,
            deltaU5s,
            deltaTBs,
            deltaTBr,
            modelResidual,
            standardErrorOfTheModel,
            ON1,
            ON2,
            ON3,
            FilterStatus,
            DensityLambdaMaxRelativeMode,
            DensityDinRelativeMode,
            DensityIsoERelativeMode,
            DensityIsoTRelativeMode
        }

        #endregion

        #region Fields

        /// <summary>
        /// Used for a warning when an expected explicit inner limit cell is empty and for a debug
        /// message when an attribute without breakdown handling reaches the breakdown evaluation.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(LimitAttribute));

        /// <summary>
        /// A ColorDifference table created once only so that LimitAttributeNames can take its
        /// entries from the typed schema's column names; nothing adds rows to it here.
        /// </summary>
        private static readonly ColorDifferenceDS.ColorDifferenceDataTable CdTable =
            new ColorDifferenceDS().ColorDifference;

        /// <summary>
        /// Indexed by AttributeIndex. Entries taken from CdTable are the keys CalculateValue uses
        /// to read a ColorDifferenceRow. Literal entries name values that are not read from that
        /// schema's typed columns, and IndexOfMetamerism1, IndexOfMetamerism2 and Assessment among
        /// them are produced by their own branches in CalculateValue instead of a row lookup.
        /// </summary>
        public static readonly string[] LimitAttributeNames =
        {
            // AttributeIndex = 0
            CdTable.dLColumn.ColumnName,
            CdTable.daColumn.ColumnName,
            CdTable.dbColumn.ColumnName,
            CdTable.dCColumn.ColumnName,
            CdTable.dHColumn.ColumnName,

            // AttributeIndex = 5 
            CdTable.CMCColumn.ColumnName,
            CdTable.E00Column.ColumnName,
            CdTable.E94Column.ColumnName,
            CdTable.dEColumn.ColumnName,
            CdTable.dE_HunterColumn.ColumnName,

            // AttributeIndex = 10
            CdTable.FMC2Column.ColumnName,
            CdTable.dXColumn.ColumnName,
            CdTable.dYColumn.ColumnName,
            CdTable.dZColumn.ColumnName,
            CdTable.DeltaxColumn.ColumnName,

            // AttributeIndex = 15
            CdTable.DeltayColumn.ColumnName,
            CdTable.dab_HunterColumn.ColumnName,
            CdTable.dL_HunterColumn.ColumnName,
            CdTable.da_HunterColumn.ColumnName,
            CdTable.db_HunterColumn.ColumnName,

            // AttributeIndex = 20
            CdTable.ColorInconstancyIndexColumn.ColumnName,
            CdTable.ColorStrengthDINColumn.ColumnName,
            CdTable.ColorStrengthGallColumn.ColumnName,
            CdTable.ColorStrengthRALLETECColumn.ColumnName,
            CdTable.LAssessmentColumn.ColumnName,

            // AttributeIndex = 25
            CdTable.CAssessmentColumn.ColumnName,
            CdTable.hAssessmentColumn.ColumnName,
            CdTable.hAssessmentShortColumn.ColumnName,
            "IndexOfMetamerism1",
            "IndexOfMetamerism2",

            // AttributeIndex = 30
            "Assessment",
            CdTable.dotGainColumn.ColumnName,
            CdTable.DensityIsoTColumn.ColumnName,
            CdTable.Density_DINColumn.ColumnName,
            CdTable.DIN6175_2Column.ColumnName,

            // AttributeIndex = 35
            CdTable.DIN6175_2_paintoutColumn.ColumnName,
            CdTable.ColorStrengthLambdaMaxColumn.ColumnName,
            CdTable.WavelengthMaxAbsorptionColumn.ColumnName,
            CdTable.ColorStrengthLambdaUserColumn.ColumnName,
            CdTable.ColorStrengthXColumn.ColumnName,

            // AttributeIndex = 40
            CdTable.ColorStrengthYColumn.ColumnName,
            CdTable.ColorStrengthZColumn.ColumnName,
            CdTable.CorrelatedHazeColumn.ColumnName,
            CdTable.SmartmatchUndertoneLevelColumn.ColumnName,
            CdTable.SmartmatchUndertoneDeltaColumn.ColumnName,

            // AttributeIndex = 45
            CdTable.SmartmatchCorrectionColumn.ColumnName,
            CdTable.SmartmatchDeltaColumn.ColumnName,
            CdTable.DensityLambdaMaxColumn.ColumnName,
            CdTable.DeltaDensityIsoTColumn.ColumnName,
            CdTable.DeltaDensityDINColumn.ColumnName,

            // AttributeIndex = 50
            CdTable.DeltaDensityLambdaMaxColumn.ColumnName,
            CdTable.GreyScaleISOColumn.ColumnName,
            CdTable.ColorStrengthSUMColumn.ColumnName,
            CdTable.ColorStrengthWSUMColumn.ColumnName,
            CdTable.DeltaLprimeE00Column.ColumnName,

            // AttributeIndex = 55
            CdTable.DeltaCprimeE00Column.ColumnName,
            CdTable.DeltaHprimeE00Column.ColumnName,
            CdTable.DeltaLCmcColumn.ColumnName,
            CdTable.DeltaCCmcColumn.ColumnName,
            CdTable.DeltaHCmcColumn.ColumnName,

            // AttributeIndex = 60
            CdTable.DeltaColorStrengthDINColumn.ColumnName,
            CdTable.DeltaColorStrengthGallColumn.ColumnName,
            CdTable.DeltaColorStrengthRALLETECColumn.ColumnName,
            CdTable.DeltaColorStrengthLambdaMaxColumn.ColumnName,
            CdTable.DeltaColorStrengthLambdaUserColumn.ColumnName,

            // AttributeIndex = 65
            CdTable.DeltaColorStrengthXColumn.ColumnName,
            CdTable.DeltaColorStrengthYColumn.ColumnName,
            CdTable.DeltaColorStrengthZColumn.ColumnName,
            CdTable.DeltaColorStrengthSUMColumn.ColumnName,
            CdTable.DeltaColorStrengthWSUMColumn.ColumnName,

            // AttributeIndex = 70
            CdTable.CorrectionFactorColorStrengthDINColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthGallColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthRALLETECColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthLambdaMaxColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthLambdaUserColumn.ColumnName,

            // AttributeIndex = 75
            CdTable.CorrectionFactorColorStrengthXColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthYColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthZColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthSUMColumn.ColumnName,
            CdTable.CorrectionFactorColorStrengthWSUMColumn.ColumnName,

            // AttributeIndex = 80
            CdTable.StrengthBaseDINColumn.ColumnName,
            CdTable.StrengthBaseGallColumn.ColumnName,
            CdTable.StrengthBaseRALLETECColumn.ColumnName,
            CdTable.StrengthBaseLambdaMaxColumn.ColumnName,
            CdTable.StrengthBaseLambdaUserColumn.ColumnName,

            // AttributeIndex = 85
            CdTable.StrengthBaseXColumn.ColumnName,
            CdTable.StrengthBaseYColumn.ColumnName,
            CdTable.StrengthBaseZColumn.ColumnName,
            CdTable.StrengthBaseSUMColumn.ColumnName,
            CdTable.StrengthBaseWSUMColumn.ColumnName,

            // AttributeIndex = 90
            CdTable.DeltaStrengthBaseDINColumn.ColumnName,
            CdTable.DeltaStrengthBaseGallColumn.ColumnName,
            CdTable.DeltaStrengthBaseRALLETECColumn.ColumnName,
            CdTable.DeltaStrengthBaseLambdaMaxColumn.ColumnName,
            CdTable.DeltaStrengthBaseLambdaUserColumn.ColumnName,

            // AttributeIndex = 95
            CdTable.DeltaStrengthBaseXColumn.ColumnName,
            CdTable.DeltaStrengthBaseYColumn.ColumnName,
            CdTable.DeltaStrengthBaseZColumn.ColumnName,
            CdTable.DeltaStrengthBaseSUMColumn.ColumnName,
            CdTable.DeltaStrengthBaseWSUMColumn.ColumnName,

            // AttributeIndex = 100
            CdTable.CorrectionFactorStrengthBaseDINColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseGallColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseRALLETECColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseLambdaMaxColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseLambdaUserColumn.ColumnName,

            // AttributeIndex = 105
            CdTable.CorrectionFactorStrengthBaseXColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseYColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseZColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseSUMColumn.ColumnName,
            CdTable.CorrectionFactorStrengthBaseWSUMColumn.ColumnName,

            // AttributeIndex = 110
            CdTable.GreyScaleDifferenceIso105A04Column.ColumnName,
            CdTable.StainingScaleRatingIso105A04Column.ColumnName,
            CdTable.SValueColumn.ColumnName,
            CdTable.DeltaGlossColumn.ColumnName,
            CdTable.DeltaCGeColumn.ColumnName,

            // AttributeIndex = 115
            CdTable.DeltaYyGeColumn.ColumnName,
            CdTable.DeltaxGeColumn.ColumnName,
            CdTable.DeltayGeColumn.ColumnName,
            CdTable.DeltaAudi2000MeanPaintBatchesColumn.ColumnName,
            CdTable.DeltaAudi2000MaxPaintBatchesColumn.ColumnName,

            // AttributeIndex = 120
            CdTable.DeltaAudi2000PaintBatchesColumn.ColumnName,
            CdTable.DeltaAudi2000MeanCarPartsColumn.ColumnName,
            CdTable.DeltaAudi2000MaxCarPartsColumn.ColumnName,
            CdTable.DeltaAudi2000CarPartsColumn.ColumnName,
            CdTable.DensityIsoEColumn.ColumnName,

            // AttributeIndex = 125
            CdTable.DeltaDensityIsoEColumn.ColumnName,
            CdTable.SpotColorToneValueIncreaseColumn.ColumnName,
            CdTable.MidToneSpreadColumn.ColumnName,
            CdTable.DeltaSpotColorToneValueColumn.ColumnName,
            CdTable.SpotColorToneValueColumn.ColumnName,

            // AttributeIndex = 130
            CdTable.ToneSpreadColumn.ColumnName,
            CdTable.DeltaDotGainColumn.ColumnName,
            CdTable.BrillianceIndexColumn.ColumnName,
            CdTable.DeltaBrillianceIndexColumn.ColumnName,
            CdTable.SurfaceTemperatureColumn.ColumnName,

            // AttributeIndex = 135
            "Strength_ISO_787_26",
            "L",
            "A",
            "B",
            "C",

            // AttributeIndex = 140
            "H",
            "DE",
            "DE_DIN99",
            "CMC_L",
            "CMC_C",

            // AttributeIndex = 145
            "SHADE_CMC",
            "KL_2000",
            "KC_2000",
            "KH_2000",
            "KL_94",

            // AttributeIndex = 150
            "KC_94",
            "DL_94",
            "DC_94",
            "DH_94",
            "KH_94",

            // AttributeIndex = 155
            "GLOSS",
            "GRAININESS_DIFF",
            "GRAININESS",
            "SPARKLE_GRADE",
            "SPARKLE_AREA",

            // AttributeIndex = 160
            "SPARKLE_INTENSITY",
            "SPARKLE_DIFF",
            "TRANSPARENCY",
            "CONTRAST_RATIO",
            "COLOR_STRENGTH",

            // AttributeIndex = 165
            "METAMERISM",
            "WHITENESS",
            "TINT",
            "YELLOWNESS",
            "DE_DIN99_O",

            // AttributeIndex = 170
            "DH_DIN99",
            "DL_DIN99",
            "DC_DIN99",
            "DE_CAM02",
            "DL_CAM02",

            // AttributeIndex = 175
            "DC_CAM02",
            "DH_CAM02",
            "DE_CAM16",
            "X",
            "Y",

            // AttributeIndex = 180
            "Z",
            "XB",
            "YB",
            "RB",
            "GB",

            // AttributeIndex = 185
            "BB",
            "OPACITY",
            "DC_MIN",
            "DC_MAX",
            "DH_MIN",

            // AttributeIndex = 190
            "DH_MAX",
            "DE_HUNTER_MIN",
            "DE_HUNTER_MAX",
            "DL_HUNTER_MIN",
            "DL_HUNTER_MAX",

            // AttributeIndex = 195
            "DA_HUNTER_MIN",
            "DA_HUNTER_MAX",
            "DB_HUNTER_MIN",
            "DB_HUNTER_MAX",
            "DC_HUNTER",

            // AttributeIndex = 200
            "DC_HUNTER_MIN",
            "DC_HUNTER_MAX",
            "DH_HUNTER",
            "DH_HUNTER_MIN",
            "DH_HUNTER_MAX",

            // AttributeIndex = 205
            "DS",
            "DS_MIN",
            "DS_MAX",
            "DT",
            "DT_MIN",

            // AttributeIndex = 210
            "DT_MAX",
            "DE_ANGLE1",
            "DE_ANGLE1_MIN",
            "DE_ANGLE1_MAX",
            "DE_ANGLE2",

            // AttributeIndex = 215
            "DE_ANGLE2_MIN",
            "DE_ANGLE2_MAX",
            "DE_ANGLE3",
            "DE_ANGLE3_MIN",
            "DE_ANGLE3_MAX",

            // AttributeIndex = 220
            "DE_ANGLE4",
            "DE_ANGLE4_MIN",
            "DE_ANGLE4_MAX",
            "DE_ANGLE5",
            "DE_ANGLE5_MIN",

            // AttributeIndex = 225
            "DE_ANGLE5_MAX",
            "DE_ANGLE6",
            "DE_ANGLE6_MIN",
            "DE_ANGLE6_MAX",
            "DE_ANGLE7",

            // AttributeIndex = 230
            "DE_ANGLE7_MIN",
            "DE_ANGLE7_MAX",
            "DE_ANGLE8",
            "DE_ANGLE8_MIN",
            "DE_ANGLE8_MAX",

            // AttributeIndex = 235
            "DE_ANGLE9",
            "DE_ANGLE9_MIN",
            "DE_ANGLE9_MAX",
            "DE_ANGLE10",
            "DE_ANGLE10_MIN",

            // AttributeIndex = 240
            "DE_ANGLE10_MAX",
            "SHADE_SORT",
            "DELTA_COLOR_STRENGTH",
            "DEFINED_WAVELENGTH",
            "DELTA_E_SMARTMATCH_TIP",

            // AttributeIndex = 245
            "DELTA_E_SMARTMATCH_COLOR",
            "DELTA_E_SMARTMATCH_TIP_COLOR",
            "STATUS",
            "WI",
            "DHTP",

            // AttributeIndex = 250
            "DET",
            "DLu",
            "DUu",
            "DVu",
            "DCu",

            // AttributeIndex = 255
            "DHu",
            "DEab",
            "DECMC_l2_1_c1",
            "DECMC_l1_c2",
            "DEep",

            // AttributeIndex = 260
            "DW",
            "DAB",
            "DW10",
            "DT10",
            "DAB10",

            // AttributeIndex = 265
            "DHTP10",
            "D941",
            "D942",
            "DIN99",
            "DECMC11",

            // AttributeIndex = 270
            "DECMC21",
            "DEab5",
            "DEuv",
            "DEab45DIN6174",
            "DE1",

            // AttributeIndex = 275
            "DE2",
            "DE3",
            "DELTA_VISUAL_TRAPPING_0_1",
            "DELTA_COLOR_YELLOWNESS_GALL",
            "DTOTAL",

            // AttributeIndex = 280
            "DTOTAL300",
            "DTOTAL30",
            "DRDTOT",
            "DRDTOT300",
            "DRDTOT30",

            // AttributeIndex = 285
            "DKSTOT",
            "DKSTOT300",
            "DKSTOT30",
            "DTOTAL10",
            "DTOTAL30010",

            // AttributeIndex = 290
            "DTOTAL3010",
            "DRDTOT10",
            "DRDTOT30010",
            "DRDTOT3010",
            "DKSTOT10",

            // AttributeIndex = 295
            "DKSTOT30010",
            "DKSTOT3010",
            "DTOTAL45",
            "DTOTAL40045",
            "DTOTAL3045",

            // AttributeIndex = 300
            "DRDTOT45",
            "DRDTOT40045",
            "DRDTOT3045",
            "HIDING_POWER",
            "HIDING_POWER_DRY",

            // AttributeIndex = 305
            "HIDING_POWER_WET",
            "HIDING_POWER_10",
            "HIDING_POWER_DRY_10",
            "HIDING_POWER_WET_10",
            "DTOTAL_L",

            // AttributeIndex = 310
            "DTOTAL_A",
            "DTOTAL_B",
            "DrdLOT",
            "DrdAOT",
            "DrdBOT",

            // AttributeIndex = 315
            "DKSLOT",
            "DKSAOT",
            "DKSBOT",
            "DTOTAL10_L",
            "DTOTAL10_A",

            // AttributeIndex = 320
            "DTOTAL10_B",
            "DrdLOT10",
            "DrdAOT10",
            "DrdBOT10",
            "DKSLOT10",

            // AttributeIndex = 325
            "DKSAOT10",
            "DKSBOT10",
            "DTOTAL45_L",
            "DTOTAL45_A",
            "DTOTAL45_B",

            // AttributeIndex = 330
            "DrdLOT45",
            "DrdAOT45",
            "DrdBOT45",
            "HIDING_POWER_L",
            "HIDING_POWER_A",

            // AttributeIndex = 335
            "HIDING_POWER_B",
            "HIDING_POWER_L_10",
            "HIDING_POWER_A_10",
            "HIDING_POWER_B_10",
            "gJunger",

            // AttributeIndex = 340
            "TrprozentH",
            "ApparentDotSizeJ",
            "gJungerHJ",
            "DELTA_RICHTUNGSFREI",
            "DELTA_HV_RICHTUNGSFREI_JUNGER",

            // AttributeIndex = 345
            "DELTA_V_RICHTUNGSFREI",
            "DELTA_H_RICHTUNGSFREI",
            "DELTA_DOT_SCATTERING_COEFFICIENT",
            "DELTA_DOT_ABSORPTION_COEFFICIENT",
            "TRC",

            // AttributeIndex = 350
            "DβTP",
            "DαTP",
            "DβTP10",
            "DαTP10",
            "ΔTv",

            // AttributeIndex = 355
            "CIE_S_SAT_UL",
            "CIE_XYZ_LUL",
            "CIE_XYZ_LLL",
            "CIE_XYZ_LUC",
            "CIE_XYZ_LLC",
            "CIE_XYZ_LUH",
            "CIE_XYZ_LLH",
            "CIE_S_OBL_UL",
            "CIE_S_OBL_LL",
            "CIE_S_DME_UL",
            "CIE_S_DME_LL",
            "CIE_S_DWL_UL",

            // AttributeIndex = 367
            "AeD",
            "PassingZeroCrossings",
            "Peaks",
            "PowerWatt",
            "RpmMax",
            "RpmMean",
            "RpmMin",
            "Torque",
            "VminRms",
            "VmaxPeak",
            "Crest",
            "Rin",
            "Rpolar",
            "RmsMax",
            "deltaLL4s",
            "deltaL1s",
            "deltaL2s",
            "deltaL3s",
            "deltaU1s",
            "deltaU2s",
            "deltaU3s",
            "deltaU4s",
            "deltaU5s",
            "deltaTBs",
            "deltaTBr",
            "modelResidual",
            "standardErrorOfTheModel",
            "ON1",
            "ON2",
            "ON3",

            // AttributeIndex = 397
            "FilterStatus",
            "DensityLambdaMaxRelativeMode",
            "DensityDinRelativeMode",
            "DensityIsoERelativeMode",
            "DensityIsoTRelativeMode"
        };

        /// <summary>
        /// Permitted input ranges for Sample_Limits columns, returned by GetRange. Keys follow the
        /// column names passed to the constructors in GetAllLimitAttributes: an l or u prefix for
        /// the lower or upper column and an _i suffix for the inner one, so lL, lL_i, uL_i and uL
        /// are the four columns of dL. A name missing from this table gets null from GetRange, not
        /// an empty range.
        /// </summary>
        private static readonly Dictionary<string, ClassicRange> AttributeRanges =
            new Dictionary<string, ClassicRange>
            {
                { "lL", new ClassicRange(-20, 100) },
                { "uL", new ClassicRange(-20, 100) },
                { "la", new ClassicRange(-20, 100) },
                { "ua", new ClassicRange(-20, 100) },
                { "lb", new ClassicRange(-20, 100) },
                { "ub", new ClassicRange(-20, 100) },
                { "lC", new ClassicRange(0, 100) },
                { "uC", new ClassicRange(0, 100) },
                { "lh", new ClassicRange(0, 30) },
                { "uh", new ClassicRange(0, 30) },
                { "dE_CIELab", new ClassicRange(0, 100) },
                { "dCMC", new ClassicRange(0, 100) },
                { "dFMC2", new ClassicRange(0, 100) },
                { "dE_Hunter", new ClassicRange(0, 100) },
                { "dE_94", new ClassicRange(0, 100) },
                { "dE_2000", new ClassicRange(0, 100) },
                { "lX", new ClassicRange(-20, 100) },
                { "uX", new ClassicRange(-20, 100) },
                { "lY", new ClassicRange(-20, 100) },
                { "uY", new ClassicRange(-20, 100) },
                { "lZ", new ClassicRange(-20, 100) },
                { "uZ", new ClassicRange(-20, 100) },
                { "dCMC_l", new ClassicRange(0, 5, 1) },
                { "dCMC_c", new ClassicRange(0, 5, 1) },
                { "dE_94_kl", new ClassicRange(0, 5, 1) },
                { "dE_94_kc", new ClassicRange(0, 5, 1) },
                { "dE_94_kh", new ClassicRange(0, 5, 1) },
                { "dE_2000_kl", new ClassicRange(0, 5, 1) },
                { "dE_2000_kc", new ClassicRange(0, 5, 1) },
                { "dE_2000_kh", new ClassicRange(0, 5, 1) },
                { "lL_i", new ClassicRange(-20, 100) },
                { "uL_i", new ClassicRange(-20, 100) },
                { "la_i", new ClassicRange(-20, 100) },
                { "ua_i", new ClassicRange(-20, 100) },
                { "lb_i", new ClassicRange(-20, 100) },
                { "ub_i", new ClassicRange(-20, 100) },
                { "lC_i", new ClassicRange(0, 100) },
                { "uC_i", new ClassicRange(0, 100) },
                { "lh_i", new ClassicRange(0, 30) },
                { "uh_i", new ClassicRange(0, 30) },
                { "dE_CIELab_i", new ClassicRange(0, 100) },
                { "dCMC_i", new ClassicRange(0, 100) },
                { "dFMC2_i", new ClassicRange(0, 100) },
                { "dE_Hunter_i", new ClassicRange(0, 100) },
                { "dE_94_i", new ClassicRange(0, 100) },
                { "dE_2000_i", new ClassicRange(0, 100) },
                { "lX_i", new ClassicRange(-20, 100) },
                { "uX_i", new ClassicRange(-20, 100) },
                { "lY_i", new ClassicRange(-20, 100) },
                { "uY_i", new ClassicRange(-20, 100) },
                { "lZ_i", new ClassicRange(-20, 100) },
                { "uZ_i", new ClassicRange(-20, 100) },
                { "dCMC_l_i", new ClassicRange(0, 5, 1) },
                { "dCMC_c_i", new ClassicRange(0, 5, 1) },
                { "dE_94_kl_i", new ClassicRange(0, 5, 1) },
                { "dE_94_kc_i", new ClassicRange(0, 5, 1) },
                { "dE_94_kh_i", new ClassicRange(0, 5, 1) },
                { "dE_2000_kl_i", new ClassicRange(0, 5, 1) },
                { "dE_2000_kc_i", new ClassicRange(0, 5, 1) },
                { "dE_2000_kh_i", new ClassicRange(0, 5, 1) },
                { "lGloss", new ClassicRange(0, 100) },
                { "uGloss", new ClassicRange(0, 100) },
                { "lGloss_i", new ClassicRange(0, 100) },
                { "uGloss_i", new ClassicRange(0, 100) },
                { "lDeltaDensityIsoE", new ClassicRange(-100, 100) },
                { "uDeltaDensityIsoE", new ClassicRange(-100, 100) },
                { "lDeltaDensityIsoE_i", new ClassicRange(-100, 100) },
                { "uDeltaDensityIsoE_i", new ClassicRange(-100, 100) },
                { "MidToneSpread", new ClassicRange(0, 10) },
                { "MidToneSpread_i", new ClassicRange(0, 10) },
                { "DeltaSpotColorToneValue", new ClassicRange(0, 10) },
                { "DeltaSpotColorToneValue_i", new ClassicRange(0, 10) },
                { "lDensityIsoE", new ClassicRange(-100, 100) },
                { "uDensityIsoE", new ClassicRange(-100, 100) },
                { "lDensityIsoE_i", new ClassicRange(-100, 100) },
                { "uDensityIsoE_i", new ClassicRange(-100, 100) },

                { "lBrillianceIndex", new ClassicRange() },         // Not bounded
                { "uBrillianceIndex", new ClassicRange() },         // Not bounded
                { "lBrillianceIndex_i", new ClassicRange() },       // Not bounded
                { "uBrillianceIndex_i", new ClassicRange() },       // Not bounded

                { "lDeltaBrillianceIndex", new ClassicRange() },    // Not bounded
                { "uDeltaBrillianceIndex", new ClassicRange() },    // Not bounded
                { "lDeltaBrillianceIndex_i", new ClassicRange() },  // Not bounded
                { "uDeltaBrillianceIndex_i", new ClassicRange() },  // Not bounded

                { "lSurfaceTemperature", new ClassicRange(0, 100) },
                { "uSurfaceTemperature", new ClassicRange(0, 100) },
                { "lSurfaceTemperature_i", new ClassicRange(0, 100) },
                { "uSurfaceTemperature_i", new ClassicRange(0, 100) }
            };

        /// <summary>
        /// The owning limit; read for Angle in Calculate, for LimitBlob in the breakdown evaluation
        /// and for DefinedWavelength in ToString.
        /// </summary>
        private readonly ILimit limit;

        /// <summary>
        /// Exposed through AttributeNames: lower, lower inner, upper inner and upper for the
        /// two-sided constructor; inner then outer for the absolute constructors; empty for the
        /// unlimited one.
        /// </summary>
        private readonly string[] attributeNames;

        /// <summary>
        /// Column names in the Sample_LimitsRow. A null lowerLimitAttr alone makes the instance
        /// absolute, and null names on both outer sides make it unlimited. Breakdown attributes
        /// carry the placeholder LimitBlob instead of real column names.
        /// </summary>
        private readonly string upperLimitAttr;
        private readonly string lowerLimitAttr;
        private readonly string upperInnerLimitAttr;
        private readonly string lowerInnerLimitAttr;
        /// <summary>
        /// Chooses the measured column through LimitAttributeNames and switches the special cases
        /// in CalculateValue, GetPassed, GetPassedForBreakdownLevelLimit and ToString.
        /// </summary>
        private readonly AttributeIndex valueAttr;

        /// <summary>
        /// Written only by GetPassed and rounded by GetDeltaGlossValues, so they hold 0 until a
        /// grading run reads limits and afterwards keep the values from the latest one. The lower
        /// pair holds the stored lower cells with their sign flipped: a stored 1.5 becomes -1.5
        /// here.
        /// </summary>
        private double upperLimitValue;
        private double lowerLimitValue;
        private double upperInnerLimitValue;
        private double lowerInnerLimitValue;

        /// <summary>
        /// Set only through the five-argument constructor. When true, Calculate gives the default
        /// container the verdict combined over every graded angle instead of the default angle's
        /// own verdict.
        /// </summary>
        private readonly bool multiAngleLimit;

        /// <summary>
        /// Null until the first Calculate on a multi-angle geometry, then cleared and refilled on
        /// each later one. It is never set back to null, so once filled, ToString formats this
        /// instance through the per-angle path.
        /// </summary>
        private List<ValueContainer> multiAngleValues;

        /// <summary>
        /// Light source labels shown in parentheses by ToString for the metamerism and color
        /// inconstancy attributes. CalculateValue writes them only when metamerism parameters exist
        /// for the row index, so otherwise they keep earlier labels or stay null.
        /// </summary>
        private string metamerismLight1;
        private string metamerismLight2;
        private string colorInconstancyLight1;

        /// <summary>
        /// Saved by Calculate before its null checks so that GetPassed can ask the color difference
        /// for the standard measurement and row of this slot. This is the slot as passed in, not
        /// the clone Calculate makes for wildcard geometries.
        /// </summary>
        private ISlot limitAttributeSlot;
        private IColorDifferenceLegacy limitAttributeColorDifference;

        /// <summary>
        /// The container that DoubleValue, StringValue and DefaultValuePassed read and write.
        /// Calculate points it at a fresh container for each angle while grading and leaves it on
        /// the default angle's container at the end, so every property after Calculate reports that
        /// angle.
        /// </summary>
        private ValueContainer defaultValue = new ValueContainer();

        #endregion

        #region Class ValueContainer

        /// <summary>
        /// One evaluated value with its verdict and source row. A non-null StringValue is shown
        /// instead of DoubleValue when ToString formats the container.
        /// </summary>
        private class ValueContainer
        {
            public double DoubleValue;
            public string StringValue;

            /// <summary>
            /// Zero-based row index the value was read from; ToString(format, sequence) looks for
            /// sequence - 1 here.
            /// </summary>
            public int MultiAngleIndex;
            /// <summary>
            /// A container reads UNDEFINED until Calculate assigns a GetPassed result to it.
            /// </summary>
            public IPassed Passed = Passed_Constants.UNDEFINED;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These wrappers keep CalculateValue and GetPassed unaware of multi-angle handling: they
        /// always touch whichever container defaultValue currently points at.
        /// </summary>
        private double DoubleValue
        {
            get => defaultValue.DoubleValue;
            set => defaultValue.DoubleValue = value;
        }

        private string StringValue
        {
            get => defaultValue.StringValue;
            set => defaultValue.StringValue = value;
        }

        private IPassed DefaultValuePassed
        {
            get => defaultValue.Passed;
            set => defaultValue.Passed = value;
        }

        /// <summary>
        /// Write-only: ToString reads MultiAngleIndex straight from the containers in
        /// multiAngleValues.
        /// </summary>
        private int MultiAngleIndex
        {
            set => defaultValue.MultiAngleIndex = value;
        }

        /// <summary>
        /// Diagnostic dump. Limit values show what the latest GetPassed read, value and passed show
        /// the current default container, and LimitName is printed under the valueAttr label.
        /// </summary>
        public override string ToString()
        {
            return "upperLimitAttr=" + upperLimitAttr +
                "\nupperInnerLimitAttr=" + upperInnerLimitAttr +
                "\nlowerInnerLimitAttr=" + lowerInnerLimitAttr +
                "\nlowerLimitAttr=" + lowerLimitAttr +
                "\nvalueAttr=" + LimitName +
                "\nupperLimitValue=" + upperLimitValue.ToString() +
                "\nupperInnerLimitValue=" + upperInnerLimitValue.ToString() +
                "\nlowerInnerLimitValue=" + lowerInnerLimitValue.ToString() +
                "\nlowerLimitValue=" + lowerLimitValue.ToString() +
                "\nvalue=" + DoubleValue.ToString() +
                "\npassed=" + DefaultValuePassed +
                "\n";
        }

        #endregion

        /// <summary>
        /// Two-sided limit over four columns. Because lowerLimitAttr is set, the instance is not
        /// absolute, and GetPassed tests the signed value against an interval.
        /// </summary>
        public LimitAttribute(ILimit limit, string lowerLimitAttr, string lowerInnerLimitAttr, string upperInnerLimitAttr,
                              string upperLimitAttr, AttributeIndex valueAttr)
        {
            this.limit = limit;
            this.lowerLimitAttr = lowerLimitAttr;
            this.lowerInnerLimitAttr = lowerInnerLimitAttr;
            this.upperInnerLimitAttr = upperInnerLimitAttr;
            this.upperLimitAttr = upperLimitAttr;
            attributeNames = new[]
            {
                lowerLimitAttr,
                lowerInnerLimitAttr,
                upperInnerLimitAttr,
                upperLimitAttr
            };

            this.valueAttr = valueAttr;
        }

        /// <summary>
        /// Absolute limit with only an inner and an outer column, both kept in the upper fields;
        /// GetPassed compares the value's magnitude against them and lowerInnerLimitAttr stays
        /// null.
        /// </summary>
        public LimitAttribute(ILimit limit, string absoluteInnerLimitAttr, string absoluteLimitAttr,
                              AttributeIndex valueAttr)
        {
            this.limit = limit;
            lowerLimitAttr = null;
            upperInnerLimitAttr = absoluteInnerLimitAttr;
            upperLimitAttr = absoluteLimitAttr;
            // Inner first, then outer; the breakdown attributes in GetAllLimitAttributes pass
            // LimitBlob for both.
            attributeNames = new[] { absoluteInnerLimitAttr, absoluteLimitAttr };

            this.valueAttr = valueAttr;
        }

        /// <summary>
        /// Same as the absolute constructor, and also flags the attribute as a multi-angle limit so
        /// Calculate stores the combined verdict as the default.
        /// </summary>
        public LimitAttribute(ILimit limit, string absoluteInnerLimitAttr, string absoluteLimitAttr,
                              AttributeIndex valueAttr, bool multiAngleLimit)
        {
            this.limit = limit;
            lowerLimitAttr = null;
            upperInnerLimitAttr = absoluteInnerLimitAttr;
            upperLimitAttr = absoluteLimitAttr;
            attributeNames = new[] { absoluteInnerLimitAttr, absoluteLimitAttr };

            this.valueAttr = valueAttr;
            this.multiAngleLimit = multiAngleLimit;
        }

        /// <summary>
        /// No limit columns: IsLimited is false, so GetPassed returns UNDEFINED at its first check
        /// and Color returns white, while the value is still read and shown.
        /// </summary>
        public LimitAttribute(ILimit limit, AttributeIndex valueAttr)
        {
            this.limit = limit;
            lowerLimitAttr = null;
            upperLimitAttr = null;
            // An empty array rather than null, so callers iterating AttributeNames get no entries
            // instead of a null.
            attributeNames = new string[0];

            this.valueAttr = valueAttr;
        }

        /// <summary>
        /// Builds one instance per AttributeIndex member from dL through SurfaceTemperature, in
        /// enum order, all bound to the same limit. The constructor chosen decides how each is
        /// graded: four names for two-sided limits, two names for absolute limits, LimitBlob for
        /// breakdown-level limits, and none for values that are shown but not graded. Only the two
        /// dDIN6175_2 entries pass true for the multi-angle flag.
        /// </summary>
        public static ILimitAttribute[] GetAllLimitAttributes(ILimit limit)
        {
            return new ILimitAttribute[]
            {
                new LimitAttribute(limit, "lL", "lL_i", "uL_i", "uL", AttributeIndex.dL),
                new LimitAttribute(limit, "la", "la_i", "ua_i", "ua", AttributeIndex.da),
                new LimitAttribute(limit, "lb", "lb_i", "ub_i", "ub", AttributeIndex.db),
                new LimitAttribute(limit, "lC", "lC_i", "uC_i", "uC", AttributeIndex.dC),
                new LimitAttribute(limit, "lh", "lh_i", "uh_i", "uh", AttributeIndex.dh),

                new LimitAttribute(limit, "dCMC_i", "dCMC", AttributeIndex.dCMC),
                new LimitAttribute(limit, "dE_2000_i", "dE_2000", AttributeIndex.dE00),
                new LimitAttribute(limit, "dE_94_i", "dE_94", AttributeIndex.dE94),
                new LimitAttribute(limit, "dE_CIELab_i", "dE_CIELab", AttributeIndex.dE),
                new LimitAttribute(limit, "dE_Hunter_i", "dE_Hunter", AttributeIndex.dE_Hunter),
                new LimitAttribute(limit, "dFMC2_i", "dFMC2", AttributeIndex.dFMC2),

                new LimitAttribute(limit, "lX", "lX_i", "uX_i", "uX", AttributeIndex.dX),
                new LimitAttribute(limit, "lY", "lY_i", "uY_i", "uY", AttributeIndex.dY),
                new LimitAttribute(limit, "lZ", "lZ_i", "uZ_i", "uZ", AttributeIndex.dZ),
                new LimitAttribute(limit, AttributeIndex.dx),
                new LimitAttribute(limit, AttributeIndex.dy),
                new LimitAttribute(limit, AttributeIndex.dab_Hunter),
                new LimitAttribute(limit, AttributeIndex.dL_Hunter),
                new LimitAttribute(limit, AttributeIndex.da_Hunter),
                new LimitAttribute(limit, AttributeIndex.db_Hunter),

                new LimitAttribute(limit, AttributeIndex.ColorInconstancyIndex),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthDIN),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthGall),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthRALLETEC),
                new LimitAttribute(limit, AttributeIndex.LAssessment),
                new LimitAttribute(limit, AttributeIndex.CAssessment),
                new LimitAttribute(limit, AttributeIndex.hAssessment),
                new LimitAttribute(limit, AttributeIndex.hAssessmentShort),
                new LimitAttribute(limit, AttributeIndex.IndexOfMetamerism1),
                new LimitAttribute(limit, AttributeIndex.IndexOfMetamerism2),
                new LimitAttribute(limit, AttributeIndex.Assessment),

                new LimitAttribute(limit, "LimitBlob", "LimitBlob", AttributeIndex.dotGain),
                new LimitAttribute(limit, AttributeIndex.DensityIsoT),
                new LimitAttribute(limit, AttributeIndex.Density_DIN),
                new LimitAttribute(limit, "dDIN6175_2_i", "dDIN6175_2", AttributeIndex.DIN6175_2, true),
                new LimitAttribute(limit, "dDIN6175_2_paintout_i", "dDIN6175_2_paintout",
                                   AttributeIndex.DIN6175_2_paintout, true),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthLambdaMax),
                new LimitAttribute(limit, AttributeIndex.WavelengthMaxAbsorptionColumn),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthLambdaUser),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthX),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthY),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthZ),
                new LimitAttribute(limit, AttributeIndex.CorrelatedHaze),
                new LimitAttribute(limit, AttributeIndex.SmartmatchUndertoneLevel),
                new LimitAttribute(limit, AttributeIndex.SmartmatchUndertoneDelta),
                new LimitAttribute(limit, AttributeIndex.SmartmatchCorrection),
                new LimitAttribute(limit, AttributeIndex.SmartmatchDelta),
                new LimitAttribute(limit, AttributeIndex.DensityLambdaMax),
                new LimitAttribute(limit, AttributeIndex.DeltaDensityIsoT),
                new LimitAttribute(limit, AttributeIndex.DeltaDensityDIN),
                new LimitAttribute(limit, AttributeIndex.DeltaDensityLambdaMax),
                new LimitAttribute(limit, AttributeIndex.GreyScaleISO),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthSUM),
                new LimitAttribute(limit, AttributeIndex.ColorStrengthWSUM),
                new LimitAttribute(limit, AttributeIndex.DeltaLprimeE00),
                new LimitAttribute(limit, AttributeIndex.DeltaCprimeE00),
                new LimitAttribute(limit, AttributeIndex.DeltaHprimeE00),
                new LimitAttribute(limit, AttributeIndex.DeltaLCmc),
                new LimitAttribute(limit, AttributeIndex.DeltaCCmc),
                new LimitAttribute(limit, AttributeIndex.DeltaHCmc),

                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthDIN),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthGall),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthRALLETEC),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthLambdaMax),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthLambdaUser),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthX),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthY),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthZ),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthSUM),
                new LimitAttribute(limit, AttributeIndex.DeltaColorStrengthWSUM),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthDIN),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthGall),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthRALLETEC),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthLambdaMax),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthLambdaUser),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthX),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthY),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthZ),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthSUM),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorColorStrengthWSUM),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseDIN),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseGall),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseRALLETEC),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseLambdaMax),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseLambdaUser),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseX),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseY),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseZ),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseSUM),
                new LimitAttribute(limit, AttributeIndex.StrengthBaseWSUM),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseDIN),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseGall),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseRALLETEC),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseLambdaMax),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseLambdaUser),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseX),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseY),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseZ),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseSUM),
                new LimitAttribute(limit, AttributeIndex.DeltaStrengthBaseWSUM),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseDIN),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseGall),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseRALLETEC),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseLambdaMax),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseLambdaUser),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseX),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseY),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseZ),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseSUM),
                new LimitAttribute(limit, AttributeIndex.CorrectionFactorStrengthBaseWSUM),
                new LimitAttribute(limit, AttributeIndex.GreyScaleDifferenceIso105A04),
                new LimitAttribute(limit, AttributeIndex.StainingScaleRatingIso105A04),

                new LimitAttribute(limit, AttributeIndex.SValue),
                new LimitAttribute(limit, "lGloss", "lGloss_i", "uGloss_i", "uGloss", AttributeIndex.DeltaGloss),
                new LimitAttribute(limit, AttributeIndex.DeltaCGe),
                new LimitAttribute(limit, AttributeIndex.DeltaYyGe),
                new LimitAttribute(limit, AttributeIndex.DeltaxGe),
                new LimitAttribute(limit, AttributeIndex.DeltayGe),
                new LimitAttribute(limit, AttributeIndex.DeltaAudi2000MeanPaintBatches),
                new LimitAttribute(limit, AttributeIndex.DeltaAudi2000MaxPaintBatches),
                new LimitAttribute(limit, AttributeIndex.DeltaAudi2000PaintBatches),
                new LimitAttribute(limit, AttributeIndex.DeltaAudi2000MeanCarParts),
                new LimitAttribute(limit, AttributeIndex.DeltaAudi2000MaxCarParts),
                new LimitAttribute(limit, AttributeIndex.DeltaAudi2000CarParts),
                new LimitAttribute(limit, "lDensityIsoE", "lDensityIsoE_i", "uDensityIsoE_i", "uDensityIsoE",
                                   AttributeIndex.DensityIsoE),
                new LimitAttribute(limit, "lDeltaDensityIsoE", "lDeltaDensityIsoE_i", "uDeltaDensityIsoE_i",
                                   "uDeltaDensityIsoE", AttributeIndex.DeltaDensityIsoE),
                new LimitAttribute(limit, "LimitBlob", "LimitBlob", AttributeIndex.SpotColorToneValueIncrease),
                new LimitAttribute(limit, "MidToneSpread_i", "MidToneSpread", AttributeIndex.MidToneSpread),
                new LimitAttribute(limit, "LimitBlob", "LimitBlob", AttributeIndex.DeltaSpotColorToneValue),
                new LimitAttribute(limit, AttributeIndex.SpotColorToneValue),
                new LimitAttribute(limit, "LimitBlob", "LimitBlob", AttributeIndex.ToneSpread),
                new LimitAttribute(limit, "LimitBlob", "LimitBlob", AttributeIndex.DeltaDotGain),
                new LimitAttribute(limit, "lBrillianceIndex", "lBrillianceIndex_i", "uBrillianceIndex_i",
                                   "uBrillianceIndex", AttributeIndex.BrillianceIndex),
                new LimitAttribute(limit, "lDeltaBrillianceIndex", "lDeltaBrillianceIndex_i",
                                   "uDeltaBrillianceIndex_i", "uDeltaBrillianceIndex", AttributeIndex.DeltaBrillianceIndex),
                new LimitAttribute(limit, "lSurfaceTemperature", "lSurfaceTemperature_i", "uSurfaceTemperature_i",
                                   "uSurfaceTemperature", AttributeIndex.SurfaceTemperature),
            };
        }

        /// <summary>
        /// Returns the shared ClassicRange instance stored for a known column name, the same object
        /// on every call, and null for any name not in the table.
        /// </summary>
        public static ClassicRange GetRange(string attributeName)
        {
            ClassicRange rg = null;

            if (AttributeRanges.TryGetValue(attributeName, out var range))
            {
                rg = range;
            }

            return rg;
        }

        /// <summary>
        /// True only for the eight value names listed, compared by exact string equality; any other
        /// string, including a limit column name such as lL, gives false.
        /// </summary>
        public static bool IsColorCoordinate(string attributeName)
        {
            if (attributeName == LimitAttributeNames[(int)AttributeIndex.dotGain] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.DensityIsoT] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.Density_DIN] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.DensityLambdaMax] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.ColorInconstancyIndex] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.CorrelatedHaze] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.DensityIsoE] ||
                attributeName == LimitAttributeNames[(int)AttributeIndex.SpotColorToneValue])
            {
                return true;
            }
            return false;
        }

        public bool IsMultiAngleLimit => multiAngleLimit;

        /// <summary>
        /// Returns false for a null limit. Breakdown-level groups are decided by the limit blob;
        /// every other group counts as filled when one of its value fields holds a non-null cell,
        /// with the exception below.
        /// </summary>
        public static bool HasFilledAttributesInGroup(AttributeGroup attributeGroup, ILimit limit)
        {
            if (limit == null)
            {
                return false;
            }

            // Breakdown-level groups keep their limits in the blob column, not in their value
            // fields.
            if (attributeGroup.IsBreakdownLevelLimit())
            {
                return HasFilledLimitBlob(attributeGroup, limit);
            }

            foreach (string valueField in attributeGroup.ValueFields)
            {
                // Fields starting with lL or uL are never counted, so a group whose only filled
                // cells are lL, lL_i, uL_i or uL is treated as empty.
                if (!(valueField.StartsWith("lL") || valueField.StartsWith("uL")) &&
                    !limit.Sample_LimitsRow.IsNull(valueField))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty blob column means no breakdown limits; otherwise the parsed blob decides for
        /// the group's delta type.
        /// </summary>
        private static bool HasFilledLimitBlob(AttributeGroup attributeGroup, ILimit limit)
        {
            if (limit.Sample_LimitsRow.IsLimitBlobNull())
            {
                return false;
            }
            
            return limit.Sample_LimitsRow.GetLimitBlob().
                HasFilledLimitBlob(attributeGroup.DeltaType);
        }

        /// <summary>
        /// Returns the groups that have limit values, each at most once, in this order: the group
        /// named by limit.DefaultLimit, then the groups named in the comma-separated LimitsOrder,
        /// then the rest in the dictionary's enumeration order. Example: DefaultLimit X and
        /// LimitsOrder "A,,B,X" give X, A, B, then the others; the empty entry is dropped and the
        /// repeated X is skipped because it was already removed.
        /// </summary>
        public static IList<AttributeGroup> GetGroupsWithAttributes(ILimit limit)
        {
            IList<AttributeGroup> ret = new List<AttributeGroup>();

            // Always add the standard delta first.
            string deltaTypeName;
            // Keyed by DeltaTypeName; if two groups shared a name, the later one in
            // AllAttributeGroups would replace the earlier one here.
            var attributeGroupByDeltaTypeName = new Dictionary<string, AttributeGroup>(
                AttributeGroup.AllAttributeGroups.Length);
            foreach (AttributeGroup attributeGroup in AttributeGroup.AllAttributeGroups)
            {
                attributeGroupByDeltaTypeName[attributeGroup.DeltaTypeName] = attributeGroup;
            }

            deltaTypeName = limit.DefaultLimit;
            if (attributeGroupByDeltaTypeName.ContainsKey(deltaTypeName))
            {
                AddAttributeGroupIfValueExists(attributeGroupByDeltaTypeName[deltaTypeName], limit, ret);
                // Removing each placed group keeps it from being added again by LimitsOrder or by
                // the final loop, even when it had no values and was not added.
                attributeGroupByDeltaTypeName.Remove(deltaTypeName);
            }

            if (limit.LimitsOrder.Length > 0)
            {
                // Names in LimitsOrder with no matching group, or already placed, are ignored.
                foreach (string d in limit.LimitsOrder.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (attributeGroupByDeltaTypeName.ContainsKey(d))
                    {
                        AddAttributeGroupIfValueExists(attributeGroupByDeltaTypeName[d], limit, ret);
                        attributeGroupByDeltaTypeName.Remove(d);
                    }
                }
            }

            // The dictionary is only read in this loop, so enumerating its keys while calling
            // AddAttributeGroupIfValueExists is allowed.
            foreach (string d in attributeGroupByDeltaTypeName.Keys)
            {
                AddAttributeGroupIfValueExists(attributeGroupByDeltaTypeName[d], limit, ret);
            }

            return ret;
        }

        /// <summary>
        /// Groups of delta type NONE are never listed, even when their fields hold values.
        /// </summary>
        private static void AddAttributeGroupIfValueExists(AttributeGroup attributeGroup, ILimit limit,
            IList<AttributeGroup> ret)
        {
            if (attributeGroup.DeltaType != DELTA_TYPE.NONE &&
                HasFilledAttributesInGroup(attributeGroup, limit))
            {
                ret.Add(attributeGroup);
            }
        }

        /// <summary>
        /// The measured value's name, used both as the ColorDifferenceRow column key in
        /// CalculateValue and as the displayed attribute name.
        /// </summary>
        public string LimitName => LimitAttributeNames[(int)valueAttr];

        /// <summary>
        /// Reads and writes the current default container, so after Calculate it is the default
        /// angle's value; assigning it does not regrade the value.
        /// </summary>
        public double Value
        {
            get => DoubleValue;
            set => DoubleValue = value;
        }

        /// <summary>
        /// Zero until GetPassed reads the limits, afterwards the latest values read, possibly
        /// rounded to one decimal for DeltaGloss.
        /// </summary>
        public double UpperLimitValue => upperLimitValue;

        public double LowerLimitValue => lowerLimitValue;

        /// <summary>
        /// Tests only the lower column name, so an unlimited instance also reports true here;
        /// IsLimited tells the two apart.
        /// </summary>
        public bool IsAbsolute => lowerLimitAttr == null;

        public bool IsLimited => upperLimitAttr != null || lowerLimitAttr != null;

        /// <summary>
        /// The current default container's verdict, written by Calculate.
        /// </summary>
        public IPassed Passed => DefaultValuePassed;

        /// <summary>
        /// Fills the current container with the value for one row of the slot's color-difference
        /// table. Metamerism parameters are taken by the requested row index before that index may
        /// be moved to 0, and they also refresh the light labels used by ToString. A missing or
        /// empty table gives NaN and returns before MultiAngleIndex is written, so the container
        /// keeps index 0.
        /// </summary>
        private void CalculateValue(ISlot slot, IColorDifferenceLegacy colorDifference, int rowIndex)
        {
            // First extract any Metamersim Parameters in case values needed for both Excel701 and Excel702.
            IList<IMetamerismParameters> metamerismParametersList = colorDifference.GetMetamerismParameters(slot);
            ColorDifferenceDS colorDifferenceDS = colorDifference.GetColorDifferenceDS(slot);
            MetamerismParameters metamerismParameters = null;
            // Parameters exist only for indices inside the list; for a higher index
            // metamerismParameters stays null and the three metamerism-based attributes become
            // NaN.
            if (metamerismParametersList != null && rowIndex < metamerismParametersList.Count)
            {
                metamerismParameters = (MetamerismParameters)metamerismParametersList[rowIndex];

                metamerismLight1 = metamerismParameters.MetamerismLight1;
                metamerismLight2 = metamerismParameters.MetamerismLight2;
                colorInconstancyLight1 = metamerismParameters.ColorInconstancyLight1;
            }

            if (colorDifferenceDS == null || colorDifferenceDS.ColorDifference.Count == 0)
            {
                DoubleValue = Double.NaN;
                return;
            }

            // When the table has fewer rows than the requested angle, row 0 is read and also
            // recorded as the MultiAngleIndex. Example: a five-angle geometry over a one-row table
            // gives five containers that all read row 0 and are all tagged 0, so ToString(format,
            // 2) finds none of them and returns an empty string.
            if (rowIndex >= colorDifferenceDS.ColorDifference.Count)
            {
                // Proposed multiangle fix
                rowIndex = 0;
            }

            ColorDifferenceDS.ColorDifferenceRow row = colorDifferenceDS.ColorDifference[rowIndex];
            // The three metamerism-based values come from the parameters, not from the row, and
            // are NaN when no parameters matched this index.
            if (valueAttr == AttributeIndex.IndexOfMetamerism1)
            {
                DoubleValue = metamerismParameters == null ? Double.NaN : metamerismParameters.Metamerism1;
            }
            else if (valueAttr == AttributeIndex.IndexOfMetamerism2)
            {
                DoubleValue = metamerismParameters == null ? Double.NaN : metamerismParameters.Metamerism2;
            }
            else if (valueAttr == AttributeIndex.ColorInconstancyIndex)
            {
                DoubleValue = metamerismParameters == null ? Double.NaN : metamerismParameters.ColorInconstancy1;
            }
            else if (valueAttr == AttributeIndex.Assessment)
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                StringBuilder colorDiffAsString = new StringBuilder();
                // Assessment joins the LAssessment, CAssessment and hAssessment cells with single
                // spaces into one display string.
                colorDiffAsString.Append(row.LAssessment);
                colorDiffAsString.Append(" ");
                colorDiffAsString.Append(row.CAssessment);
                colorDiffAsString.Append(" ");
                colorDiffAsString.Append(row.hAssessment);

                // NaN makes GetPassed return UNDEFINED, so Assessment is shown as text but never
                // graded.
                DoubleValue = Double.NaN;
                StringValue = colorDiffAsString.ToString();
            }
            else if (valueAttr == AttributeIndex.DensityIsoT)
            {
                // The density attributes keep the numeric value for grading and the row's CMYK
                // text, which ToString appends after the number.
                DoubleValue = (double)row[LimitName];
                StringValue = row.CMYK;
            }
            else if (valueAttr == AttributeIndex.Density_DIN)
            {
                DoubleValue = (double)row[LimitName];
                StringValue = row.CMYK;
            }
            else if (valueAttr == AttributeIndex.DensityIsoE)
            {
                DoubleValue = (double)row[LimitName];
                StringValue = row.CMYK;
            }
            else if (valueAttr == AttributeIndex.MidToneSpread)
            {
                // The value comes from colorDifference.TempMidToneSpread and is also written into
                // the row's MidToneSpread cell. When it is NaN an empty StringValue is set, so
                // ToString shows nothing instead of the NaN text.
                row.MidToneSpread = colorDifference.TempMidToneSpread;
                DoubleValue = colorDifference.TempMidToneSpread;
                if (Double.IsNaN(DoubleValue))
                {
                    StringValue = "";
                }
            }
            else if (valueAttr == AttributeIndex.ToneSpread)
            {
                // Same handling for ToneSpread; the row cell is written too because
                // GetPassedForBreakdownLevelLimit grades the ToneSpread cell of a color-difference
                // row rather than this container.
                row.ToneSpread = colorDifference.TempToneSpread;
                DoubleValue = colorDifference.TempToneSpread;
                if (Double.IsNaN(DoubleValue))
                {
                    StringValue = "";
                }
            }
            else
            {
                // A text cell becomes the display value with a NaN number, so it is never graded;
                // only a non-null cell that is not text is converted to a double.
                if (row[LimitName] is string s)
                {
                    StringValue = s;
                    DoubleValue = Double.NaN;
                }
                else if (!row.IsNull(LimitName))
                {
                    DoubleValue = (double)row[LimitName];
                }
            }

            // Records the row actually read, which is 0 after the fallback above.
            MultiAngleIndex = rowIndex;
        }

        /// <summary>
        /// Entry point for evaluation. It stores the slot and color difference for GetPassed,
        /// resolves a wildcard geometry, and then grades one or all angles of a multi-angle
        /// geometry, or the default sequence of a single-angle one.
        /// </summary>
        public void Calculate(ISlot slot, Sample_LimitsRow limitsRow, IColorDifferenceLegacy colorDifference)
        {
            limitAttributeColorDifference = colorDifference;
            limitAttributeSlot = slot;

            // Storing before this check means a call with null arguments still replaces the saved
            // slot and color difference, while the previous value and verdict stay in place.
            if (colorDifference == null || slot == null)
            {
                return;
            }

            var geometry = slot.GeometryType;
            
            // A wildcard slot has no concrete geometry, so the geometry that drives the angle
            // handling below is taken from the measurement in colorDifference.Sample compatible
            // with the slot; when none is found the wildcard geometry itself stays in use.
            if (slot.GeometryType == Selratia.Spectrometer.Abstractions.Constants.GeometryType.Wildcard)
            {
                var standardSpectrumMeas = 
                    colorDifference.Sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot, slot);
                if (standardSpectrumMeas != null)
                {
                    geometry = standardSpectrumMeas.Geometry;
                
                    var batchSpectrumMeas = 
                        colorDifference.Standard.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot, slot);
                    // The geometry code is set on the result of slot.Clone() only when
                    // colorDifference.Standard has a compatible measurement with the same
                    // geometry; otherwise CalculateValue gets the original slot while the angle
                    // handling still uses the geometry found above.
                    if (batchSpectrumMeas != null &&
                        batchSpectrumMeas.Geometry == standardSpectrumMeas.Geometry)
                    {
                        // cons new slot with geometry matching in both samples. 
                        slot = slot.Clone();
                        slot.Geometry = standardSpectrumMeas.Geometry.Code;
                    }
                }
            }

            // Each angle gets its own ValueContainer so ToString can list or pick angles later;
            // CalculateValue and GetPassed write into whichever container defaultValue points at
            // during that angle.
            if (geometry.IsMultiAngle)
            {
                IPassed multiAnglePassed = Passed_Constants.UNDEFINED;

                if (multiAngleValues == null)
                {
                    multiAngleValues = new List<ValueContainer>();
                }
                else
                {
                    multiAngleValues.Clear();
                }

                // Fallback for the default container: if no angle below matches DefaultSequence,
                // defaultValue is restored to the container it held before this call.
                ValueContainer defaultMultiAngleValue = defaultValue;

                // Calculate all the related multiangle measurements and get the passed result maxminized in multiAnglePassed.
                //
                if (limit.Angle > 0)
                {
                    // A positive limit.Angle grades just that one angle as a 1-based sequence:
                    // Angle 3 reads row 2, and that container becomes the default regardless of
                    // DefaultSequence.
                    defaultValue = new ValueContainer();
                    multiAngleValues.Add(defaultValue);      // May be needed later.
                    CalculateValue(slot, colorDifference, limit.Angle - 1);
                    IPassed passed = GetPassed(limitsRow);
                    multiAnglePassed = Passed_Constants.Max(multiAnglePassed, passed);

                    defaultMultiAngleValue = defaultValue;

                    DefaultValuePassed = passed;
                }
                else
                {
                    // Without a fixed angle every angle from 0 to NumberOfAngles - 1 is graded,
                    // and the container for the 1-based DefaultSequence becomes the default:
                    // DefaultSequence 2 picks the container of i = 1.
                    for (int i = 0; i < geometry.NumberOfAngles; ++i)
                    {
                        defaultValue = new ValueContainer();
                        multiAngleValues.Add(defaultValue);      // May be needed later.
                        CalculateValue(slot, colorDifference, i);
                        IPassed passed = GetPassed(limitsRow);
                        multiAnglePassed = Passed_Constants.Max(multiAnglePassed, passed);

                        if (geometry.DefaultSequence == i + 1)
                        {
                            defaultMultiAngleValue = defaultValue;
                        }

                        // Stores this angle's own verdict in its container; the combined verdict
                        // is kept separately in multiAnglePassed.
                        DefaultValuePassed = passed;
                    }
                }

                // Points the public properties back at the default angle's container after the
                // loop left them on the last one.
                defaultValue = defaultMultiAngleValue;

                // if multiangle limit we always set the multiAngle Passed value 
                // as the default value (even though default exists).
                if (IsMultiAngleLimit)
                {
                    // Only attributes flagged as multi-angle limits replace the default angle's
                    // verdict with the combined one; the other containers keep their own verdicts.
                    DefaultValuePassed = multiAnglePassed;
                }
            }
            else
            {
                // Single-angle geometries read the row for the 1-based DefaultSequence, so
                // DefaultSequence 1 reads row 0, and grade into the existing default container.
                CalculateValue(slot, colorDifference, geometry.DefaultSequence - 1);
                DefaultValuePassed = GetPassed(limitsRow);
            }
        }

        /// <summary>
        /// Recomputes inner limit cells from the outer ones and the row's borderline percentage,
        /// writing into limitsRow, unless the row asks for explicit inner limits. A side is
        /// adjusted only when both its column names exist and its outer cell is not DBNull, so
        /// absolute and unlimited instances, whose lowerLimitAttr is null, change at most the upper
        /// inner cell.
        /// </summary>
        public void AdjustInnerLimitsToOuterAccordingToBorderPercentage(Sample_LimitsRow limitsRow)
        {
            if (limitsRow.IsUseExplicitInnerLimitsNull() || limitsRow.UseExplicitInnerLimits == false)
            {
                bool updateUpperLimits = upperLimitAttr != null && upperInnerLimitAttr != null &&
                                         limitsRow[upperLimitAttr] != DBNull.Value;
                bool updateLowerLimits = lowerLimitAttr != null && lowerInnerLimitAttr != null &&
                                         limitsRow[lowerLimitAttr] != DBNull.Value;

                if (!updateUpperLimits && !updateLowerLimits)
                {
                    return;
                }

                // factor = 1 - percent / 100, so 80 % gives 0.2 and the inner limit is placed 20 %
                // of the outer limit's magnitude away from it.
                double borderlineFactor = 1.0 - (limitsRow.BorderlinePercentSafe / 100.0);
                // With both sides present, each is moved inward first; if the four cells are then
                // not in strictly increasing order on the signed axis, both inner cells are
                // recomputed from the interval's half-width. Example at 40 %: stored lower -1.0
                // and upper 2.0 describe [1, 2]; the first pass gives inner 1.6 and 0.8, which
                // cross, so the fallback uses a border of 0.3 and writes inner 1.3 and 1.7,
                // storing the lower one as -1.3.
                if (updateUpperLimits & updateLowerLimits)
                {
                    AdjustLowerInner(limitsRow, borderlineFactor);
                    AdjustUpperInner(limitsRow, borderlineFactor);

                    if (!ValidateLowerUpperInner(limitsRow))
                    {
                        AdjustUpperLowerInnerToRange(limitsRow, borderlineFactor);
                    }
                }
                else
                {
                    if (updateLowerLimits)
                    {
                        AdjustLowerInner(limitsRow, borderlineFactor);
                    }

                    if (updateUpperLimits)
                    {
                        AdjustUpperInner(limitsRow, borderlineFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts the upper limit's magnitude times the factor: upper 2.0 at 80 %, factor 0.2,
        /// gives 2.0 - 0.4 = 1.6. A cell that is not a double is left untouched.
        /// </summary>
        private void AdjustUpperInner(Sample_LimitsRow limitsRow, double borderlineFactor)
        {
            if (limitsRow[upperLimitAttr] is double upperLimitValue)
            {
                limitsRow[upperInnerLimitAttr] = upperLimitValue - Math.Abs(upperLimitValue) * borderlineFactor;
            }
        }

        /// <summary>
        /// Works on the negated stored value so the result lies the same relative distance inside
        /// the lower limit, then stores it negated again. Example: stored 1.5 at 80 % gives
        /// adjusted -1.5 and stored inner -(-1.5 + 0.3) = 1.2.
        /// </summary>
        private void AdjustLowerInner(Sample_LimitsRow limitsRow, double borderlineFactor)
        {
            if (limitsRow[lowerLimitAttr] is double lowerLimitValue)
            {
                // Lower limit is stored as negative number
                double adjLowerValue = -lowerLimitValue;

                limitsRow[lowerInnerLimitAttr] =
                    -(adjLowerValue + Math.Abs(adjLowerValue) * borderlineFactor);
            }
        }

        /// <summary>
        /// True when, after negating both lower cells, lower &lt; lower inner &lt; upper inner &lt;
        /// upper holds strictly. Cells that are not doubles count as 0, and equal neighbours fail,
        /// so a 100 % borderline, which leaves each inner cell equal to its outer one, always fails
        /// this check.
        /// </summary>
        private bool ValidateLowerUpperInner(Sample_LimitsRow limitsRow)
        {
            double upper = 0.0;
            double inverseLower = 0.0;
            double upperInner = 0.0;
            double inverseLowerInner = 0.0;

            object colValue = limitsRow[upperLimitAttr];
            if (colValue is double upperVal)
            {
                upper = upperVal;
            }
            colValue = limitsRow[lowerLimitAttr];
            if (colValue is double lowerVal)
            {
                inverseLower = -lowerVal;
            }
            colValue = limitsRow[upperInnerLimitAttr];
            if (colValue is double upperInnerVal)
            {
                upperInner = upperInnerVal;
            }
            colValue = limitsRow[lowerInnerLimitAttr];
            if (colValue is double lowerInnerVal)
            {
                inverseLowerInner = -lowerInnerVal;
            }

            return inverseLower < inverseLowerInner && inverseLowerInner < upperInner && upperInner < upper;
        }

        /// <summary>
        /// Places both inner limits the same distance inside their outer limits, that distance
        /// being half the interval width times the factor. Example at 0 %, factor 1: stored lower
        /// 1.0 and upper 2.0 span [-1, 2], giving a border of 1.5, so both inner limits land on 0.5
        /// and the lower inner cell stores -0.5.
        /// </summary>
        private void AdjustUpperLowerInnerToRange(Sample_LimitsRow limitsRow, double borderlineFactor)
        {
            double upper = 0.0;
            double inverseLower = 0.0;

            object colValue = limitsRow[upperLimitAttr];
            if (colValue is double upperVal)
            {
                upper = upperVal;
            }
            colValue = limitsRow[lowerLimitAttr];
            if (colValue is double lowerVal)
            {
                inverseLower = -lowerVal;
            }

            double borderSize = Math.Abs(upper - inverseLower) / 2.0 * borderlineFactor;
            limitsRow[upperInnerLimitAttr] = upper - borderSize;
            limitsRow[lowerInnerLimitAttr] = -(inverseLower + borderSize);
        }

        /// <summary>
        /// Uses the stored inner value when it is present. Otherwise it takes outerValue ×
        /// limitsRow.BorderlinePercentSafe / 100, for example 2.0 at 80 % gives 1.6. This uses the
        /// percentage directly, unlike the factor in
        /// AdjustInnerLimitsToOuterAccordingToBorderPercentage. The warning is logged only when
        /// the row's UseExplicitInnerLimits flag says explicit inner limits were expected.
        /// </summary>
        private static double GetInnerLimitValue(Sample_LimitsRow limitsRow, string innerColName,
            double outerValue)
        {
            double ret;
            if (limitsRow[innerColName] is double)
            {
                ret = (double)limitsRow[innerColName];
            }
            else
            {
                // A null explicit-inner flag counts as false.
                if (!limitsRow.IsUseExplicitInnerLimitsNull() && limitsRow.UseExplicitInnerLimits)
                {
                    Log.Warn("innerColName Value is NULL! " + innerColName);
                }
                ret = outerValue * limitsRow.BorderlinePercentSafe / 100.0;
            }
            return ret;
        }

        /// <summary>
        /// Grades the current container's number against the limits and caches the limit values it
        /// reads. Order matters: unlimited instances and NaN values give UNDEFINED before any limit
        /// is read, breakdown-level attributes leave for the blob evaluation, and only then are the
        /// row's cells used.
        /// </summary>
        protected IPassed GetPassed(Sample_LimitsRow limitsRow)
        {
            if (!IsLimited)
            {
                return Passed_Constants.UNDEFINED;
            }

            double colVal = DoubleValue;
            if (Double.IsNaN(colVal))
            {
                return Passed_Constants.UNDEFINED;
            }
            
            switch (valueAttr)
            {
                // These attributes are graded from the limit blob by breakdown level, never from
                // Sample_Limits columns.
                case AttributeIndex.dotGain:
                case AttributeIndex.SpotColorToneValueIncrease:
                case AttributeIndex.MidToneSpread:
                case AttributeIndex.DeltaSpotColorToneValue:
                case AttributeIndex.ToneSpread:
                case AttributeIndex.DeltaDotGain:
                    return GetPassedForBreakdownLevelLimit();
                case AttributeIndex.dE00:
                    // dE00 and the IsoE densities are graded only when the standard measurement's
                    // sample has a breakdown level of at least 99.9. If the measurement or its
                    // sample is null, the lifted comparison is false and grading continues as
                    // usual.
                    if (limitAttributeColorDifference.GetStandardMeas(limitAttributeSlot)?.Sample?.BreakdownLevel < 99.9)
                    {
                        return Passed_Constants.UNDEFINED;
                    }
                    break;
                case AttributeIndex.DensityIsoE:
                case AttributeIndex.DeltaDensityIsoE:
                    if (limitAttributeColorDifference.GetStandardMeas(limitAttributeSlot)?.Sample?.BreakdownLevel < 99.9)
                    {
                        return Passed_Constants.UNDEFINED;
                    }
                    break;
            }

            // An attribute built with LimitBlob names but missing from the case list above would
            // reach the column reads below with a name that is not a column; this throw stops it
            // first.
            if (upperLimitAttr == "LimitBlob" || lowerLimitAttr == "LimitBlob")
            {
                throw new Exception($"Case {valueAttr} not correctly treated as breakdown level.");
            }

            // For DeltaGloss with all four cells filled, inner and outer equal within 1e-7 on both
            // sides means there is no borderline band, so a value inside the outer limits after
            // rounding is reported PASSED instead of BORDERLINE.
            bool gloss100Percent = false;
            if (valueAttr == AttributeIndex.DeltaGloss && lowerLimitAttr != null && lowerInnerLimitAttr != null
                                                       && upperLimitAttr != null && upperInnerLimitAttr != null
                                                       && !limitsRow.IsNull(lowerLimitAttr) && !limitsRow.IsNull(lowerInnerLimitAttr)
                                                       && !limitsRow.IsNull(upperLimitAttr) && !limitsRow.IsNull(upperInnerLimitAttr))
            {
                gloss100Percent = Math.Abs((double)(limitsRow[lowerLimitAttr]) - (double)(limitsRow[lowerInnerLimitAttr])) < 1e-07
                               && Math.Abs((double)(limitsRow[upperLimitAttr]) - (double)(limitsRow[upperInnerLimitAttr])) < 1e-07;
            }

            // Absolute limits test the magnitude. Example: upper 2.0 with no inner cell at 80 %
            // gives inner 1.6; a value of -1.7 becomes 1.7, misses the inner limit and is
            // BORDERLINE, while -2.1 is FAILED.
            if (IsAbsolute)
            {
                if (upperLimitAttr == null || limitsRow.IsNull(upperLimitAttr))
                {
                    return Passed_Constants.UNDEFINED;
                }
                colVal = Math.Abs(colVal);
                upperLimitValue = (double)limitsRow[upperLimitAttr];
                upperInnerLimitValue = GetInnerLimitValue(limitsRow, upperInnerLimitAttr, upperLimitValue);
                if (colVal <= upperInnerLimitValue)
                {
                    return Passed_Constants.PASSED;
                }

                // DeltaGloss is rounded only after the exact inner test has failed, so the inner
                // test always uses the unrounded value; the rounding also rewrites the cached
                // limit fields.
                if (valueAttr == AttributeIndex.DeltaGloss)
                {
                    colVal = GetDeltaGlossValues(colVal);
                }

                if (colVal <= upperLimitValue)
                {
                    if (gloss100Percent)
                    {
                        return Passed_Constants.PASSED;
                    }
                    return Passed_Constants.BORDERLINE;
                }
                return Passed_Constants.FAILED;
            }

            // Two-sided limits need both outer cells; a missing one makes the result UNDEFINED
            // even if the other side alone would decide it.
            if (lowerLimitAttr == null || limitsRow.IsNull(lowerLimitAttr) ||
                upperLimitAttr == null || limitsRow.IsNull(upperLimitAttr))
            {
                return Passed_Constants.UNDEFINED;
            }
            // The stored lower cell is negated into a signed bound, and its inner limit is derived
            // from the stored value before being negated as well. Example: stored lower 1.5 and
            // upper 2.0 with empty inner cells at 80 % give [-1.2, 1.6] inside [-1.5, 2.0]; a
            // value of -1.3 is BORDERLINE.
            lowerLimitValue = -(double)limitsRow[lowerLimitAttr];
            lowerInnerLimitValue = -GetInnerLimitValue(limitsRow, lowerInnerLimitAttr, -lowerLimitValue);
            upperLimitValue = (double)limitsRow[upperLimitAttr];
            upperInnerLimitValue = GetInnerLimitValue(limitsRow, upperInnerLimitAttr, upperLimitValue);
            if (colVal >= lowerInnerLimitValue && colVal <= upperInnerLimitValue)
            {
                return Passed_Constants.PASSED;
            }

            if (valueAttr == AttributeIndex.DeltaGloss)
            {
                colVal = GetDeltaGlossValues(colVal);
            }

            if (colVal >= lowerLimitValue && colVal <= upperLimitValue)
            {
                if (gloss100Percent)
                {
                    return Passed_Constants.PASSED;
                }
                return Passed_Constants.BORDERLINE;
            }

            return Passed_Constants.FAILED;
        }

        /// <summary>
        /// Rounds the value and both cached outer limits to one decimal with midpoints away from
        /// zero, so 1.25 becomes 1.3 and -1.25 becomes -1.3. The limit fields are changed in place,
        /// so UpperLimitValue, LowerLimitValue and the limit getters afterwards report the rounded
        /// limits.
        /// </summary>
        private double GetDeltaGlossValues(double doubleValue)
        {
            // For DeltaGloss we must round everyting to one decimal because of silly rounding of limits
            // sent from web util
            lowerLimitValue = Math.Round(lowerLimitValue, 1, MidpointRounding.AwayFromZero);
            upperLimitValue = Math.Round(upperLimitValue, 1, MidpointRounding.AwayFromZero);
            doubleValue = Math.Round(doubleValue, 1, MidpointRounding.AwayFromZero);
            return doubleValue;
        }

        /// <summary>
        /// Grades breakdown-level attributes with limits from the limit blob chosen by the
        /// standard's breakdown level. The graded value comes from the color-difference row for the
        /// slot saved by Calculate, not from the current container, although the container's number
        /// must already be non-NaN to get here.
        /// </summary>
        private IPassed GetPassedForBreakdownLevelLimit()
        {
            // Without a blob there are no breakdown limits to compare against.
            if (String.IsNullOrEmpty(limit.LimitBlob))
            {
                return Passed_Constants.UNDEFINED;
            }

            LimitBlob limitBlob = limit.GetLimitBlob();
            ColorDifferenceDS.ColorDifferenceRow cdRow = limitAttributeColorDifference.GetColorDifferenceRow(limitAttributeSlot);
            ISample sample = limitAttributeColorDifference.Standard;
            double breakdownLevel = sample.BreakdownLevel;
            // Breakdown levels outside 0.01 to 99.99 or a standard without Fulltone give UNDEFINED
            // and also blank the shown value, so ToString displays an empty string for it.
            if (breakdownLevel < 0.01 || breakdownLevel > 99.99 || sample.Fulltone == null)
            {
                DoubleValue = Double.NaN;
                StringValue = "";
                return Passed_Constants.UNDEFINED;
            }

            // When the standard's own print type is undefined, the Fulltone's print type is used;
            // Fulltone is known to be non-null at this point.
            ClassicPrintType printType = sample.GetPrintType();
            if (printType == ClassicPrintType.Undefined && sample.Fulltone != null)
            {
                printType = sample.Fulltone.GetPrintType();
            }

            // MidToneSpread is only graded at a breakdown level of exactly 50, compared with
            // FloatingPointExtensions.NotEqual; other levels give UNDEFINED here.
            if (valueAttr == AttributeIndex.MidToneSpread && FloatingPointExtensions.NotEqual(breakdownLevel, 50))
            {
                return Passed_Constants.UNDEFINED;
            }

            double attrVal;
            ICustomBreakdownLimit customBreakdownLimit;
            // Each branch first checks that the blob holds limits of its own kind and that the
            // print type fits, then reads its cell and asks the blob for the limit at this
            // breakdown level.
            if (valueAttr == AttributeIndex.dotGain || valueAttr == AttributeIndex.DeltaDotGain)
            {
                if (limitBlob.DotGainBreakdownLimits.Count <= 0)
                {
                    return Passed_Constants.UNDEFINED;
                }
                // Dot gain is not graded for spot colors, and the spot color tone value attributes
                // below are not graded for process colors.
                if (printType == ClassicPrintType.SpotColor)
                {
                    return Passed_Constants.UNDEFINED;
                }

                // A null row or null cell becomes NaN, which ends as UNDEFINED after the branches.
                attrVal = cdRow == null || cdRow.IsdotGainNull() ? Double.NaN : cdRow.dotGain;
                customBreakdownLimit = limitBlob.GetDotGainBreakdownLimit(breakdownLevel);
            }
            else if (valueAttr == AttributeIndex.SpotColorToneValueIncrease)
            {
                if (limitBlob.SpotColorToneValueIncreaseBreakdownLimits.Count <= 0)
                {
                    return Passed_Constants.UNDEFINED;
                }
                if (printType.IsProcessColor)
                {
                    return Passed_Constants.UNDEFINED;
                }

                attrVal = cdRow == null || cdRow.IsSpotColorToneValueIncreaseNull() ? Double.NaN : cdRow.SpotColorToneValueIncrease;
                customBreakdownLimit = limitBlob.GetSctviBreakdownLimit(breakdownLevel);
            }
            else if (valueAttr == AttributeIndex.ToneSpread)
            {
                // Unlike the other branches, ToneSpread also blanks the shown value when it cannot
                // be graded.
                if (limitBlob.ToneSpreadBreakdownLimits.Count <= 0)
                {
                    StringValue = "";
                    DoubleValue = Double.NaN;
                    return Passed_Constants.UNDEFINED;
                }
                if (!printType.IsForToneSpread)
                {
                    StringValue = "";
                    DoubleValue = Double.NaN;
                    return Passed_Constants.UNDEFINED;
                }

                attrVal = cdRow == null || cdRow.IsToneSpreadNull() ? Double.NaN : cdRow.ToneSpread;
                customBreakdownLimit = limitBlob.GetSpreadBreakdownLimit(breakdownLevel);
            }
            else if (valueAttr == AttributeIndex.DeltaSpotColorToneValue)
            {
                if (limitBlob.DeltaSpotColorToneValueBreakdownLimits.Count <= 0)
                {
                    return Passed_Constants.UNDEFINED;
                }
                if (printType.IsProcessColor)
                {
                    return Passed_Constants.UNDEFINED;
                }

                attrVal = cdRow == null || cdRow.IsDeltaSpotColorToneValueNull() ? Double.NaN : cdRow.DeltaSpotColorToneValue;
                customBreakdownLimit = limitBlob.GetDeltaSctvBreakdownLimit(breakdownLevel);
            }
            else if (valueAttr == AttributeIndex.MidToneSpread)
            {
                return Passed_Constants.UNDEFINED;
            }
            else
            {
                Log.DebugFormat("Invalid attribute index for breakdown limit: '{0}'", valueAttr);
                return Passed_Constants.UNDEFINED;
            }

            if (Double.IsNaN(attrVal))
            {
                return Passed_Constants.UNDEFINED;
            }
            // Inner bounds are checked first and all bounds are inclusive. Example: inner [-2, 2]
            // and outer [-4, 4] make 2 PASSED, 3 BORDERLINE and 4.5 FAILED.
            if (customBreakdownLimit.LowerInner <= attrVal && attrVal <= customBreakdownLimit.UpperInner)
            {
                return Passed_Constants.PASSED;
            }
            if (customBreakdownLimit.Lower <= attrVal && attrVal <= customBreakdownLimit.Upper)
            {
                return Passed_Constants.BORDERLINE;
            }
            return Passed_Constants.FAILED;
        }

        /// <summary>
        /// Limited attributes show the opaque color of the current verdict, rebuilt with FromArgb;
        /// unlimited ones show white whatever their value.
        /// </summary>
        public Color Color
        {
            get
            {
                if (IsLimited)
                {
                    return Color.FromArgb(Passed.ColorOpaque.A, Passed.ColorOpaque.R, Passed.ColorOpaque.G,
                        Passed.ColorOpaque.B);
                }
                else
                {
                    // White means no limit..
                    return Color.White;
                }
            }
        }

        public string[] AttributeNames => attributeNames;

        /// <summary>
        /// Sequence 0 asks for the whole value, which for a multi-angle instance means every angle,
        /// one per line.
        /// </summary>
        public string ToString(string formatString)
        {
            return ToString(formatString, 0);
        }

        /// <summary>
        /// Special attributes are formatted first, from the current default container, whatever
        /// multiAngleSequence says. Otherwise a single-angle instance shows StringValue when set
        /// and the number otherwise, and a multi-angle instance shows all angles for sequence 0 or
        /// the one angle whose MultiAngleIndex is sequence - 1.
        /// </summary>
        public string ToString(string formatString, int multiAngleSequence)
        {
            int angleIndex;

            // The three metamerism-based values get their light label in parentheses; a label that
            // was never set prints as nothing, giving for example "0.42 ()".
            if (valueAttr == AttributeIndex.IndexOfMetamerism1)
            {
                return DoubleValue.ToString(formatString) + " (" + metamerismLight1 + ")";
            }

            if (valueAttr == AttributeIndex.IndexOfMetamerism2)
            {
                return DoubleValue.ToString(formatString) + " (" + metamerismLight2 + ")";
            }

            if (valueAttr == AttributeIndex.ColorInconstancyIndex)
            {
                return DoubleValue.ToString(formatString) + " (" + colorInconstancyLight1 + ")";
            }

            if (valueAttr == AttributeIndex.DensityIsoT || valueAttr == AttributeIndex.Density_DIN ||
                valueAttr == AttributeIndex.DensityIsoE)
            {
                // A NaN density prints only the number's NaN text, without the CMYK text.
                if (Double.IsNaN(DoubleValue))
                {
                    return DoubleValue.ToString(formatString);
                }
                return DoubleValue.ToString(formatString) + " " + StringValue;
            }

            // Appends the limit's DefinedWavelength: value 98.5 with format "0.0" and wavelength
            // 550 gives "98.5% (550nm)".
            if (valueAttr == AttributeIndex.ColorStrengthLambdaUser)
            {
                return DoubleValue.ToString(formatString) + "% (" + limit.DefinedWavelength + "nm)";
            }

            // A null list means no multi-angle Calculate has run on this instance.
            if (multiAngleValues == null)
            {
                if (StringValue == null)
                {
                    return DoubleValue.ToString(formatString);
                }
                else
                {
                    return StringValue;
                }
            }

            // else - multi angle values

            if (multiAngleSequence == 0)
            {
                // Generate a multi angle string.
                bool first = true;
                StringBuilder val = new StringBuilder();
                // Containers appear in the order they were graded, one per line, each showing its
                // text or else its number; with a fixed limit.Angle the list has a single entry.
                // Example: 1.2, 0.8 and 1.5 with format "0.0" give those three numbers on three
                // lines.
                foreach (ValueContainer vc in multiAngleValues)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        val.Append('\n');
                    }

                    string s = vc.StringValue ?? vc.DoubleValue.ToString(formatString);
                    val.Append(s);
                }

                return val.ToString();
            }
            else
            {
                // multiAngleSequence is 1-based; a negative value is treated as the first angle.
                if (multiAngleSequence > 0)
                {
                    angleIndex = multiAngleSequence - 1;
                }
                else
                {
                    angleIndex = 0;
                }

                foreach (ValueContainer vc in multiAngleValues)
                {
                    if (vc.MultiAngleIndex == angleIndex)
                    {
                        return vc.StringValue ?? vc.DoubleValue.ToString(formatString);
                    }
                }

                // No container carries the requested index, for example when a fixed limit.Angle
                // graded only a different angle: Angle 3 tags its container 2, so sequence 1 finds
                // nothing.
                return "";
            }
        }

        public static string AttributeName(AttributeIndex index)
        {
            return LimitAttributeNames[(int)index];
        }

        /// <summary>
        /// Builds the translated "Limit &lt;name&gt;" literal and, when a limit is given and the
        /// name's group has parameters, appends their values from the limit row, joined by colons
        /// in parentheses. Empty parameter cells show as 1 here rather than 0 as in
        /// GetAttributeGroupName, giving for example "(2:1)".
        /// </summary>
        public static string GetTranslatedAttributeNameWithParameters(string attributeName, ILimit limit)
        {
            Literals l = Literals.Instance;

            // ReSharper disable once UseObjectOrCollectionInitializer
            StringBuilder val = new StringBuilder();
            val.Append(l.GetLiteral("Limit " + attributeName));
            // Names that belong to no group fall back to group 0 and so pick up group 0's
            // parameters.
            AttributeGroup attrGroup = GetAttributeGroupIndexForAttribute(attributeName);
            string[] parameters = attrGroup.GroupParameters;

            if (limit != null && parameters.Length != 0)
            {
                bool first = true;

                val.Append("(");

                foreach (string parameter in parameters)
                {
                    if (!first)
                    {
                        val.Append(":");
                    }
                    val.Append(GetAttributeAsString(limit, parameter, 1, "0.###"));

                    first = false;
                }
                val.Append(")");
            }

            return val.ToString();
        }

        /// <summary>
        /// Returns the first group whose ValueFields contain the exact name; a name found in
        /// several groups maps to the earliest one, and an unknown name gets group 0.
        /// </summary>
        public static AttributeGroup GetAttributeGroupIndexForAttribute(string attributeName)
        {
            foreach (AttributeGroup ag in AttributeGroup.AllAttributeGroups)
            {
                foreach (string valueField in ag.ValueFields)
                {
                    if (valueField == attributeName)
                    {
                        return ag;
                    }
                }
            }

            return AttributeGroup.GetAttributeGroup(0);   // Should not happen...
        }

        /// <summary>
        /// Matches on the group's Name exactly; an unknown name gets group 0 rather than null.
        /// </summary>
        public static AttributeGroup GetAttributeGroupForAttributeGroupName(string attributeGroupName)
        {
            foreach (AttributeGroup ag in AttributeGroup.AllAttributeGroups)
            {
                if (attributeGroupName == ag.Name)
                {
                    return ag;
                }
            }

            return AttributeGroup.GetAttributeGroup(0);   // Should not happen...
        }

        /// <summary>
        /// Maps a ColorDifference value name to the outer Sample_Limits columns that limit it:
        /// lower and upper for the two-sided attributes, the single outer column for the absolute
        /// ones. Inner columns are not included, and any other name, including graded ones such as
        /// DensityIsoE or the breakdown attributes, returns null, not an empty sequence. Each match
        /// builds a new Sample_LimitsDataTable only to read the typed column name.
        /// </summary>
        public static IEnumerable<string> FindSample_LimitsRowColumnNames(string fieldName)
        {
            if (fieldName == AttributeName(AttributeIndex.dE))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dE_CIELabColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dL))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lLColumn.ColumnName, dtLimit.uLColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.da))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.laColumn.ColumnName, dtLimit.uaColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.db))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lbColumn.ColumnName, dtLimit.ubColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dC))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lCColumn.ColumnName, dtLimit.uCColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dh))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lhColumn.ColumnName, dtLimit.uhColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dX))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lXColumn.ColumnName, dtLimit.uXColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dY))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lYColumn.ColumnName, dtLimit.uYColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dZ))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.lZColumn.ColumnName, dtLimit.uZColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dCMC))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dCMCColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dFMC2))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dFMC2Column.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dE_Hunter))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dE_HunterColumn.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dE94))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dE_94Column.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.dE00))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dE_2000Column.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.DIN6175_2))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dDIN6175_2Column.ColumnName };
            }

            if (fieldName == AttributeName(AttributeIndex.DIN6175_2_paintout))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new [] { dtLimit.dDIN6175_2_paintoutColumn.ColumnName };
            }
            if (fieldName == AttributeName(AttributeIndex.DeltaGloss))
            {
                Sample_LimitsDataTable dtLimit = new Sample_LimitsDataTable();
                return new[] { dtLimit.lGlossColumn.ColumnName, dtLimit.uGlossColumn.ColumnName };
            }

            return null;
        }

        /// <summary>
        /// Returns false for unlimited and absolute instances. Otherwise it gives the lower column
        /// name and the cached signed lower bound, which is 0 before GetPassed has read the limits
        /// and the negated stored value afterwards.
        /// </summary>
        public bool GetLowerLimit(out string attrName, out double attrValue)
        {
            attrName = null;
            attrValue = Double.NaN;

            if (!IsLimited || IsAbsolute)
            {
                return false;
            }

            attrName = lowerLimitAttr;
            attrValue = lowerLimitValue;

            return true;
        }

        /// <summary>
        /// Same rule as GetLowerLimit for the upper side; absolute instances report through
        /// GetAbsoluteLimit instead.
        /// </summary>
        public bool GetUpperLimit(out string attrName, out double attrValue)
        {
            attrName = null;
            attrValue = Double.NaN;

            if (!IsLimited || IsAbsolute)
            {
                return false;
            }

            attrName = upperLimitAttr;
            attrValue = upperLimitValue;

            return true;
        }

        /// <summary>
        /// Because IsAbsolute only checks the lower column, an unlimited instance also returns true
        /// here, with a null name and a value of 0, since GetPassed never reads limits for it.
        /// </summary>
        public bool GetAbsoluteLimit(out string attrName, out double attrValue)
        {
            attrName = null;
            attrValue = Double.NaN;

            if (!IsAbsolute)
            {
                return false;
            }

            attrName = upperLimitAttr;
            attrValue = upperLimitValue;

            return true;
        }

        /// <summary>
        /// Interval groups, delta types OPTIONAL_5, OPTIONAL_6 and OPTIONAL_7, are shown as three
        /// captions, each with a bracketed range; all other groups as their translated name with
        /// parameters, an equals sign and their values.
        /// </summary>
        public static string GetAttributeLimitDisplayName(ILimit limit, AttributeGroup attributeGroup)
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            StringBuilder ret = new StringBuilder();
            DELTA_TYPE deltaType = attributeGroup.DeltaType;

            if (IsMultipleLimit(deltaType))
            {
                // Interval limits have 3 page/sheets in their corresponding Excel
                string[] pageNames = new string[3];

                // The captions come from GetCaption for the three coordinates of each interval
                // type: L, a, b for OPTIONAL_5, L, C, h for OPTIONAL_6 and X, Y, Z for OPTIONAL_7.
                switch (deltaType)
                {
                    case DELTA_TYPE.OPTIONAL_5:
                        pageNames[0] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dL]);
                        pageNames[1] = GetCaption(LimitAttributeNames[(int)AttributeIndex.da]);
                        pageNames[2] = GetCaption(LimitAttributeNames[(int)AttributeIndex.db]);
                        break;
                    case DELTA_TYPE.OPTIONAL_6:
                        pageNames[0] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dL]);
                        pageNames[1] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dC]);
                        pageNames[2] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dh]);
                        break;
                    case DELTA_TYPE.OPTIONAL_7:
                        pageNames[0] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dX]);
                        pageNames[1] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dY]);
                        pageNames[2] = GetCaption(LimitAttributeNames[(int)AttributeIndex.dZ]);
                        break;
                }

                // The loop consumes four value fields per caption and shows the first and fourth
                // of each block: fields 0 and 3 for the first caption, 4 and 7 for the second, 8
                // and 11 for the third. Empty cells show as 0 and lower-limit columns appear
                // negated.
                string[] valueFields = attributeGroup.ValueFields;

                // Iterate both the interval limits and corresponding value fields.
                for (int valueFieldIndex = 0, pageNameIndex = 0;
                     pageNameIndex < pageNames.Length && valueFieldIndex < valueFields.Length;
                     pageNameIndex++)
                {
                    ret.Append(pageNames[pageNameIndex]);
                    ret.Append("[");
                    ret.Append(GetAttributeAsString(limit, valueFields[valueFieldIndex], 0, "0.###"));
                    ret.Append("…");
                    valueFieldIndex += 3;
                    ret.Append(GetAttributeAsString(limit, valueFields[valueFieldIndex++], 0, "0.###"));
                    ret.Append(pageNameIndex < pageNames.Length - 1 ? "], " : "]");
                }
            }
            else
            {
                // Group name and values are both built from the limit row; missing cells show as
                // 0.
                ret.Append(Literals.Instance.GetLiteral(GetAttributeGroupName(limit, attributeGroup)));
                ret.Append("=");
                ret.Append(GetAttributeGroupValues(limit, attributeGroup));
            }

            return ret.ToString();
        }

        /// <summary>
        /// Returns the group name alone for breakdown-level groups. Other groups append their
        /// parameter values, colon-separated in parentheses with empty cells shown as 0, for
        /// example "Name(2:1:1)"; a null or empty parameter list leaves the bare name.
        /// </summary>
        public static string GetAttributeGroupName(ILimit limit, AttributeGroup attributeGroup)
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            StringBuilder groupName = new StringBuilder();
            groupName.Append(attributeGroup.Name);

            if (attributeGroup.IsBreakdownLevelLimit())
            {
                return groupName.ToString();
            }

            string[] parameters = attributeGroup.GroupParameters;
            
            if (parameters != null && parameters.Length != 0)
            {
                groupName.Append("(");
                bool first = true;
                foreach (string parameter in parameters)
                {
                    if (!first)
                    {
                        groupName.Append(":");
                    }
                    first = false;
                    groupName.Append(GetAttributeAsString(limit, parameter, 0.0, "0.###"));
                }
                groupName.Append(")");
            }

            return groupName.ToString();
        }

        /// <summary>
        /// True for the three delta types whose values GetAttributeGroupValues joins as alternating
        /// ranges.
        /// </summary>
        private static bool IsIntervalLimit(DELTA_TYPE deltaType)
        {
            if (deltaType == DELTA_TYPE.OPTIONAL_5 ||
                deltaType == DELTA_TYPE.OPTIONAL_6 ||
                deltaType == DELTA_TYPE.OPTIONAL_7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same three delta types as IsIntervalLimit; GetAttributeLimitDisplayName uses it to
        /// switch to the per-coordinate layout.
        /// </summary>
        private static bool IsMultipleLimit(DELTA_TYPE deltaType)
        {
            if (deltaType == DELTA_TYPE.OPTIONAL_5 ||
                deltaType == DELTA_TYPE.OPTIONAL_6 ||
                deltaType == DELTA_TYPE.OPTIONAL_7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Breakdown-level groups list one " level% [lower:upper] |" entry per blob limit,
        /// formatted with N0 and N1 in the current culture, and the trailing " |" is removed: two
        /// limits give " 25% [1.0:2.0] | 50% [1.5:3.0]". Other groups list their outer value fields
        /// only.
        /// </summary>
        public static string GetAttributeGroupValues(ILimit limit, AttributeGroup attributeGroup)
        {
            StringBuilder groupValues = new StringBuilder();
            string[] valueFields = attributeGroup.ValueFields;

            DELTA_TYPE deltaType = attributeGroup.DeltaType;

            if (attributeGroup.IsBreakdownLevelLimit())
            {
                foreach (ICustomBreakdownLimit customBreakdownLimit in limit.GetLimitBlob().GetBreakdownLimits(attributeGroup.DeltaType))
                {
                    groupValues.AppendFormat(" {0:N0}% [{1:N1}:{2:N1}] |",
                        customBreakdownLimit.Breakdownlevel, customBreakdownLimit.Lower, customBreakdownLimit.Upper);
                }
                groupValues.Remove(groupValues.Length - 2, 2);
                return groupValues.ToString();
            }
            bool isIntervalLimit = IsIntervalLimit(deltaType);

            if (valueFields.Length != 0)
            {
                int valueFieldCount = 0;
                // Iterate through value fields. Every other (under assumtion of help texts) 
                // should be shown as lower:upper.
                foreach (string valueField in valueFields)
                {
                    // Inner fields are skipped, so only outer values are counted and joined. For
                    // interval groups the separator follows the count: '…' after an odd number of
                    // values and ';' after an even number, giving "a…b;c…d"; other groups give
                    // "a:b:c".
                    if (!LimitImpl.IsInnerLimit(valueField))
                    {
                        // Force AP5001104 CIE 2000 "1.00000;0.10000" do display as 1...0.1:0.1
                        if (isIntervalLimit)
                        {
                            if (valueFieldCount > 0)
                            {
                                groupValues.Append(valueFieldCount % 2 == 0 ? ";" : "…");
                            }
                        }
                        else if (valueFieldCount > 0)
                        {
                            groupValues.Append(":");
                        }

                        groupValues.Append(GetAttributeAsString(limit, valueField, 0.0, "0.###"));
                        valueFieldCount++;
                    }
                }
            }

            return groupValues.ToString();
        }

        /// <summary>
        /// Formats one limit cell for display. The LimitBlob placeholder shows as {...}, an empty
        /// cell uses defaultValue, and lower-limit columns are negated, so a stored 1.5 shows as
        /// -1.5 with format 0.###. Any exception, such as an unknown column name or a cell that is
        /// not a double, yields an empty string.
        /// </summary>
        public static string GetAttributeAsString(ILimit limit, string attr, double defaultValue, string format)
        {
            try
            {
                if ("LimitBlob" == attr)
                {
                    return "{...}";
                }
                double value = defaultValue;
                if (!limit.Sample_LimitsRow.IsNull(attr))
                {
                    value = (double)limit.Sample_LimitsRow[attr];
                }
                if (LimitImpl.IsLowerLimit(attr))
                {
                    // we want lower limit positive in presentation.
                    value = -value;
                }
                return value.ToString(format);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Looks up the translation key "Delta " followed by the name.
        /// </summary>
        public static string GetCaption(string name)
        {
            return Literals.Instance.GetLiteral("Delta " + name);
        }

        /// <summary>
        /// A returned string equal to the key is taken to mean no description exists, and the
        /// caption is used instead.
        /// </summary>
        public static string GetDescription(string name)
        {
            string key = "DeltaDescription " + name;
            string ret = Literals.Instance.GetLiteral(key);
            if (ret == key)
            {
                ret = GetCaption(name);
            }
            return ret;
        }

		/// <summary>
		/// Built on first use by GetLimitAttributeNameForColorCoordinateName and kept for the rest
		/// of the process.
		/// </summary>
		static Hashtable limitAttributeNameForColorCoordinateNameTable;

		/// <summary>
		/// Maps the eight color coordinate names L, a, b, C, h, X, Y and Z to the matching delta
		/// value names; any other name returns null, since a Hashtable indexer gives null for a
		/// missing key.
		/// </summary>
		public static string GetLimitAttributeNameForColorCoordinateName(string colorCoordinate)
		{
			if (limitAttributeNameForColorCoordinateNameTable == null)
			{
				limitAttributeNameForColorCoordinateNameTable = new Hashtable();
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.h)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.X)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dX);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dY);
				limitAttributeNameForColorCoordinateNameTable[ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Z)] = LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dZ);
			}

			return (string)limitAttributeNameForColorCoordinateNameTable[colorCoordinate];
		}
		
    }
}
