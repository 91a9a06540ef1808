/*
 * Holds display metadata for attribute types, keyed by Guid OIDs, and builds attribute definition
 * DTOs from it. A private table pairs each known OID with its group, data type, default decimal
 * places, preview column, parameter names and default limit values. ToAttributeDefinitionDtos
 * walks a fixed list of OIDs. For each one it joins the table entry with a display name and
 * description taken from AttributeTypeCore or EvaluationAttributeTypeEnum. The other public
 * members read single table entries through LookupAttributeDetails, which throws ArgumentException
 * for an OID the table lacks. The table is built once, before the class is first used, and nothing
 * here writes to it afterwards, so every method reads the same shared entries.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// The class keeps no per-call state, and all of its data sits in the static table.
/// IsDefinedAttribute is the only member that tests an OID without throwing, so callers unsure of
/// an OID should check it before calling GetAttributeDetails or GetdefaultDecimalPlaces, which both
/// throw ArgumentException on a miss. Display text and descriptions come from the two enums rather
/// than from the table, so the table and the enums must both know an OID before
/// ToAttributeDefinitionDtos can succeed for it.
/// </summary>
public static class AttributeMapper
{

    #region All attributes ...

    /// <summary>
    /// Entries are written with indexer syntax, so an OID repeated in this initializer replaces the
    /// earlier entry instead of throwing. Each AttributeTypeCore entry is built from the core value
    /// itself, so its TypeOid matches its key. The eight EvaluationAttributeTypeEnum entries
    /// (DeltaLab, DeltaLch, DeltaXyz and the five Measurement ones) pass the raw OID, which leaves
    /// AttribType null. The order of entries here has no effect on results, because the table is
    /// only read by key.
    /// </summary>
    private static readonly Dictionary<Guid, AttributeDetails> AllAtributes = new()
    {
        // Colibri attributes in 'EvaluationAttributeTypeEnum'
        [EvaluationAttributeTypeEnum.DeltaLab.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.DeltaLab.AttributeOid, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, null, null),
        [EvaluationAttributeTypeEnum.DeltaLch.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.DeltaLch.AttributeOid, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, null, null),
        [EvaluationAttributeTypeEnum.DeltaXyz.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.DeltaXyz.AttributeOid, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, null, null),

        // Colibri attributes in 'AttributeTypeCore'
        [AttributeTypeCore.DeltaL.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaL, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2,  6),
        [AttributeTypeCore.DeltaA.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaA, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2,  7),
        [AttributeTypeCore.DeltaB.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaB, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2,  8),
        [AttributeTypeCore.DeltaC.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaC, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaH.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaH, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null, false, null, null),
        [AttributeTypeCore.DeltaX.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaX, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaY.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaY, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaZ.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaZ, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaLowercaseX.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaLowercaseX, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaLowercaseY.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaLowercaseY, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE94DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE94DeltaE, ["kl", "kc", "kh"], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null, false, null, null),
        [AttributeTypeCore.DeltaE2000DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE2000DeltaE, ["kl", "kc", "kh"], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, 9, false, null, null),
        [AttributeTypeCore.DeltaE99DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE99DeltaE, ["kE99", "kCH"], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null, false, null, null),
        [AttributeTypeCore.DeltaEHunterDeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaEHunterDeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null, false, null, null),
        [AttributeTypeCore.DeltaEHunterDeltaL.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaEHunterDeltaL, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaEHunterDeltaA.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaEHunterDeltaA, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaEHunterDeltaB.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaEHunterDeltaB, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaECmc.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaECmc, ["l", "c"], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null, false, null, null),
        [AttributeTypeCore.DeltaLCmc.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaLCmc, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaCCmc.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaCCmc, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaHCmc.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaHCmc, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE2000DeltaLPrime.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE2000DeltaLPrime, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE2000DeltaCPrime.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE2000DeltaCPrime, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE2000DeltaHPrime.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE2000DeltaHPrime, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE94DeltaL.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE94DeltaL, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE94DeltaC.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE94DeltaC, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE94DeltaH.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE94DeltaH, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE99DeltaL.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE99DeltaL, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE99DeltaA.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE99DeltaA, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE99DeltaB.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE99DeltaB, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE99DeltaC.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE99DeltaC, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaE99DeltaH.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaE99DeltaH, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.MetamerismIndex1.AttributeOid] = new AttributeDetails(AttributeTypeCore.MetamerismIndex1, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.MetamerismIndex2.AttributeOid] = new AttributeDetails(AttributeTypeCore.MetamerismIndex2, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.MetamerismIndex3.AttributeOid] = new AttributeDetails(AttributeTypeCore.MetamerismIndex3, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaGloss.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaGloss, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.CorrelatedHazeAstmD1003Rev11E1.AttributeOid] = new AttributeDetails(AttributeTypeCore.CorrelatedHazeAstmD1003Rev11E1, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaCorrelatedHazeAstmD1003Rev11E1.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaCorrelatedHazeAstmD1003Rev11E1, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaWhitenessAstmE313Rev96.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaWhitenessAstmE313Rev96, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.GreyScaleIso105A05.AttributeOid] = new AttributeDetails(AttributeTypeCore.GreyScaleIso105A05, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StainingScaleRatingIso105A04.AttributeOid] = new AttributeDetails(AttributeTypeCore.StainingScaleRatingIso105A04, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaEFmc2.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaEFmc2, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.DeltaDin6175Part2.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaDin6175Part2, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.MaxMeasurementDeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.MaxMeasurementDeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageSampleDeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageSampleDeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaECmc.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaECmc, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaE94DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaE94DeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaE2000DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaE2000DeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaE99DeltaE.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaE99DeltaE, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaH.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaH, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaX.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaX, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageDeltaY.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageDeltaY, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageMetamerismIndex1.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageMetamerismIndex1, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageMetamerismIndex2.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageMetamerismIndex2, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageGloss.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageGloss, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AverageWhitenessAstmE313Rev96.AttributeOid] = new AttributeDetails(AttributeTypeCore.AverageWhitenessAstmE313Rev96, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.LAssessment.AttributeOid] = new AttributeDetails(AttributeTypeCore.LAssessment, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.CAssessment.AttributeOid] = new AttributeDetails(AttributeTypeCore.CAssessment, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.HAssessmentBase.AttributeOid] = new AttributeDetails(AttributeTypeCore.HAssessmentBase, [], AttributeGroupTypeEnum.ColorDifference, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.L.AttributeOid] = new AttributeDetails(AttributeTypeCore.L, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.A.AttributeOid] = new AttributeDetails(AttributeTypeCore.A, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.B.AttributeOid] = new AttributeDetails(AttributeTypeCore.B, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.C.AttributeOid] = new AttributeDetails(AttributeTypeCore.C, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.H.AttributeOid] = new AttributeDetails(AttributeTypeCore.H, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.X.AttributeOid] = new AttributeDetails(AttributeTypeCore.X, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.Y.AttributeOid] = new AttributeDetails(AttributeTypeCore.Y, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.Z.AttributeOid] = new AttributeDetails(AttributeTypeCore.Z, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.NormalizedX.AttributeOid] = new AttributeDetails(AttributeTypeCore.NormalizedX, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.NormalizedY.AttributeOid] = new AttributeDetails(AttributeTypeCore.NormalizedY, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.HunterL.AttributeOid] = new AttributeDetails(AttributeTypeCore.HunterL, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.HunterA.AttributeOid] = new AttributeDetails(AttributeTypeCore.HunterA, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.HunterB.AttributeOid] = new AttributeDetails(AttributeTypeCore.HunterB, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StandardRgbValueR.AttributeOid] = new AttributeDetails(AttributeTypeCore.StandardRgbValueR, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StandardRgbValueG.AttributeOid] = new AttributeDetails(AttributeTypeCore.StandardRgbValueG, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StandardRgbValueB.AttributeOid] = new AttributeDetails(AttributeTypeCore.StandardRgbValueB, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.Lrv.AttributeOid] = new AttributeDetails(AttributeTypeCore.Lrv, [], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.ColorInconstancyValue.AttributeOid] = new AttributeDetails(AttributeTypeCore.ColorInconstancyValue, ["Illuminant"], AttributeGroupTypeEnum.ColorCoordinate, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.MfxIndex.AttributeOid] = new AttributeDetails(AttributeTypeCore.MfxIndex, [], AttributeGroupTypeEnum.Index, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.FlopIndex.AttributeOid] = new AttributeDetails(AttributeTypeCore.FlopIndex, [], AttributeGroupTypeEnum.Index, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AttrYellownessAstmD1925Rev70.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrYellownessAstmD1925Rev70, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AttrYellownessAstmD1925Rev73.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrYellownessAstmD1925Rev73, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AttrYellownessAstmE313Rev05.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrYellownessAstmE313Rev05, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AttrYellownessAstmE313Rev15.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrYellownessAstmE313Rev15, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AttrYellownessAstmE313Rev73.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrYellownessAstmE313Rev73, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.AttrYellownessAstmE313Rev96.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrYellownessAstmE313Rev96, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.TintIndexAstmE313Rev05.AttributeOid] = new AttributeDetails(AttributeTypeCore.TintIndexAstmE313Rev05, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.JetnessMy.AttributeOid] = new AttributeDetails(AttributeTypeCore.JetnessMy, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.JetnessMc.AttributeOid] = new AttributeDetails(AttributeTypeCore.JetnessMc, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.JetnessDm.AttributeOid] = new AttributeDetails(AttributeTypeCore.JetnessDm, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.JetnessVerbalDmUndertoneAssessment.AttributeOid] = new AttributeDetails(AttributeTypeCore.JetnessVerbalDmUndertoneAssessment, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.WhitenessBerger.AttributeOid] = new AttributeDetails(AttributeTypeCore.WhitenessBerger, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.WhitenessAstmE313Rev96.AttributeOid] = new AttributeDetails(AttributeTypeCore.WhitenessAstmE313Rev96, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.SolvotiaColorScaleDisplayString.AttributeOid] = new AttributeDetails(AttributeTypeCore.SolvotiaColorScaleDisplayString, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 4, null),
        [AttributeTypeCore.AlphaColorScaleDisplayString.AttributeOid] = new AttributeDetails(AttributeTypeCore.AlphaColorScaleDisplayString, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 4, null),
        [AttributeTypeCore.AttrBrightnessIso2470.AttributeOid] = new AttributeDetails(AttributeTypeCore.AttrBrightnessIso2470, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.Din55980.AttributeOid] = new AttributeDetails(AttributeTypeCore.Din55980, [], AttributeGroupTypeEnum.WhitenessYellowness, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.Contrast.AttributeOid] = new AttributeDetails(AttributeTypeCore.Contrast, [], AttributeGroupTypeEnum.TransparencyAndContrast, AttributeDataTypeEnum.Numeric, 2, null ),
        [AttributeTypeCore.Opacity.AttributeOid] = new AttributeDetails(AttributeTypeCore.Opacity, [], AttributeGroupTypeEnum.TransparencyAndContrast, AttributeDataTypeEnum.Numeric, 2, null ),
        [AttributeTypeCore.Transparency.AttributeOid] = new AttributeDetails(AttributeTypeCore.Transparency, [], AttributeGroupTypeEnum.TransparencyAndContrast, AttributeDataTypeEnum.Numeric, 2, null ),
        [AttributeTypeCore.DeltaContrast.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaContrast, [], AttributeGroupTypeEnum.TransparencyAndContrast, AttributeDataTypeEnum.Numeric, 2, null ),
        [AttributeTypeCore.DeltaTransparency.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaTransparency, [], AttributeGroupTypeEnum.TransparencyAndContrast, AttributeDataTypeEnum.Numeric, 2, null ),
        [AttributeTypeCore.DeltaOpacity.AttributeOid] = new AttributeDetails(AttributeTypeCore.DeltaOpacity, [], AttributeGroupTypeEnum.TransparencyAndContrast, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.ColorPreview.AttributeOid] = new AttributeDetails(AttributeTypeCore.ColorPreview, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.TargetName.AttributeOid] = new AttributeDetails(AttributeTypeCore.TargetName, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.SampleName.AttributeOid] = new AttributeDetails(AttributeTypeCore.SampleName, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, 2),
        [AttributeTypeCore.MeasurementPoints.AttributeOid] = new AttributeDetails(AttributeTypeCore.MeasurementPoints, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.JobSequenceNumber.AttributeOid] = new AttributeDetails(AttributeTypeCore.JobSequenceNumber, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.ParameterAspecularAngle.AttributeOid] = new AttributeDetails(AttributeTypeCore.ParameterAspecularAngle, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.Thickness.AttributeOid] = new AttributeDetails(AttributeTypeCore.Thickness, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.SampleConcentration.AttributeOid] = new AttributeDetails(AttributeTypeCore.SampleConcentration, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.IlluminantObserverDisplayString.AttributeOid] = new AttributeDetails(AttributeTypeCore.IlluminantObserverDisplayString, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, 3),
        [AttributeTypeCore.JobId.AttributeOid] = new AttributeDetails(AttributeTypeCore.JobId, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.JobName.AttributeOid] = new AttributeDetails(AttributeTypeCore.JobName, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.User.AttributeOid] = new AttributeDetails(AttributeTypeCore.User, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.CreationDate.AttributeOid] = new AttributeDetails(AttributeTypeCore.CreationDate, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.ConditionDisplayString.AttributeOid] = new AttributeDetails(AttributeTypeCore.ConditionDisplayString, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.SampleMemo.AttributeOid] = new AttributeDetails(AttributeTypeCore.SampleMemo, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.SurfaceTemperature.AttributeOid] = new AttributeDetails(AttributeTypeCore.SurfaceTemperature, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.Numeric, 1, null),
        [AttributeTypeCore.AmbientTemperature.AttributeOid] = new AttributeDetails(AttributeTypeCore.AmbientTemperature, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.Numeric, 1, null),
        [AttributeTypeCore.Geometry.AttributeOid] = new AttributeDetails(AttributeTypeCore.Geometry, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.SpecularComponent.AttributeOid] = new AttributeDetails(AttributeTypeCore.SpecularComponent, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.Instrument.AttributeOid] = new AttributeDetails(AttributeTypeCore.Instrument, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.InstrumentSerialNumber.AttributeOid] = new AttributeDetails(AttributeTypeCore.InstrumentSerialNumber, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.Aperture.AttributeOid] = new AttributeDetails(AttributeTypeCore.Aperture, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.Resolution.AttributeOid] = new AttributeDetails(AttributeTypeCore.Resolution, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.Filter.AttributeOid] = new AttributeDetails(AttributeTypeCore.Filter, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [AttributeTypeCore.Gloss.AttributeOid] = new AttributeDetails(AttributeTypeCore.Gloss, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [EvaluationAttributeTypeEnum.MeasurementPreview.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.MeasurementPreview.AttributeOid, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.Bool, null, 0),
        [EvaluationAttributeTypeEnum.MeasurementIndex.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.MeasurementIndex.AttributeOid, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, 0, 1),
        [EvaluationAttributeTypeEnum.MeasurementType.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.MeasurementType.AttributeOid, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, null),
        [EvaluationAttributeTypeEnum.MeasurementPassFail.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.MeasurementPassFail.AttributeOid, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, 4),
        [EvaluationAttributeTypeEnum.MeasurementDate.AttributeOid] = new AttributeDetails(EvaluationAttributeTypeEnum.MeasurementDate.AttributeOid, [], AttributeGroupTypeEnum.Info, AttributeDataTypeEnum.String, null, 5),
        [AttributeTypeCore.StrengthIso787Dash26ColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthIso787Dash26ColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthIso787Dash26DeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthIso787Dash26DeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthIso787Dash26CorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthIso787Dash26CorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthDin55986ColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthDin55986ColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthDin55986DeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthDin55986DeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthDin55986CorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthDin55986CorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthRalletecColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthRalletecColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthRalletecDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthRalletecDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthRalletecCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthRalletecCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxWavelength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxWavelength, ["Wavelength"], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaUserColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaUserColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaUserDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaUserDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaUserCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaUserCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthXColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthXColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthXDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthXDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthXCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthXCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthYColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthYColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthYDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthYDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthYCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthYCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthZColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthZColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthZDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthZDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthZCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthZCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.ColorDepthCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.ColorDepthCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthSumColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthSumColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthSumDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthSumDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthSumCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthSumCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthWsumColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthWsumColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthWsumDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthWsumDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthWsumCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthWsumCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthIso787Dash26WhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthIso787Dash26WhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthIso787Dash26DeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthIso787Dash26DeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthIso787Dash26WhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthIso787Dash26WhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthDin55986WhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthDin55986WhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthDin55986DeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthDin55986DeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthDin55986WhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthDin55986WhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthRalletecWhitebaseColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthRalletecWhitebaseColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthRalletecWhitebaseDeltaColorStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthRalletecWhitebaseDeltaColorStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthRalletecWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthRalletecWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaMaxWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaMaxWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaUserWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaUserWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaUserDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaUserDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthLambdaUserWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthLambdaUserWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthXWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthXWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthXDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthXDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthXWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthXWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthYWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthYWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthYDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthYDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthYWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthYWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthZWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthZWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthZDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthZDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthZWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthZWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthSumWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthSumWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthSumDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthSumDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthSumWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthSumWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthWsumWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthWsumWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthWsumDeltaWhitebaseStrength.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthWsumDeltaWhitebaseStrength, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
        [AttributeTypeCore.StrengthWsumWhitebaseCorrectionFactor.AttributeOid] = new AttributeDetails(AttributeTypeCore.StrengthWsumWhitebaseCorrectionFactor, [], AttributeGroupTypeEnum.StrengthDepth, AttributeDataTypeEnum.Numeric, 2, null),
    };

    #endregion

    #region Functions to acces dictionary ...

    /// <summary>
    /// Returns definitions in exactly the order written below, which is the order callers see,
    /// independent of the table's layout. Every call builds a new list and repeats every lookup.
    /// Each element costs one table lookup plus up to two enum lookups for name and description. An
    /// OID missing from the table throws ArgumentException, and one unknown to both enums throws
    /// ArgumentOutOfRangeException. Either way the whole call fails and no partial list is
    /// returned. Adding an attribute therefore needs a table entry, a line here and a matching enum
    /// value.
    /// </summary>
    public static IReadOnlyList<AttributeDefinitionDto> ToAttributeDefinitionDtos()
    {
        // Only the three Delta entries from EvaluationAttributeTypeEnum pass linked OIDs, read
        // from their own LinkedAttributeTypeOids, and every other element gets null.
        // MeasurementIndex is the only element marked mandatory. The Measurement elements appear
        // here as Date, Index, PassFail, Preview, Type, which is not their order in the table.
        // Only this order reaches callers.
        return [
            // Colibri attributes in 'EvaluationAttributeTypeEnum'
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.DeltaLab.AttributeOid, linkedAttributeTypeOids: EvaluationAttributeTypeEnum.DeltaLab.LinkedAttributeTypeOids),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.DeltaLch.AttributeOid, linkedAttributeTypeOids: EvaluationAttributeTypeEnum.DeltaLch.LinkedAttributeTypeOids),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.DeltaXyz.AttributeOid, linkedAttributeTypeOids: EvaluationAttributeTypeEnum.DeltaXyz.LinkedAttributeTypeOids),

            // Colibri attributes in 'AttributeTypeCore'
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaL.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaA.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaB.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaC.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaH.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaX.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaY.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaZ.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaLowercaseX.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaLowercaseY.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE94DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE2000DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE99DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaEHunterDeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaEHunterDeltaL.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaEHunterDeltaA.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaEHunterDeltaB.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaECmc.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaLCmc.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaCCmc.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaHCmc.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE2000DeltaLPrime.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE2000DeltaCPrime.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE2000DeltaHPrime.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE94DeltaL.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE94DeltaC.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE94DeltaH.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE99DeltaL.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE99DeltaA.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE99DeltaB.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE99DeltaC.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaE99DeltaH.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.MetamerismIndex1.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.MetamerismIndex2.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.MetamerismIndex3.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaGloss.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.CorrelatedHazeAstmD1003Rev11E1.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaCorrelatedHazeAstmD1003Rev11E1.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaWhitenessAstmE313Rev96.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.GreyScaleIso105A05.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StainingScaleRatingIso105A04.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaEFmc2.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaDin6175Part2.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.MaxMeasurementDeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageSampleDeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaECmc.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaE94DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaE2000DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaE99DeltaE.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaH.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaX.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageDeltaY.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageMetamerismIndex1.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageMetamerismIndex2.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageGloss.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AverageWhitenessAstmE313Rev96.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.LAssessment.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.CAssessment.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.HAssessmentBase.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.L.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.A.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.B.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.C.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.H.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.X.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Y.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Z.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.NormalizedX.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.NormalizedY.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.HunterL.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.HunterA.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.HunterB.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StandardRgbValueR.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StandardRgbValueG.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StandardRgbValueB.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Lrv.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.ColorInconstancyValue.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.MfxIndex.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.FlopIndex.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrYellownessAstmD1925Rev70.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrYellownessAstmD1925Rev73.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrYellownessAstmE313Rev05.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrYellownessAstmE313Rev15.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrYellownessAstmE313Rev73.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrYellownessAstmE313Rev96.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.TintIndexAstmE313Rev05.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JetnessMy.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JetnessMc.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JetnessDm.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JetnessVerbalDmUndertoneAssessment.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.WhitenessBerger.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.WhitenessAstmE313Rev96.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.SolvotiaColorScaleDisplayString.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AlphaColorScaleDisplayString.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AttrBrightnessIso2470.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Din55980.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Contrast.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Opacity.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Transparency.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaContrast.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaTransparency.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.DeltaOpacity.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.TargetName.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.SampleName.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.MeasurementPoints.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JobSequenceNumber.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.ParameterAspecularAngle.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Thickness.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.SampleConcentration.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.IlluminantObserverDisplayString.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JobId.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.JobName.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.User.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.CreationDate.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.ConditionDisplayString.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.SampleMemo.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.SurfaceTemperature.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.AmbientTemperature.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Geometry.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.SpecularComponent.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Instrument.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.InstrumentSerialNumber.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Aperture.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Resolution.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Filter.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.Gloss.AttributeOid),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.MeasurementDate.AttributeOid),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.MeasurementIndex.AttributeOid, isMandatory: true),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.MeasurementPassFail.AttributeOid),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.MeasurementPreview.AttributeOid),
            ToAttributeDefinitionDto(EvaluationAttributeTypeEnum.MeasurementType.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthIso787Dash26ColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthIso787Dash26DeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthIso787Dash26CorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthDin55986ColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthDin55986DeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthDin55986CorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthRalletecColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthRalletecDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthRalletecCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxWavelength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaUserColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaUserDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaUserCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthXColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthXDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthXCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthYColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthYDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthYCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthZColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthZDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthZCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.ColorDepthCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthSumColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthSumDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthSumCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthWsumColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthWsumDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthWsumCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthIso787Dash26WhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthIso787Dash26DeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthIso787Dash26WhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthDin55986WhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthDin55986DeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthDin55986WhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthRalletecWhitebaseColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthRalletecWhitebaseDeltaColorStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthRalletecWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaMaxWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaUserWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaUserDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthLambdaUserWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthXWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthXDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthXWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthYWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthYDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthYWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthZWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthZDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthZWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthSumWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthSumDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthSumWhitebaseCorrectionFactor.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthWsumWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthWsumDeltaWhitebaseStrength.AttributeOid),
            ToAttributeDefinitionDto(AttributeTypeCore.StrengthWsumWhitebaseCorrectionFactor.AttributeOid),
        ];
    }

    /// <summary>
    /// Resolves a name by trying AttributeTypeCore first and EvaluationAttributeTypeEnum second.
    /// The table is not consulted, so an OID known to either enum gets a name even when
    /// IsDefinedAttribute returns false for it. It is called once per element while building
    /// definitions, and it is public for callers that need only the label.
    /// </summary>
    public static string GetAttributeDisplayText(Guid attributeTypeOid)
    {
        // Because the core lookup runs first, an OID resolvable by both enums returns the core
        // DisplayName and the second lookup is never reached.
        if (AttributeTypeCore.TryGetFromAttributeOid(attributeTypeOid, out AttributeTypeCore attributeTypeCore))
        {
            // The name comes straight from the core value, with no formatting or fallback applied
            // here.
            return attributeTypeCore.DisplayName;
        }

        // Runs only when the core lookup failed, so this branch covers the OIDs the core type does
        // not recognise.
        if (EvaluationAttributeTypeEnum.TryGetFromAttributeOid(attributeTypeOid, out EvaluationAttributeTypeEnum evaluationAttributeType))
        {
            return evaluationAttributeType.DisplayName;
        }

        // Reached only when neither enum knows the OID. The exception carries the OID as its
        // actual value, and the null message leaves the framework's default text.
        // ArgumentOutOfRangeException derives from ArgumentException, so a caller catching
        // ArgumentException handles both this failure and the one from LookupAttributeDetails.
        throw new ArgumentOutOfRangeException(nameof(attributeTypeOid), attributeTypeOid, null);
    }

    /// <summary>
    /// Uses the same two-step lookup order as GetAttributeDisplayText, but reads differently named
    /// members. Core values supply ToolTip, and EvaluationAttributeTypeEnum values supply
    /// Description. The returned text therefore comes from one of two sources depending on which
    /// enum matched.
    /// </summary>
    public static string GetAttributeDescription(Guid attributeTypeOid)
    {
        // As with the display name, a core match wins, and the evaluation enum is tried only after
        // this lookup fails.
        if (AttributeTypeCore.TryGetFromAttributeOid(attributeTypeOid, out AttributeTypeCore attributeTypeCore))
        {
            // For core types, the ToolTip text serves as the description that reaches the DTO.
            return attributeTypeCore.ToolTip;
        }

        if (EvaluationAttributeTypeEnum.TryGetFromAttributeOid(attributeTypeOid, out EvaluationAttributeTypeEnum evaluationAttributeType))
        {
            // For evaluation attribute types, the enum's own Description is returned unchanged.
            return evaluationAttributeType.Description;
        }

        // Same failure as in GetAttributeDisplayText: an OID unknown to both enums throws
        // ArgumentOutOfRangeException with the OID as the actual value.
        throw new ArgumentOutOfRangeException(nameof(attributeTypeOid), attributeTypeOid, null);
    }

    /// <summary>
    /// Joins one table entry with the enum-derived name and description. The table lookup runs
    /// first, so an OID missing from the table throws ArgumentException before any name lookup
    /// happens. linkedAttributeTypeOids (default null) and isMandatory (default false) come from
    /// the caller, because the record has no fields for them. Every other value in the DTO comes
    /// from the table or the enums.
    /// </summary>
    private static AttributeDefinitionDto ToAttributeDefinitionDto(Guid attributeOid, Guid[]? linkedAttributeTypeOids = null, bool isMandatory = false)
    {
        // Looked up once and reused for every table-sourced argument below, so the DTO reflects a
        // single entry.
        var attributeDetails = LookupAttributeDetails(attributeOid);
        
        // Arguments are positional and must follow the DTO constructor's order. Example for
        // DeltaL: group ColorDifference, Numeric, 2 decimals, preview column 6, no parameter
        // names, no linked OIDs, not mandatory, lower limits shown, and limits -1.0, -0.9, 0.9 and
        // 1.0. For DeltaE2000DeltaE the same path gives preview column 9, parameters kl, kc and
        // kh, lower limits hidden and both null, and upper limits 0.9 and 1.0. ParamNames is
        // passed as the array held in the table.
        return new AttributeDefinitionDto(attributeOid, 
            GetAttributeDisplayText(attributeOid), 
            GetAttributeDescription(attributeOid), 
            attributeDetails.AttribGroupType, 
            attributeDetails.AttribDataType, 
            attributeDetails.DefaultDecimalPlaces, 
            attributeDetails.DefaultPreviewColumnIndex,
            attributeDetails.ParamNames, 
            linkedAttributeTypeOids,
            isMandatory,
            attributeDetails.ShowLowerLimits,
            attributeDetails.DefaultLowerOuterValue,
            attributeDetails.DefaultLowerInnerValue,
            attributeDetails.DefaultUpperInnerValue,
            attributeDetails.DefaultUpperOuterValue);
    }

    /// <summary>
    /// Reads the table's default decimal places. Most numeric entries give 2. The two color-scale
    /// display strings give 4, SurfaceTemperature and AmbientTemperature give 1, and
    /// MeasurementIndex gives 0. The other string and bool entries give null. An OID missing from
    /// the table throws ArgumentException, so callers unsure of an OID should check
    /// IsDefinedAttribute first.
    /// </summary>
    public static int? GetdefaultDecimalPlaces(Guid attributeOid)
    {
        var attributeDetails = LookupAttributeDetails(attributeOid);
        // Null means the entry sets no default count, which is distinct from an explicit 0 such as
        // MeasurementIndex's. Callers must not treat the two alike.
        var result = attributeDetails.DefaultDecimalPlaces;
        return result;
    }

    /// <summary>
    /// Returns the entry stored in the shared table itself, not a copy. Its properties are
    /// init-only, so a caller can change values only through a with expression, which creates a new
    /// record and leaves the table untouched. ParamNames, however, is the array held in the table,
    /// so writing to its elements would change it for every later lookup and every later DTO.
    /// </summary>
    public static AttributeDetails GetAttributeDetails(Guid attributeOid)
    {
        // Delegates to LookupAttributeDetails, so it has the same miss behaviour: an unknown OID
        // throws ArgumentException naming that OID.
        return LookupAttributeDetails(attributeOid);
    }

    /// <summary>
    /// The single path into the table for every public reader and for ToAttributeDefinitionDto. An
    /// undefined OID therefore fails the same way wherever it is used.
    /// </summary>
    private static AttributeDetails LookupAttributeDetails(Guid attributeOid)
    {
        // TryGetValue does one keyed lookup and turns a miss into the ArgumentException below,
        // instead of letting the dictionary indexer throw KeyNotFoundException.
        if (!AllAtributes.TryGetValue(attributeOid, out AttributeDetails? attributeDetails))
        {
            // The message embeds the OID, so the log shows which key was missing, since the
            // exception type alone does not.
            throw new ArgumentException($"Attribute with OID {attributeOid} is not defined in AllAttributes.");
        }

        // After a hit the value is non-null, because every table value is created with new. The
        // nullable annotation only follows the TryGetValue signature.
        return attributeDetails;
    }

    /// <summary>
    /// Checks only the table, not the enums. A true result means GetAttributeDetails and
    /// GetdefaultDecimalPlaces will not throw for this OID. It says nothing about whether
    /// GetAttributeDisplayText or GetAttributeDescription can resolve the OID.
    /// </summary>
    public static bool IsDefinedAttribute(Guid attributeOid)
    {
        return AllAtributes.ContainsKey(attributeOid);
    }

    #endregion

    /// <summary>
    /// Klasa koja sadrži detalje o tipu atributa, grupiše "AttributeTypeCore" i "EvaluationAttributeTypeEnum" u standard.
    /// </summary>
    public record AttributeDetails
    {
        /// <summary>
        /// The four defaults nest symmetrically about zero: lower outer -1.0 &lt; lower inner -0.9
        /// &lt; upper inner 0.9 &lt; upper outer 1.0. An entry that passes no limit arguments gets
        /// all four, which is the case for most of the table.
        /// </summary>
        public const double DefaultLowerOuter = -1.0;
        /// <summary>
        /// The inner lower default sits 0.1 inside the outer one, mirroring the gap between the two
        /// upper defaults.
        /// </summary>
        public const double DefaultLowerInner = -0.9;
        public const double DefaultUpperInner = 0.9;
        /// <summary>
        /// No table entry overrides either upper value, so every entry ends up with 0.9 and 1.0 for
        /// its upper limits. Only the lower pair is ever replaced, and then always with null.
        /// </summary>
        public const double DefaultUpperOuter = 1.0;

        /// <summary>
        /// Constructor for entries backed by an AttributeTypeCore value. TypeOid is taken from that
        /// value, so it equals the table key whenever the key is written as the same value's
        /// AttributeOid. The lower limits are double?, so they can be switched off with null, while
        /// the upper limits are plain double and always carry a number. showLowerLimits defaults to
        /// true, and only the six entries that pass false also pass null for both lower limits.
        /// </summary>
        public AttributeDetails(AttributeTypeCore attribType,
            string[] paramNames,
            AttributeGroupTypeEnum attribGroupType,
            AttributeDataTypeEnum attribDataType,
            int? defaultDecimalPlaces,
            int? defaultPreviewColumnIndex,
            bool showLowerLimits = true,
            double? defaultLowerOuterValue = DefaultLowerOuter,
            double? defaultLowerInnerValue = DefaultLowerInner,
            double defaultUpperInnerValue = DefaultUpperInner,
            double defaultUpperOuterValue = DefaultUpperOuter)
        {
            // Keeps the core value so consumers can reach more than its OID. Only the Guid
            // constructor leaves this null.
            AttribType = attribType;
            // TypeOid is derived here rather than passed in, which keeps it tied to the core value
            // above.
            TypeOid = attribType.AttributeOid;
            // Stored as given, without copying. Most entries pass an empty array. The ones with
            // names are DeltaE94DeltaE and DeltaE2000DeltaE (kl, kc, kh), DeltaE99DeltaE (kE99,
            // kCH), DeltaECmc (l, c), ColorInconstancyValue (Illuminant) and
            // StrengthLambdaMaxWavelength (Wavelength).
            ParamNames = paramNames;
            // The table uses the groups ColorDifference, ColorCoordinate, Index,
            // WhitenessYellowness, TransparencyAndContrast, Info and StrengthDepth.
            AttribGroupType = attribGroupType;
            // Numeric covers the measured values, String covers most Info entries, and Bool is
            // used only by MeasurementPreview. Two String entries, SampleName and
            // MeasurementIndex, still carry non-null column or decimal values.
            AttribDataType = attribDataType;
            // Nullable, because string and bool entries mostly have no meaningful decimal count.
            // GetdefaultDecimalPlaces returns this value unchanged.
            DefaultDecimalPlaces = defaultDecimalPlaces;
            // Ten entries set a column, and the indexes 0 through 9 each appear once:
            // MeasurementPreview 0, MeasurementIndex 1, SampleName 2,
            // IlluminantObserverDisplayString 3, MeasurementPassFail 4, MeasurementDate 5, DeltaL
            // 6, DeltaA 7, DeltaB 8 and DeltaE2000DeltaE 9. Every other entry passes null.
            DefaultPreviewColumnIndex = defaultPreviewColumnIndex;
            // False only for DeltaE, DeltaE94DeltaE, DeltaE2000DeltaE, DeltaE99DeltaE,
            // DeltaEHunterDeltaE and DeltaECmc.
            ShowLowerLimits = showLowerLimits;
            // These are null for the same six entries whose lower limits are hidden, and -1.0 and
            // -0.9 for all other entries.
            DefaultLowerOuterValue = defaultLowerOuterValue;
            DefaultLowerInnerValue = defaultLowerInnerValue;
            // Always a number, because the parameter type is double. No entry passes anything
            // here, so the default 0.9 applies throughout.
            DefaultUpperInnerValue = defaultUpperInnerValue;
            DefaultUpperOuterValue = defaultUpperOuterValue;
        }

        /// <summary>
        /// Constructor for OIDs that have no AttributeTypeCore value. In the table it is used only
        /// by the eight EvaluationAttributeTypeEnum entries. Its parameters and defaults match the
        /// other constructor exactly. The only difference is that it takes the OID directly and
        /// leaves AttribType null.
        /// </summary>
        public AttributeDetails(Guid typeOid,
            string[] paramNames,
            AttributeGroupTypeEnum attribGroupType,
            AttributeDataTypeEnum attribDataType,
            int? defaultDecimalPlaces,
            int? defaultPreviewColumnIndex,
            bool showLowerLimits = true,
            double? defaultLowerOuterValue = DefaultLowerOuter,
            double? defaultLowerInnerValue = DefaultLowerInner,
            double defaultUpperInnerValue = DefaultUpperInner,
            double defaultUpperOuterValue = DefaultUpperOuter)
        {
            // Consumers reading AttribType must handle null. TypeOid is the field that both
            // constructors fill, so it is the one every entry has.
            AttribType = null;
            // Taken as given and not checked against the table key. The key and this argument must
            // be written with the same OID, as the table does by using AttributeOid for both.
            TypeOid = typeOid;
            ParamNames = paramNames;
            AttribGroupType = attribGroupType;
            AttribDataType = attribDataType;
            DefaultDecimalPlaces = defaultDecimalPlaces;
            DefaultPreviewColumnIndex = defaultPreviewColumnIndex;
            // The six entries that hide lower limits all use the other constructor, so every entry
            // built here keeps the default true.
            ShowLowerLimits = showLowerLimits;
            // With no limit arguments passed by any caller of this constructor, the eight
            // Guid-based entries all get -1.0, -0.9, 0.9 and 1.0.
            DefaultLowerOuterValue = defaultLowerOuterValue;
            DefaultLowerInnerValue = defaultLowerInnerValue;
            DefaultUpperInnerValue = defaultUpperInnerValue;
            DefaultUpperOuterValue = defaultUpperOuterValue;
        }

        /// <summary>Tip atributa definisan u klasi "AttributeTypeCore"; null ako je atribut zadat samo preko Oid-a.</summary>
        public AttributeTypeCore? AttribType { get; init; }

        /// <summary>Oid tipa atributa.</summary>
        public Guid TypeOid { get; init; }

        /// <summary>Parametri.</summary>
        public string[] ParamNames { get; init; }

        /// <summary>Grupa iz tipa "AttributeGroupTypeEnum" kojoj ovaj atribut pripada.</summary>
        public AttributeGroupTypeEnum AttribGroupType { get; init; }

        /// <summary>Tip podataka iz tipa "AttributeDataTypeEnum" kojoj ovaj atribut pripada. Određuje editor koji će se pokazati u UI.</summary>
        public AttributeDataTypeEnum AttribDataType { get; init; }

        /// <summary>Broj decimala koji će se pokazati ako nisu definisane druge vrednosti.</summary>
        public int? DefaultDecimalPlaces { get; init; }

        /// <summary>Index kolone u pregledu.</summary>
        public int? DefaultPreviewColumnIndex { get; init; }

        /// <summary>Da li se inicijalno prikazuju donje granične vrednosti.</summary>
        public bool ShowLowerLimits { get; init; }

        /// <summary>Default donja spoljašnja granična vrednosti (ako se ne unese nikakva druga vrednost).</summary>
        public double? DefaultLowerOuterValue { get; init; }

        /// <summary>Default donja unutrašnja granična vrednosti (ako se ne unese nikakva druga vrednost).</summary>
        public double? DefaultLowerInnerValue { get; init; }

        /// <summary>Default gornja unutrašnja granična vrednosti (ako se ne unese nikakva druga vrednost).</summary>
        public double DefaultUpperInnerValue { get; init; }

        /// <summary>Default gornja spoljašnja granična vrednosti (ako se ne unese nikakva druga vrednost).</summary>
        public double DefaultUpperOuterValue { get; init; }
    }
}
