/*
 * Builds Limit entities and copies them value by value. The full-detail routes all end in
 * CreateInternal, which takes a blank Limit from the base class's parameterless Create() and
 * assigns each of its 113 parameters to one property. The public Create overload forwards its
 * arguments to CreateInternal unchanged, and CopyInternal reads the same 113 values back from an
 * existing Limit, so creation and copying share one assignment list. The injected
 * ILimitBlobFactory is the only field, used to supply an empty LimitBlob when none is given.
 * Create(CoordCalcConditionPoco) is a separate, shorter path that sets only the illuminant,
 * observer and gloss-subtraction values on a blank Limit.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Computation;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.SampleAggregate
{
    /// <summary>
    /// Every method here starts from the blank Limit returned by the parameterless Create()
    /// inherited from EntityFactoryBase&lt;Limit&gt;, then overwrites properties on it.
    /// </summary>
    public class LimitFactory : EntityFactoryBase<Limit>, ILimitFactory
    {
        /// <summary>
        /// Used only in CreateInternal, to fill LimitBlobEntity when the blob argument is null.
        /// </summary>
        private readonly ILimitBlobFactory limitBlobFactory;
        
        /// <summary>
        /// Stores the blob factory as given; a null factory is not rejected here and would only
        /// surface when CreateInternal needs an empty blob.
        /// </summary>
        public LimitFactory(ILimitBlobFactory limitBlobFactory)
        {
            this.limitBlobFactory = limitBlobFactory;
        }

        #region Create methods

        /// <summary>
        /// Copies each element through Copy(Limit) and returns the results in a new list in the
        /// collection's enumeration order. For example, three limits in give three new Limit
        /// objects out, and an empty collection gives an empty list. The source collection itself
        /// is not modified.
        /// </summary>
        public List<Limit> Copy(IReadOnlyCollection<Limit> limits)
        {
            // Only the collection reference is checked here; elements are not, so a null element
            // fails later inside CopyInternal.
            Check.ArgumentNullCheck(limits, nameof(limits), "Copy");

            List<Limit> newLimits = new List<Limit>();

            // Each element takes the single-item path, so the rules of CopyInternal (no null
            // check, blob passed on as the same object) apply per element.
            foreach (Limit limit in limits)
            {
                newLimits.Add(Copy(limit));
            }

            return newLimits;
        }

        /// <summary>
        /// Adds nothing to CopyInternal. A null limit is not screened and throws
        /// NullReferenceException when CopyInternal reads its first property.
        /// </summary>
        public Limit Copy(Limit limit)
        {
            return CopyInternal(limit);
        }

        /// <summary>
        /// Every argument goes unchanged and in the same order to CreateInternal, so both
        /// signatures must change together. Because most parameters share the type double?, passing
        /// two values out of order, such as upperL where lowerL belongs, still compiles and
        /// silently stores a bound in the wrong property. Passing null for limitBlobEntity yields a
        /// new empty blob. useExplicitInnerLimits is the only plain bool; every other flag is bool?
        /// and may be null.
        /// </summary>
        public Limit Create(double? deltaECieLab, double? deltaE94, double? deltaE2000, double? lowerL, double? upperL, double? lowerA, double? upperA, double? lowerB, double? upperB, double? lowerC, double? upperC, double? lowerH, double? upperH, double? lowerX, double? upperX, double? lowerY, double? upperY, double? lowerZ, double? upperZ,
            double? deltaCmc, double? deltaFmc2, double? deltaEHunter, string illuminant, int? observer, double? borderlinePercent, double? deltaCmcParameterL, double? deltaCmcParameterC, double? deltaE94ParameterL, double? deltaE94ParameterC, double? deltaE94ParameterH, double? deltaE2000ParameterL, double? deltaE2000ParameterC, double? deltaE2000ParameterH, SpectrumAdjustmentModeEnum? spectrumCorrectionMode, string name, int? targetColorDepth,
            string metamerismIlluminant1, string metamerismIlluminant2, double? deltaToneValueIncrease, double? deltaDensityAnsiT, double? deltaDensityDin, bool? isDin6175Dash1, double? deltaDin6175Dash2, double? deltaDin6175Dash2PaintOut, int? sequence, string limitsOrder, string defaultLimit, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd, bool? subtractGlossSample, double? glossSubtractionSample,
            double? deltaECieLabInner, double? deltaE94Inner, double? deltaE2000Inner, double? lowerLInner, double? upperLInner, double? lowerAInner, double? upperAInner, double? lowerBInner, double? upperBInner, double? lowerCInner, double? upperCInner, double? lowerHInner, double? upperHInner, double? lowerXInner, double? upperXInner, double? lowerYInner,
            double? upperYInner, double? lowerZInner, double? upperZInner, double? deltaCmcInner, double? deltaFmc2Inner, double? deltaEHunterInner, double? deltaCmcParameterLInner, double? deltaCmcParameterCInner, double? deltaE94ParameterLInner, double? deltaE94ParameterCInner, double? deltaE94ParameterHInner, double? deltaE2000ParameterLInner, double? deltaE2000ParameterCInner, double? deltaE2000ParameterHInner, double? deltaDin6175Dash2Inner,
            double? deltaDin6175Dash2PaintOutInner, bool useExplicitInnerLimits,
            int? angle, bool? display, bool? active, double? instrumentOffset, double? instrumentFactor, double? lowerGloss, double? upperGloss, double? lowerGlossInner, double? upperGlossInner,
            LimitBlob limitBlobEntity,
            double? lowerDeltaDensityIsoE, double? upperDeltaDensityIsoE, double? lowerDeltaDensityIsoEInner, double? upperDeltaDensityIsoEInner, double? midToneSpread, double? midToneSpreadInner,
            double? deltaSpotColorToneValue, double? deltaSpotColorToneValueInner, string filterStandardStatus,
            bool? statusRelativeMode, bool? densityLambdaMaxRelativeMode, bool? densityDinRelativeMode, bool? densityIsoERelativeMode, bool? densityIsoTRelativeMode,
            double? lowerDensityIsoE, double? upperDensityIsoE, double? lowerDensityIsoEInner, double? upperDensityIsoEInner
        )
        {
            // No argument is validated or transformed on the way through; range checks such as
            // lower not exceeding upper do not happen in this factory.
            return CreateInternal(
                deltaECieLab, deltaE94, deltaE2000,
                lowerL, upperL, lowerA, upperA, lowerB, upperB, lowerC, upperC, lowerH, upperH, lowerX, upperX, lowerY, upperY, lowerZ, upperZ,
                deltaCmc, deltaFmc2, deltaEHunter, illuminant, observer, borderlinePercent,
                deltaCmcParameterL, deltaCmcParameterC, deltaE94ParameterL, deltaE94ParameterC, deltaE94ParameterH, deltaE2000ParameterL, deltaE2000ParameterC, deltaE2000ParameterH, spectrumCorrectionMode,
                name, targetColorDepth,
                metamerismIlluminant1, metamerismIlluminant2, deltaToneValueIncrease, deltaDensityAnsiT, deltaDensityDin, isDin6175Dash1, deltaDin6175Dash2, deltaDin6175Dash2PaintOut, sequence, limitsOrder, defaultLimit, applySaunderson,
                subtractGlossStd, glossSubtractionStd, subtractGlossSample, glossSubtractionSample,
                deltaECieLabInner, deltaE94Inner, deltaE2000Inner, lowerLInner, upperLInner, lowerAInner, upperAInner, lowerBInner, upperBInner, lowerCInner, upperCInner, lowerHInner, upperHInner, lowerXInner, upperXInner, lowerYInner, upperYInner, lowerZInner, upperZInner,
                deltaCmcInner, deltaFmc2Inner, deltaEHunterInner, deltaCmcParameterLInner, deltaCmcParameterCInner, deltaE94ParameterLInner, deltaE94ParameterCInner, deltaE94ParameterHInner, deltaE2000ParameterLInner, deltaE2000ParameterCInner, deltaE2000ParameterHInner,
                deltaDin6175Dash2Inner, deltaDin6175Dash2PaintOutInner, useExplicitInnerLimits,
                angle, display, active, instrumentOffset, instrumentFactor, lowerGloss, upperGloss, lowerGlossInner, upperGlossInner,
                limitBlobEntity, lowerDeltaDensityIsoE, upperDeltaDensityIsoE, lowerDeltaDensityIsoEInner, upperDeltaDensityIsoEInner, midToneSpread, midToneSpreadInner, deltaSpotColorToneValue, deltaSpotColorToneValueInner, filterStandardStatus, statusRelativeMode, densityLambdaMaxRelativeMode, densityDinRelativeMode, densityIsoERelativeMode, densityIsoTRelativeMode, lowerDensityIsoE, upperDensityIsoE, lowerDensityIsoEInner, upperDensityIsoEInner
            );
        }

        /// <summary>
        /// Builds a Limit from calculation conditions alone. The illuminant becomes Light, the
        /// observer is stored as an int, and the standard and sample gloss-subtraction pairs are
        /// carried over. Every other property keeps whatever the base Create() produced. That
        /// includes LimitBlobEntity, which CreateInternal would fill.
        /// </summary>
        public Limit Create(CoordCalcConditionPoco coordCalcConditionPoco)
        {
            // A null poco is rejected up front with ArgumentNullException, before any entity is
            // created.
            if (coordCalcConditionPoco is null)
            {
                throw new ArgumentNullException(nameof(coordCalcConditionPoco));
            }

            // Starts from the base blank Limit rather than CreateInternal, so none of the bound or
            // delta properties are assigned on this path.
            Limit limit = Create();
            
            limit.Light = coordCalcConditionPoco.Illuminant;
            // Observer goes through an explicit int cast; Light and Observer are the same pair
            // that CreateInternal fills from its illuminant and observer parameters.
            limit.Observer = (int)coordCalcConditionPoco.Observer;

            // Gloss subtraction is kept separately for the standard and the sample, each as a flag
            // plus its value. These are the same four values CreateInternal accepts.
            limit.SubtractGlossStd = coordCalcConditionPoco.SubtractGlossStd;
            limit.GlossSubtractionStd = coordCalcConditionPoco.GlossSubtractionStd;
            limit.SubtractGlossSample = coordCalcConditionPoco.SubtractGlossSample;
            limit.GlossSubtractionSample = coordCalcConditionPoco.GlossSubtractionSample;
            
            return limit;
        }

        #endregion

        #region Private/Internal methods

        /// <summary>
        /// Produces a new Limit by reading from the source each of the values CreateInternal
        /// accepts, in CreateInternal's parameter order. Strings and LimitBlobEntity are passed as
        /// the source's own objects; the blob is not copied here, so the new Limit receives the
        /// same LimitBlob object unless that object is null. Any property of Limit not listed here
        /// is not carried over, so a new Limit property must be added here, to CreateInternal and
        /// to the public Create to survive copying.
        /// </summary>
        private Limit CopyInternal(Limit limit)
        {
            // Arguments mirror CreateInternal's parameters one for one under different names. For
            // example, limit.deltaDotGain fills the deltaToneValueIncrease slot and limit.Light
            // fills illuminant, so reordering either list alone swaps values between properties.
            return CreateInternal(
                limit.dE_CIELab,
                limit.dE_94,
                limit.dE_2000,
                limit.lL,
                limit.uL,
                limit.la,
                limit.ua,
                limit.lb,
                limit.ub,
                limit.lC,
                limit.uC,
                limit.lh,
                limit.uh,
                limit.lX,
                limit.uX,
                limit.lY,
                limit.uY,
                limit.lZ,
                limit.uZ,
                limit.dCMC,
                limit.dFMC2,
                limit.dE_Hunter,
                limit.Light,
                limit.Observer,
                limit.BorderlinePercent,
                limit.dCMC_l,
                limit.dCMC_c,
                limit.dE_94_kl,
                limit.dE_94_kc,
                limit.dE_94_kh,
                limit.dE_2000_kl,
                limit.dE_2000_kc,
                limit.dE_2000_kh,
                limit.SpectrumCorrectionMode,
                limit.Name,
                limit.TargetColorDepth,
                limit.MetamerismLight_1,
                limit.MetamerismLight_2,
                limit.deltaDotGain,
                limit.deltaDensity_ANSI_T,
                limit.deltaDensity_DIN,
                limit.IsDIN6175_1,
                limit.dDIN6175_2,
                limit.dDIN6175_2_paintout,
                limit.Sequence,
                limit.LimitsOrder,
                limit.DefaultLimit,
                limit.ApplySaunderson,
                limit.SubtractGlossStd,
                limit.GlossSubtractionStd,
                limit.SubtractGlossSample,
                limit.GlossSubtractionSample,
                limit.dE_CIELab_i,
                limit.dE_94_i,
                limit.dE_2000_i,
                limit.lL_i,
                limit.uL_i,
                limit.la_i,
                limit.ua_i,
                limit.lb_i,
                limit.ub_i,
                limit.lC_i,
                limit.uC_i,
                limit.lh_i,
                limit.uh_i,
                limit.lX_i,
                limit.uX_i,
                limit.lY_i,
                limit.uY_i,
                limit.lZ_i,
                limit.uZ_i,
                limit.dCMC_i,
                limit.dFMC2_i,
                limit.dE_Hunter_i,
                limit.dCMC_l_i,
                limit.dCMC_c_i,
                limit.dE_94_kl_i,
                limit.dE_94_kc_i,
                limit.dE_94_kh_i,
                limit.dE_2000_kl_i,
                limit.dE_2000_kc_i,
                limit.dE_2000_kh_i,
                limit.dDIN6175_2_i,
                limit.dDIN6175_2_paintout_i,
                limit.UseExplicitInnerLimits,
                limit.Angle,
                limit.Display,
                limit.Active,
                limit.InstrumentOffset,
                limit.InstrumentFactor,
                limit.lGloss,
                limit.uGloss,
                limit.lGloss_i,
                limit.uGloss_i,
                limit.LimitBlobEntity,
                limit.lDeltaDensityIsoE,
                limit.uDeltaDensityIsoE,
                limit.lDeltaDensityIsoE_i,
                limit.uDeltaDensityIsoE_i,
                limit.MidToneSpread,
                limit.MidToneSpread_i,
                limit.DeltaSpotColorToneValue,
                limit.DeltaSpotColorToneValue_i,
                limit.FilterStandardStatus,
                limit.StatusRelativeMode,
                limit.DensityLambdaMaxRelativeMode,
                limit.DensityDinRelativeMode,
                limit.DensityIsoERelativeMode,
                limit.DensityIsoTRelativeMode,
                limit.lDensityIsoE,
                limit.uDensityIsoE,
                limit.lDensityIsoE_i,
                limit.uDensityIsoE_i
            );
        }
        /// <summary>
        /// Central assignment routine shared by the public Create and CopyInternal. Each parameter
        /// is written to exactly one property, null arguments included, so they overwrite whatever
        /// the base Create() put there. Parameters ending in Inner fill the matching _i property;
        /// for example, lowerLInner goes to lL_i while lowerL goes to lL.
        /// </summary>
        private Limit CreateInternal(
            double? deltaECieLab, double? deltaE94, double? deltaE2000,
            double? lowerL, double? upperL, double? lowerA, double? upperA, double? lowerB, double? upperB, double? lowerC, double? upperC, double? lowerH, double? upperH, double? lowerX, double? upperX, double? lowerY, double? upperY, double? lowerZ, double? upperZ,
            double? deltaCmc, double? deltaFmc2, double? deltaEHunter, string illuminant, int? observer, double? borderlinePercent, double? deltaCmcParameterL, double? deltaCmcParameterC, double? deltaE94ParameterL, double? deltaE94ParameterC, double? deltaE94ParameterH, double? deltaE2000ParameterL, double? deltaE2000ParameterC, double? deltaE2000ParameterH,
            SpectrumAdjustmentModeEnum? spectrumCorrectionMode,
            string name, int? targetColorDepth,
            string metamerismIlluminant1, string metamerismIlluminant2, double? deltaToneValueIncrease, double? deltaDensityAnsiT, double? deltaDensityDin, bool? isDin6175Dash1, double? deltaDin6175Dash2, double? deltaDin6175Dash2PaintOut, int? sequence, string limitsOrder, string defaultLimit, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd, bool? subtractGlossSample, double? glossSubtractionSample,
            double? deltaECieLabInner, double? deltaE94Inner, double? deltaE2000Inner, double? lowerLInner, double? upperLInner, double? lowerAInner, double? upperAInner, double? lowerBInner, double? upperBInner, double? lowerCInner, double? upperCInner, double? lowerHInner, double? upperHInner, double? lowerXInner, double? upperXInner, double? lowerYInner,
            double? upperYInner, double? lowerZInner, double? upperZInner, double? deltaCmcInner, double? deltaFmc2Inner, double? deltaEHunterInner, double? deltaCmcParameterLInner, double? deltaCmcParameterCInner, double? deltaE94ParameterLInner, double? deltaE94ParameterCInner, double? deltaE94ParameterHInner, double? deltaE2000ParameterLInner, double? deltaE2000ParameterCInner,
            double? deltaE2000ParameterHInner, double? deltaDin6175Dash2Inner, double? deltaDin6175Dash2PaintOutInner,
            bool useExplicitInnerLimits,
            int? angle, bool? display, bool? active, double? instrumentOffset, double? instrumentFactor, double? lowerGloss, double? upperGloss, double? lowerGlossInner, double? upperGlossInner,
            LimitBlob limitBlobEntity,
            double? lowerDeltaDensityIsoE, double? upperDeltaDensityIsoE, double? lowerDeltaDensityIsoEInner, double? upperDeltaDensityIsoEInner, double? midToneSpread, double? midToneSpreadInner,
            double? deltaSpotColorToneValue, double? deltaSpotColorToneValueInner, string filterStandardStatus, bool? statusRelativeMode, bool? densityLambdaMaxRelativeMode, bool? densityDinRelativeMode, bool? densityIsoERelativeMode, bool? densityIsoTRelativeMode,
            double? lowerDensityIsoE, double? upperDensityIsoE, double? lowerDensityIsoEInner, double? upperDensityIsoEInner
        )
        {
            // The assignments below only overwrite properties, so anything the base Create() sets
            // that is not listed here survives unchanged.
            var limit = Create();

            limit.dE_CIELab = deltaECieLab;
            limit.dE_94 = deltaE94;
            limit.dE_2000 = deltaE2000;
            limit.lL = lowerL;
            limit.uL = upperL;
            limit.la = lowerA;
            limit.ua = upperA;
            limit.lb = lowerB;
            limit.ub = upperB;
            limit.lC = lowerC;
            limit.uC = upperC;
            limit.lh = lowerH;
            limit.uh = upperH;
            limit.lX = lowerX;
            limit.uX = upperX;
            limit.lY = lowerY;
            limit.uY = upperY;
            limit.lZ = lowerZ;
            limit.uZ = upperZ;
            limit.dCMC = deltaCmc;
            limit.dFMC2 = deltaFmc2;
            limit.dE_Hunter = deltaEHunter;
            // Parameter and property names differ in several places, e.g. illuminant to Light,
            // deltaToneValueIncrease to deltaDotGain, isDin6175Dash1 to IsDIN6175_1; match by this
            // list, not by name.
            limit.Light = illuminant;
            limit.Observer = observer;
            limit.BorderlinePercent = borderlinePercent;
            limit.dCMC_l = deltaCmcParameterL;
            limit.dCMC_c = deltaCmcParameterC;
            limit.dE_94_kl = deltaE94ParameterL;
            limit.dE_94_kc = deltaE94ParameterC;
            limit.dE_94_kh = deltaE94ParameterH;
            limit.dE_2000_kl = deltaE2000ParameterL;
            limit.dE_2000_kc = deltaE2000ParameterC;
            limit.dE_2000_kh = deltaE2000ParameterH;
            limit.SpectrumCorrectionMode = spectrumCorrectionMode;
            limit.Name = name;
            limit.TargetColorDepth = targetColorDepth;
            limit.MetamerismLight_1 = metamerismIlluminant1;
            limit.MetamerismLight_2 = metamerismIlluminant2;
            limit.deltaDotGain = deltaToneValueIncrease;
            limit.deltaDensity_ANSI_T = deltaDensityAnsiT;
            limit.deltaDensity_DIN = deltaDensityDin;
            limit.IsDIN6175_1 = isDin6175Dash1;
            limit.dDIN6175_2 = deltaDin6175Dash2;
            limit.dDIN6175_2_paintout = deltaDin6175Dash2PaintOut;
            limit.Sequence = sequence;
            limit.LimitsOrder = limitsOrder;
            limit.DefaultLimit = defaultLimit;
            limit.ApplySaunderson = applySaunderson;
            limit.SubtractGlossStd = subtractGlossStd;
            limit.GlossSubtractionStd = glossSubtractionStd;
            limit.SubtractGlossSample = subtractGlossSample;
            limit.GlossSubtractionSample = glossSubtractionSample;
            // From here to dDIN6175_2_paintout_i, the Inner parameters fill the _i twins of the
            // bounds, deltas and method parameters set above.
            limit.dE_CIELab_i = deltaECieLabInner;
            limit.dE_94_i = deltaE94Inner;
            limit.dE_2000_i = deltaE2000Inner;
            limit.lL_i = lowerLInner;
            limit.uL_i = upperLInner;
            limit.la_i = lowerAInner;
            limit.ua_i = upperAInner;
            limit.lb_i = lowerBInner;
            limit.ub_i = upperBInner;
            limit.lC_i = lowerCInner;
            limit.uC_i = upperCInner;
            limit.lh_i = lowerHInner;
            limit.uh_i = upperHInner;
            limit.lX_i = lowerXInner;
            limit.uX_i = upperXInner;
            limit.lY_i = lowerYInner;
            limit.uY_i = upperYInner;
            limit.lZ_i = lowerZInner;
            limit.uZ_i = upperZInner;
            limit.dCMC_i = deltaCmcInner;
            limit.dFMC2_i = deltaFmc2Inner;
            limit.dE_Hunter_i = deltaEHunterInner;
            limit.dCMC_l_i = deltaCmcParameterLInner;
            limit.dCMC_c_i = deltaCmcParameterCInner;
            limit.dE_94_kl_i = deltaE94ParameterLInner;
            limit.dE_94_kc_i = deltaE94ParameterCInner;
            limit.dE_94_kh_i = deltaE94ParameterHInner;
            limit.dE_2000_kl_i = deltaE2000ParameterLInner;
            limit.dE_2000_kc_i = deltaE2000ParameterCInner;
            limit.dE_2000_kh_i = deltaE2000ParameterHInner;
            limit.dDIN6175_2_i = deltaDin6175Dash2Inner;
            limit.dDIN6175_2_paintout_i = deltaDin6175Dash2PaintOutInner;
            // Comes from a non-nullable parameter, so this flag receives true or false on both the
            // create and copy paths.
            limit.UseExplicitInnerLimits = useExplicitInnerLimits;
            limit.Angle = angle;
            limit.Display = display;
            limit.Active = active;
            limit.InstrumentOffset = instrumentOffset;
            limit.InstrumentFactor = instrumentFactor;
            limit.lGloss = lowerGloss;
            limit.uGloss = upperGloss;
            limit.lGloss_i = lowerGlossInner;
            limit.uGloss_i = upperGlossInner;
            // A null limitBlobEntity is replaced by limitBlobFactory.CreateEmpty(). For example,
            // copying a source whose blob is null gives the copy a new empty blob, while a
            // non-null blob is assigned as the same object it was passed as.
            limit.LimitBlobEntity = limitBlobEntity ?? limitBlobFactory.CreateEmpty();
            limit.lDeltaDensityIsoE = lowerDeltaDensityIsoE;
            limit.uDeltaDensityIsoE = upperDeltaDensityIsoE;
            limit.lDeltaDensityIsoE_i = lowerDeltaDensityIsoEInner;
            limit.uDeltaDensityIsoE_i = upperDeltaDensityIsoEInner;
            limit.MidToneSpread = midToneSpread;
            limit.MidToneSpread_i = midToneSpreadInner;
            limit.DeltaSpotColorToneValue = deltaSpotColorToneValue;
            limit.DeltaSpotColorToneValue_i = deltaSpotColorToneValueInner;
            limit.FilterStandardStatus = filterStandardStatus;
            // The five RelativeMode flags are bool? and are stored as given, so a null stays
            // distinct from false.
            limit.StatusRelativeMode = statusRelativeMode;
            limit.DensityLambdaMaxRelativeMode = densityLambdaMaxRelativeMode;
            limit.DensityDinRelativeMode = densityDinRelativeMode;
            limit.DensityIsoERelativeMode = densityIsoERelativeMode;
            limit.DensityIsoTRelativeMode = densityIsoTRelativeMode;
            limit.lDensityIsoE = lowerDensityIsoE;
            limit.uDensityIsoE = upperDensityIsoE;
            limit.lDensityIsoE_i = lowerDensityIsoEInner;
            limit.uDensityIsoE_i = upperDensityIsoEInner;
            return limit;
        }
        
        #endregion
    }
}
