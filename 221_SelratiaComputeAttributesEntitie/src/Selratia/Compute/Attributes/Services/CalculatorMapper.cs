/*
 * Builds a fixed lookup from attribute identifiers to evaluator instances, so a caller can find
 * the evaluator for an attribute from its Guid. The constructor takes 81 evaluators and pairs each
 * one with an AttributeTypeCore entry. It writes the pairs into a pre-sized list through a span,
 * then turns the list into a dictionary keyed by each attribute's AttributeOid. The dictionary is
 * built once, in the constructor, and GetMap hands out that same instance as read-only. Adding an
 * evaluator means touching three places that must stay in step: a constructor parameter, a span
 * slot and the capacity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Entities.Evaluators;
using Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;
using Selratia.Compute.Attributes.Entities.Tuples;

namespace Selratia.Compute.Attributes.Services;

/// <summary>
/// Holds one dictionary that is filled only in the constructor. Nothing after construction adds or
/// removes entries, so every call to GetMap sees the same mapping.
/// </summary>
public class CalculatorMapper
{
    /// <summary>
    /// Keyed by AttributeTypeCore.AttributeOid, not by the AttributeTypeCore value itself. Lookups
    /// therefore need the Guid. Each value is one of the evaluator instances passed to the
    /// constructor.
    /// </summary>
    private readonly Dictionary<System.Guid, IEvaluator> map;

    /// <summary>
    /// Each parameter is stored under exactly one attribute key. The parameter order has no effect
    /// on lookups, because the key comes from the AttributeTypeCore paired with each evaluator. If
    /// two pairs ended up with the same AttributeOid, ToDictionary would throw ArgumentException
    /// and no mapper would be created.
    /// </summary>
    public CalculatorMapper(
        EvaluatorL evaluatorL,
        EvaluatorA evaluatorA,
        EvaluatorB evaluatorB,
        EvaluatorC evaluatorC,
        EvaluatorH evaluatorH,
        EvaluatorX evaluatorX,
        EvaluatorY evaluatorY,
        EvaluatorZ evaluatorZ,
        EvaluatorNormalizedX evaluatorNormalizedX,
        EvaluatorNormalizedY evaluatorNormalizedY,
        EvaluatorStandardRgbR evaluatorStandardRgbR,
        EvaluatorStandardRgbG evaluatorStandardRgbG,
        EvaluatorStandardRgbB evaluatorStandardRgbB,
        EvaluatorDeltaE evaluatorDeltaE,
        EvaluatorDeltaL evaluatorDeltaL,
        EvaluatorDeltaA evaluatorDeltaA,
        EvaluatorDeltaB evaluatorDeltaB,
        EvaluatorDeltaC evaluatorDeltaC,
        EvaluatorDeltaH evaluatorDeltaH,
        EvaluatorDeltaX evaluatorDeltaX,
        EvaluatorDeltaY evaluatorDeltaY,
        EvaluatorDeltaZ evaluatorDeltaZ,
        EvaluatorDeltaECmc evaluatorDeltaECmc,
        EvaluatorDeltaLCmc evaluatorDeltaLCmc,
        EvaluatorDeltaCCmc evaluatorDeltaCCmc,
        EvaluatorDeltaHCmc evaluatorDeltaHCmc,
        EvaluatorDeltaE00 evaluatorDeltaE00,
        EvaluatorDeltaE94 evaluatorDeltaE94,
        EvaluatorDin99DeltaL evaluatorDin99DeltaL,
        EvaluatorDin99DeltaA evaluatorDin99DeltaA,
        EvaluatorDin99DeltaB evaluatorDin99DeltaB,
        EvaluatorDin99DeltaC evaluatorDin99DeltaC,
        EvaluatorDin99DeltaH evaluatorDin99DeltaH,
        EvaluatorDin99DeltaE evaluatorDin99DeltaE,
        EvaluatorContrast evaluatorContrast,
        EvaluatorDeltaContrast evaluatorDeltaContrast,
        EvaluatorOpacity evaluatorOpacity,
        EvaluatorInverseOpacity evaluatorInverseOpacity,
        EvaluatorDeltaOpacity evaluatorDeltaOpacity,
        EvaluatorGloss evaluatorGloss,
        EvaluatorDeltaGloss evaluatorDeltaGloss,
        EvaluatorInstrumentSerialNumber evaluatorInstrumentSerialNumber,
        EvaluatorMetamerismIndex1 evaluatorMetamerismIndex1,
        EvaluatorMetamerismIndex2 evaluatorMetamerismIndex2,
        EvaluatorMetamerismIndex3 evaluatorMetamerismIndex3,
        EvaluatorColorInconstancy evaluatorColorInconstancy,
        EvaluatorWhitenessAstmE313Rev96 evaluatorWhitenessAstmE313Rev96,
        EvaluatorDeltaWhitenessAstmE313Rev96 evaluatorDeltaWhitenessAstmE313Rev96,
        EvaluatorWhitenessBerger evaluatorWhitenessBerger,
        EvaluatorDin55980 evaluatorDin55980,
        EvaluatorStrengthDin55986ColorStrength evaluatorStrengthDin55986ColorStrength,
        EvaluatorStrengthLambdaMaxColorStrength evaluatorStrengthLambdaMaxColorStrength,
        EvaluatorStrengthXColorStrength evaluatorStrengthXColorStrength,
        EvaluatorStrengthYColorStrength evaluatorStrengthYColorStrength,
        EvaluatorStrengthZColorStrength evaluatorStrengthZColorStrength,
        EvaluatorStrengthIso787Dash26ColorStrength evaluatorStrengthIso787Dash26ColorStrength,
        EvaluatorStrengthSumColorStrength evaluatorStrengthSumColorStrength,
        EvaluatorStrengthWsumColorStrength evaluatorStrengthWsumColorStrength,
        EvaluatorStrengthRalletecColorStrength evaluatorStrengthRalletecColorStrength,
        EvaluatorStrengthLambdaUserColorStrength evaluatorStrengthLambdaUserColorStrength,
        EvaluatorStrengthDin55603Year2003Dash01ColorStrength evaluatorStrengthDin55603Year2003Dash01ColorStrength,
        EvaluatorTintIndexAstmE313Rev05 evaluatorTintIndexAstmE313Rev05,
        EvaluatorTintCie evaluatorTintCie,
        EvaluatorYellownessAstmD1925Rev70 evaluatorYellownessAstmD1925Rev70,
        EvaluatorYellownessAstmD1925Rev73 evaluatorYellownessAstmD1925Rev73,
        EvaluatorYellownessAstmE313Rev73 evaluatorYellownessAstmE313Rev73,
        EvaluatorYellownessAstmE313Rev96 evaluatorYellownessAstmE313Rev96,
        EvaluatorYellownessAstmE313Rev05 evaluatorYellownessAstmE313Rev05,
        EvaluatorYellownessAstmE313Rev15 evaluatorYellownessAstmE313Rev15,
        EvaluatorBrightnessIso2470 evaluatorBrightnessIso2470,
        EvaluatorAlphaColorScale evaluatorAlphaColorScale,
        EvaluatorWhitenessHunter evaluatorWhitenessHunter,
        EvaluatorYellownessDin6167 evaluatorYellownessDin6167,
        EvaluatorCorrelatedHaze evaluatorCorrelatedHaze,
        EvaluatorDeltaCorrelatedHaze evaluatorDeltaCorrelatedHaze,
        EvaluatorDensityStatusEValue evaluatorDensityStatusEValue,
        EvaluatorDensityStatusECmyk evaluatorDensityStatusECmyk,
        EvaluatorDensityStatusTValue evaluatorDensityStatusTValue,
        EvaluatorDensityStatusTCmyk evaluatorDensityStatusTCmyk,
        EvaluatorDeltaDensityIsoE evaluatorDeltaDensityIsoE,
        EvaluatorDeltaDensityIsoT evaluatorDeltaDensityIsoT)
    {
        // Must equal the number of span slots written below, 0 through 80. A write to index 81 or
        // higher would throw IndexOutOfRangeException, because the span is only as long as the
        // list's count.
        int capacity = 81;
        List<EvaluationPair> evaluationPairs = new List<EvaluationPair>(capacity);
        // Adding 81 default elements makes the list report 81 elements, so the span
        // below can be written by index. Any slot that is never assigned keeps the default value
        // of EvaluationPair and is still passed to ToDictionary.
        evaluationPairs.AddRange(new EvaluationPair[capacity]);
        // This call has to come after AddRange. A span over the list before that would have length
        // zero, because AsSpan covers only the current Count and not the spare capacity. The span
        // writes straight into the list's backing array. The list must not be resized while the
        // span is in use, or the writes would go to a stale array.
        Span<EvaluationPair> span = CollectionsMarshal.AsSpan(evaluationPairs);
        // Each slot stores the attribute-to-evaluator pairing. The slot index only fixes the order
        // in the list, and that order is irrelevant once the dictionary is built. For example,
        // slot 13 pairs AttributeTypeCore.DeltaE with evaluatorDeltaE, so the map returns
        // evaluatorDeltaE for AttributeTypeCore.DeltaE.AttributeOid.
        span[0] = new EvaluationPair(AttributeTypeCore.L, evaluatorL);
        span[1] = new EvaluationPair(AttributeTypeCore.A, evaluatorA);
        span[2] = new EvaluationPair(AttributeTypeCore.B, evaluatorB);
        span[3] = new EvaluationPair(AttributeTypeCore.C, evaluatorC);
        span[4] = new EvaluationPair(AttributeTypeCore.H, evaluatorH);
        span[5] = new EvaluationPair(AttributeTypeCore.X, evaluatorX);
        span[6] = new EvaluationPair(AttributeTypeCore.Y, evaluatorY);
        span[7] = new EvaluationPair(AttributeTypeCore.Z, evaluatorZ);
        span[8] = new EvaluationPair(AttributeTypeCore.NormalizedX, evaluatorNormalizedX);
        span[9] = new EvaluationPair(AttributeTypeCore.NormalizedY, evaluatorNormalizedY);
        span[10] = new EvaluationPair(AttributeTypeCore.StandardRgbValueR, evaluatorStandardRgbR);
        span[11] = new EvaluationPair(AttributeTypeCore.StandardRgbValueG, evaluatorStandardRgbG);
        span[12] = new EvaluationPair(AttributeTypeCore.StandardRgbValueB, evaluatorStandardRgbB);
        span[13] = new EvaluationPair(AttributeTypeCore.DeltaE, evaluatorDeltaE);
        span[14] = new EvaluationPair(AttributeTypeCore.DeltaL, evaluatorDeltaL);
        span[15] = new EvaluationPair(AttributeTypeCore.DeltaA, evaluatorDeltaA);
        span[16] = new EvaluationPair(AttributeTypeCore.DeltaB, evaluatorDeltaB);
        span[17] = new EvaluationPair(AttributeTypeCore.DeltaC, evaluatorDeltaC);
        span[18] = new EvaluationPair(AttributeTypeCore.DeltaH, evaluatorDeltaH);
        span[19] = new EvaluationPair(AttributeTypeCore.DeltaX, evaluatorDeltaX);
        span[20] = new EvaluationPair(AttributeTypeCore.DeltaY, evaluatorDeltaY);
        span[21] = new EvaluationPair(AttributeTypeCore.DeltaZ, evaluatorDeltaZ);
        span[22] = new EvaluationPair(AttributeTypeCore.DeltaECmc, evaluatorDeltaECmc);
        span[23] = new EvaluationPair(AttributeTypeCore.DeltaLCmc, evaluatorDeltaLCmc);
        span[24] = new EvaluationPair(AttributeTypeCore.DeltaCCmc, evaluatorDeltaCCmc);
        span[25] = new EvaluationPair(AttributeTypeCore.DeltaHCmc, evaluatorDeltaHCmc);
        // The attribute names and evaluator names differ here and in the slots that follow. For
        // example, AttributeTypeCore.DeltaE2000DeltaE goes with evaluatorDeltaE00, so match by
        // this pairing rather than by similar names.
        span[26] = new EvaluationPair(AttributeTypeCore.DeltaE2000DeltaE, evaluatorDeltaE00);
        span[27] = new EvaluationPair(AttributeTypeCore.DeltaE94DeltaE, evaluatorDeltaE94);
        // The DeltaE99 attributes in slots 28 to 33 are served by the Din99 evaluators of the same
        // component, one pair per component.
        span[28] = new EvaluationPair(AttributeTypeCore.DeltaE99DeltaL, evaluatorDin99DeltaL);
        span[29] = new EvaluationPair(AttributeTypeCore.DeltaE99DeltaA, evaluatorDin99DeltaA);
        span[30] = new EvaluationPair(AttributeTypeCore.DeltaE99DeltaB, evaluatorDin99DeltaB);
        span[31] = new EvaluationPair(AttributeTypeCore.DeltaE99DeltaC, evaluatorDin99DeltaC);
        span[32] = new EvaluationPair(AttributeTypeCore.DeltaE99DeltaH, evaluatorDin99DeltaH);
        span[33] = new EvaluationPair(AttributeTypeCore.DeltaE99DeltaE, evaluatorDin99DeltaE);
        span[34] = new EvaluationPair(AttributeTypeCore.Contrast, evaluatorContrast);
        span[35] = new EvaluationPair(AttributeTypeCore.DeltaContrast, evaluatorDeltaContrast);
        span[36] = new EvaluationPair(AttributeTypeCore.Opacity, evaluatorOpacity);
        span[37] = new EvaluationPair(AttributeTypeCore.InverseOpacity, evaluatorInverseOpacity);
        span[38] = new EvaluationPair(AttributeTypeCore.DeltaOpacity, evaluatorDeltaOpacity);
        span[39] = new EvaluationPair(AttributeTypeCore.Gloss, evaluatorGloss);
        span[40] = new EvaluationPair(AttributeTypeCore.DeltaGloss, evaluatorDeltaGloss);
        // Not every entry is a numeric color value. This slot maps the instrument serial number
        // attribute through the same IEvaluator interface as the color attributes.
        span[41] = new EvaluationPair(AttributeTypeCore.InstrumentSerialNumber, evaluatorInstrumentSerialNumber);
        span[42] = new EvaluationPair(AttributeTypeCore.MetamerismIndex1, evaluatorMetamerismIndex1);
        span[43] = new EvaluationPair(AttributeTypeCore.MetamerismIndex2, evaluatorMetamerismIndex2);
        span[44] = new EvaluationPair(AttributeTypeCore.MetamerismIndex3, evaluatorMetamerismIndex3);
        span[45] = new EvaluationPair(AttributeTypeCore.ColorInconstancyValue, evaluatorColorInconstancy);
        span[46] = new EvaluationPair(AttributeTypeCore.WhitenessAstmE313Rev96, evaluatorWhitenessAstmE313Rev96);
        span[47] = new EvaluationPair(AttributeTypeCore.DeltaWhitenessAstmE313Rev96, evaluatorDeltaWhitenessAstmE313Rev96);
        span[48] = new EvaluationPair(AttributeTypeCore.WhitenessBerger, evaluatorWhitenessBerger);
        span[49] = new EvaluationPair(AttributeTypeCore.Din55980, evaluatorDin55980);
        span[50] = new EvaluationPair(AttributeTypeCore.StrengthDin55986ColorStrength, evaluatorStrengthDin55986ColorStrength);
        span[51] = new EvaluationPair(AttributeTypeCore.StrengthLambdaMaxColorStrength, evaluatorStrengthLambdaMaxColorStrength);
        span[52] = new EvaluationPair(AttributeTypeCore.StrengthXColorStrength, evaluatorStrengthXColorStrength);
        span[53] = new EvaluationPair(AttributeTypeCore.StrengthYColorStrength, evaluatorStrengthYColorStrength);
        span[54] = new EvaluationPair(AttributeTypeCore.StrengthZColorStrength, evaluatorStrengthZColorStrength);
        span[55] = new EvaluationPair(AttributeTypeCore.StrengthIso787Dash26ColorStrength, evaluatorStrengthIso787Dash26ColorStrength);
        span[56] = new EvaluationPair(AttributeTypeCore.StrengthSumColorStrength, evaluatorStrengthSumColorStrength);
        span[57] = new EvaluationPair(AttributeTypeCore.StrengthWsumColorStrength, evaluatorStrengthWsumColorStrength);
        span[58] = new EvaluationPair(AttributeTypeCore.StrengthRalletecColorStrength, evaluatorStrengthRalletecColorStrength);
        span[59] = new EvaluationPair(AttributeTypeCore.StrengthLambdaUserColorStrength, evaluatorStrengthLambdaUserColorStrength);
        span[60] = new EvaluationPair(AttributeTypeCore.StrengthDin55603Year2003Dash01ColorStrength, evaluatorStrengthDin55603Year2003Dash01ColorStrength);
        span[61] = new EvaluationPair(AttributeTypeCore.TintIndexAstmE313Rev05, evaluatorTintIndexAstmE313Rev05);
        span[62] = new EvaluationPair(AttributeTypeCore.TintCie, evaluatorTintCie);
        // The AttributeTypeCore members in this group carry an Attr prefix, while their evaluators
        // do not. Pair them by the rest of the name.
        span[63] = new EvaluationPair(AttributeTypeCore.AttrYellownessAstmD1925Rev70, evaluatorYellownessAstmD1925Rev70);
        span[64] = new EvaluationPair(AttributeTypeCore.AttrYellownessAstmD1925Rev73, evaluatorYellownessAstmD1925Rev73);
        span[65] = new EvaluationPair(AttributeTypeCore.AttrYellownessAstmE313Rev73, evaluatorYellownessAstmE313Rev73);
        span[66] = new EvaluationPair(AttributeTypeCore.AttrYellownessAstmE313Rev96, evaluatorYellownessAstmE313Rev96);
        span[67] = new EvaluationPair(AttributeTypeCore.AttrYellownessAstmE313Rev05, evaluatorYellownessAstmE313Rev05);
        span[68] = new EvaluationPair(AttributeTypeCore.AttrYellownessAstmE313Rev15, evaluatorYellownessAstmE313Rev15);
        span[69] = new EvaluationPair(AttributeTypeCore.AttrBrightnessIso2470, evaluatorBrightnessIso2470);
        // The key here is AlphaColorScaleDisplayString, while the evaluator is named
        // evaluatorAlphaColorScale. The pairing in this line is what decides the lookup.
        span[70] = new EvaluationPair(AttributeTypeCore.AlphaColorScaleDisplayString, evaluatorAlphaColorScale);
        span[71] = new EvaluationPair(AttributeTypeCore.WhitenessHunter, evaluatorWhitenessHunter);
        span[72] = new EvaluationPair(AttributeTypeCore.AttrYellownessDin6167, evaluatorYellownessDin6167);
        span[73] = new EvaluationPair(AttributeTypeCore.CorrelatedHazeAstmD1003Rev11E1, evaluatorCorrelatedHaze);
        span[74] = new EvaluationPair(AttributeTypeCore.DeltaCorrelatedHazeAstmD1003Rev11E1, evaluatorDeltaCorrelatedHaze);
        span[75] = new EvaluationPair(AttributeTypeCore.DensityStatusEValue, evaluatorDensityStatusEValue);
        span[76] = new EvaluationPair(AttributeTypeCore.DensityStatusECmyk, evaluatorDensityStatusECmyk);
        span[77] = new EvaluationPair(AttributeTypeCore.DensityStatusTValue, evaluatorDensityStatusTValue);
        span[78] = new EvaluationPair(AttributeTypeCore.DensityStatusTCmyk, evaluatorDensityStatusTCmyk);
        span[79] = new EvaluationPair(AttributeTypeCore.DeltaDensityIsoE, evaluatorDeltaDensityIsoE);
        // This is the last slot, so indices 0 through 80 are all assigned. No default element from
        // AddRange is left for ToDictionary to read.
        span[80] = new EvaluationPair(AttributeTypeCore.DeltaDensityIsoT, evaluatorDeltaDensityIsoT);
        // This is a second variable for the same list object, not a copy, so it holds the pairs
        // written through the span above.
        List<EvaluationPair> evaluationPairs2 = evaluationPairs;

        // Walks all 81 pairs in list order. For each pair it reads AttributeTypeCore.AttributeOid
        // as the key and the evaluator as the value. ToDictionary throws ArgumentException on the
        // first repeated key, so every AttributeOid in the list must be distinct.
        map = evaluationPairs2.ToDictionary((EvaluationPair pair) => 
            pair.AttributeTypeCore.AttributeOid, (EvaluationPair pair) => 
                pair.Evaluator);
    }

    /// <summary>
    /// Returns the dictionary built in the constructor without rebuilding or copying it. Repeated
    /// calls therefore return the same instance.
    /// </summary>
    public IReadOnlyDictionary<System.Guid, IEvaluator> GetMap()
    {
        // The field is exposed through the read-only interface, so callers get lookup and
        // enumeration but no Add or Remove on the declared type.
        return map;
    }
}
