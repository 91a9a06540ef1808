/*
 * Declares copying and creation of Limit entities: copies of one limit or of a read-only
 * collection, a Create that sets every limit field from explicit arguments, and a Create from a
 * CoordCalcConditionPoco. The static using brings SpectrumAdjustmentModeEnum into scope for the
 * long signature.
 */
using Selratia.Domain.Computation;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ILimitFactory
    {
        /// <summary>
        /// The collection copy returns a List, so callers get a mutable list even from a read-only
        /// input.
        /// </summary>
        List<Limit> Copy(IReadOnlyCollection<Limit> limits);
        Limit Copy(Limit limit);
        /// <summary>
        /// Every value-type argument is nullable except useExplicitInnerLimits, a plain bool, so a
        /// caller can leave most fields unset; the strings and limitBlobEntity are reference types.
        /// Arguments run in groups: outer bounds and delta limits with their weighting parameters,
        /// then ordering and gloss-subtraction settings, then the same bounds again with an Inner
        /// suffix, then angle, display and instrument adjustments, gloss and ISO-E density bounds,
        /// and finally tone spread, spot color and relative-mode flags. With this many positional
        /// doubles, named arguments keep one value from shifting into its neighbour.
        /// </summary>
        Limit Create(double? deltaECieLab, double? deltaE94, double? deltaE2000, double? lowerL,
            double? upperL, double? lowerA, double? upperA, double? lowerB, double? upperB, double? lowerC, double? upperC,
            double? lowerH, double? upperH, double? lowerX, double? upperX, double? lowerY, double? upperY, double? lowerZ,
            double? upperZ, double? deltaCmc, double? deltaFmc2, double? deltaEHunter, string illuminant, int? observer,
            double? borderlinePercent, double? deltaCmcParameterL, double? deltaCmcParameterC, double? deltaE94ParameterL, double? deltaE94ParameterC, double? deltaE94ParameterH,
            double? deltaE2000ParameterL, double? deltaE2000ParameterC, double? deltaE2000ParameterH, SpectrumAdjustmentModeEnum? spectrumCorrectionMode,
            string name, int? targetColorDepth, string metamerismIlluminant1, string metamerismIlluminant2, double? deltaToneValueIncrease,
            double? deltaDensityAnsiT, double? deltaDensityDin, bool? isDin6175Dash1, double? deltaDin6175Dash2, double? deltaDin6175Dash2PaintOut,

            int? sequence, string limitsOrder, string defaultLimit, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd,
            bool? subtractGlossSample, double? glossSubtractionSample,

            double? deltaECieLabInner, double? deltaE94Inner, double? deltaE2000Inner, double? lowerLInner,
            double? upperLInner, double? lowerAInner, double? upperAInner, double? lowerBInner, double? upperBInner, double? lowerCInner, double? upperCInner,
            double? lowerHInner, double? upperHInner, double? lowerXInner, double? upperXInner, double? lowerYInner, double? upperYInner, double? lowerZInner,
            double? upperZInner, double? deltaCmcInner, double? deltaFmc2Inner, double? deltaEHunterInner,
            double? deltaCmcParameterLInner, double? deltaCmcParameterCInner, double? deltaE94ParameterLInner, double? deltaE94ParameterCInner, double? deltaE94ParameterHInner,
            double? deltaE2000ParameterLInner, double? deltaE2000ParameterCInner, double? deltaE2000ParameterHInner, double? deltaDin6175Dash2Inner,
            double? deltaDin6175Dash2PaintOutInner, bool useExplicitInnerLimits, int? angle, bool? display, bool? active, double? instrumentOffset, double? instrumentFactor,

            double? lowerGloss, double? upperGloss, double? lowerGlossInner, double? upperGlossInner, LimitBlob limitBlobEntity,
            double? lowerDeltaDensityIsoE, double? upperDeltaDensityIsoE, double? lowerDeltaDensityIsoEInner, double? upperDeltaDensityIsoEInner,

            double? midToneSpread, double? midToneSpreadInner, double? deltaSpotColorToneValue, double? deltaSpotColorToneValueInner,
            string filterStandardStatus, bool? statusRelativeMode, bool? densityLambdaMaxRelativeMode, bool? densityDinRelativeMode,
            bool? densityIsoERelativeMode, bool? densityIsoTRelativeMode, double? lowerDensityIsoE, double? upperDensityIsoE, double? lowerDensityIsoEInner, double? upperDensityIsoEInner


            );

        /// <summary>
        /// Builds a limit from a single CoordCalcConditionPoco rather than from separate arguments.
        /// </summary>
        Limit Create(CoordCalcConditionPoco coordCalcConditionPoco);
    }
}
