/*
 * Turns a flat collection of assessment tolerances into Limit objects, one for each distinct
 * combination of first illuminant/observer, second illuminant/observer and spectrum evaluation.
 * Inside a group, each tolerance is matched by its attribute OID to one delta slot. Its limit
 * entries are reduced to an inner and an outer value by GetUpperBound or GetLowerBound. Both
 * methods filter through PassedLimits, sort the values and take the ends with GetOuterValue and
 * GetInnerValue. The collected values go positionally into ILimitFactory.Create together with an
 * empty blob from ILimitBlobFactory. The set of delta types seen becomes the limit's order list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Collections;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

/// <summary>
/// Holds no state beyond the two injected factories, and each CreateLimits call builds its own
/// result list.
/// </summary>
public class ClassicalLimitFactory
{
    private readonly ILimitFactory limitFactory;
    private readonly ILimitBlobFactory limitBlobFactory;
    /// <summary>
    /// limitFactory builds each Limit from the collected values; limitBlobFactory only supplies the
    /// empty blob handed to every limit.
    /// </summary>
    public ClassicalLimitFactory(ILimitFactory limitFactory, ILimitBlobFactory limitBlobFactory)
    {
        this.limitFactory = limitFactory;
        this.limitBlobFactory = limitBlobFactory;
    }

    /// <summary>
    /// Returns one Limit per tolerance group, in the order in which each group's key first appears
    /// in the input. Null or empty input yields an empty list rather than an exception.
    /// </summary>
    public List<Limit> CreateLimits(IReadOnlyCollection<IAssessmentTolerance> tolerances)
    {
        List<Limit> products = new List<Limit>();

        if (tolerances is null || tolerances.Count == 0)
        {
            return products;
        }

        // The key is the three values joined with '|', so tolerances that differ in any of them go
        // to separate limits. For example, a DeltaE and a DeltaL tolerance that share both
        // illuminant/observer settings and the spectrum evaluation end up in one Limit.
        var groups = tolerances.GroupBy(t => $"{t.IlluminantObserver1}|{t.IlluminantObserver2}|{t.SpectrumEvaluation}").ToArray();

        foreach (var pair in groups)
        {
            var limits = pair.ToArray();

            if (limits.Length == 0)
            {
                continue;
            }

            // The illuminant/observer data for the whole group is read from its first tolerance.
            var fp = limits.First();

            // Only limitDE, limitDECmc, limitDE2000, limitDE94, limitDL, limitDA, limitDB, limitDC
            // and limitDH are assigned in the loop below. Every other local declared here reaches
            // Create with its initial value: null, an empty string, an empty blob or, for
            // isSingleDisplay, true.
            double? colorDifference = null;
            int? cieten = null;
            double? controlTime = null;
            double? toleranceANI = null;
            double? toleranceCMC = null;
            bool? showToleranceSetting = null;
            int? observer = null;

            SingleBoundCriteria? limitDE = null;
            SingleBoundCriteria? limitDECmc = null;
            SingleBoundCriteria? limitDE2000 = null;
            SingleBoundCriteria? limitDE94 = null;
            SingleBoundCriteria? limitDE94sub = null;
            SingleBoundCriteria? limitDE2000sub = null;
            SingleBoundCriteria? limitDHo = null;
            SingleBoundCriteria? limitDS = null;
            SingleBoundCriteria? limitDW = null;
            SingleBoundCriteria? limitHC = null;
            SingleBoundCriteria? limitHH = null;
            SingleBoundCriteria? limitHL = null;
            SingleBoundCriteria? limitHA = null;
            SingleBoundCriteria? limitHB = null;
            SingleBoundCriteria? limitDLo = null;
            SingleBoundCriteria? limitDLt = null;
            SingleBoundCriteria? limitHs = null;
            SingleBoundCriteria? limitHho = null;
            DualBoundCriteria? limitDL = null;
            DualBoundCriteria? limitDA = null;
            DualBoundCriteria? limitDB = null;
            DualBoundCriteria? limitDC = null;
            DualBoundCriteria? limitDH = null;
            DualBoundCriteria? limitDLsub = null;
            DualBoundCriteria? limitDAsub = null;
            DualBoundCriteria? limitDBsub = null;
            DualBoundCriteria? limitDHsub = null;
            DualBoundCriteria? limitDN = null;
            DualBoundCriteria? limitDEsub = null;

            bool? spectrumMeasured = null; bool? spectrumComputed = null;
            double? resultLimitDE = null;
            bool? showResultLimit = null;
            double? toleranceDE = null;
            int? colorDifferenceEquation = null;
            bool? isLimitDB = null;
            bool? isLimitDCg = null;
            double? limitKE = null;
            double? limitKC = null;

            string objectType = "";

            bool? limitDC_MeasurementToken_Active = null;
            bool? limitDB_MeasurementToken_Active = null;
            bool? limitDCg_MeasurementToken_Active = null;
            bool? limitDE_MeasurementToken_Active = null;
            bool? limitDW_MeasurementToken_Active = null;

            // Both settings are mapped, but only the second one's illuminant is passed on. The
            // first supplies the illuminant (twice), the observer and the display name.
            var illuminant1 = IlluminantObserverMapper.MapIlluminantObserverEnum(fp.IlluminantObserver1);
            var illuminant2 = IlluminantObserverMapper.MapIlluminantObserverEnum(fp.IlluminantObserver2);
            SpectrumAdjustmentModeEnum? spectrumMode = null;
            string inHouseDisplayName = "";
            string inHouseName = "";
            bool isSingleDisplay = true; 
            // CreateEmpty is called once per group, and the blob goes to Create unchanged.
            LimitBlob blob = limitBlobFactory.CreateEmpty();
            // A set, so repeated delta types collapse: DeltaA and DeltaB both map to Lab, and
            // DeltaC and DeltaH both map to LCH, each stored once.
            HashSet<DELTA_TYPE> limitsOrder = new HashSet<DELTA_TYPE>();

            foreach (var t in limits)
            {
                // Each tolerance fills the slot for its OID, and a later tolerance with the same
                // OID in the group overwrites the earlier one. The DeltaE-family attributes keep
                // only an upper bound, while the L, a, b, C and H attributes get both bounds.
                if (t.ToleranceAttributeOid == AttributeType.DeltaE2000DeltaE.AttributeOid)
                {
                    limitDE2000 = GetUpperBound(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.E2000);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaE.AttributeOid)
                {
                    limitDE = GetUpperBound(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.CIELab);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaL.AttributeOid)
                {
                    // DeltaL gets both bounds but adds no entry to limitsOrder.
                    limitDL = GetDualBoundCriteria(t.Limits);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaA.AttributeOid)
                {
                    limitDA = GetDualBoundCriteria(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.Lab);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaB.AttributeOid)
                {
                    limitDB = GetDualBoundCriteria(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.Lab);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaC.AttributeOid)
                {
                    limitDC = GetDualBoundCriteria(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.LCH);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaH.AttributeOid)
                {
                    limitDH = GetDualBoundCriteria(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.LCH);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaECmc.AttributeOid)
                {
                    limitDECmc = GetUpperBound(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.CMC);
                }
                else if (t.ToleranceAttributeOid == AttributeType.DeltaE94DeltaE.AttributeOid)
                {
                    limitDE94 = GetUpperBound(t.Limits);
                    limitsOrder.Add(DELTA_TYPE.E94);
                }
                else
                {
                    // An OID outside the eight handled ones aborts the whole call, and limits
                    // already built for earlier groups are discarded with it.
                    throw new NotImplementedException(t.ToleranceAttributeOid.ToString());
                }
            }

            // Arguments are positional and must line up with the factory's parameter order: outer
            // values come first and inner values follow in a later block. Lower bounds arrive
            // already negated by GetLowerBound, so a stored lower of -2.0 is passed as 2.0.
            var limit = limitFactory.Create(
            limitDE?.Outer,
            limitDE94?.Outer,
            limitDE2000?.Outer, 
            limitDL?.Lower.Outer,
            limitDL?.Upper.Outer,
            limitDA?.Lower.Outer, limitDA?.Upper.Outer, limitDB?.Lower.Outer, limitDB?.Upper.Outer,
            limitDC?.Lower.Outer, limitDC?.Upper.Outer, limitDH?.Lower.Outer, limitDH?.Upper.Outer, limitDLsub?.Lower.Outer, limitDLsub?.Upper.Outer, limitDAsub?.Lower.Outer, limitDAsub?.Upper.Outer, limitDBsub?.Lower.Outer, limitDBsub?.Upper.Outer, limitDECmc?.Outer, limitDE94sub?.Outer,
            limitDE2000sub?.Outer,
            illuminant1.Illuminant.Illuminant,
            illuminant1.Observer.Observer,
            colorDifference,
            limitDHo?.Outer,
            limitDS?.Outer,
            limitDW?.Outer,
            limitHC?.Outer, limitHH?.Outer, limitHL?.Outer, limitHA?.Outer, limitHB?.Outer,
            spectrumMode,
            illuminant1.DisplayName,
            cieten,
            illuminant1.Illuminant.Illuminant,
            illuminant2.Illuminant.Illuminant,
            controlTime,
            toleranceANI,
            toleranceCMC,
            showToleranceSetting,
            limitHho?.Outer,
            limitHs?.Outer,
            observer,
            inHouseDisplayName,
            inHouseName,
            spectrumMeasured,
            spectrumComputed,
            resultLimitDE,
            showResultLimit,
            toleranceDE,
            limitDE?.Inner, limitDE94?.Inner, limitDE2000?.Inner,
            limitDL?.Lower.Inner, limitDL?.Upper.Inner, limitDA?.Lower.Inner, limitDA?.Upper.Inner, limitDB?.Lower.Inner, limitDB?.Upper.Inner, limitDC?.Lower.Inner, limitDC?.Upper.Inner, limitDH?.Lower.Inner, limitDH?.Upper.Inner, limitDLsub?.Lower.Inner, limitDLsub?.Lower.Inner, limitDAsub?.Lower.Inner, limitDAsub?.Lower.Inner, limitDBsub?.Lower.Inner, limitDBsub?.Lower.Inner, limitDECmc?.Inner, limitDE94sub?.Inner, limitDE2000sub?.Inner, limitDHo?.Inner, limitDS?.Inner, limitDW?.Inner, limitHC?.Inner, limitHH?.Inner, limitHL?.Inner, limitHA?.Inner, limitHB?.Inner, limitHho?.Inner, limitHs?.Inner,
            isSingleDisplay,
            colorDifferenceEquation,
            isLimitDB,
            isLimitDCg,
            limitKE,
            limitKC,
            limitDEsub?.Lower.Outer,
            limitDEsub?.Upper.Outer,
            limitDEsub?.Lower.Inner,
            limitDEsub?.Upper.Inner,
            blob,
            limitDHsub?.Lower?.Outer, 
            limitDHsub?.Upper?.Outer, 
            limitDHsub?.Lower?.Inner, 
            limitDHsub?.Upper?.Inner,
            limitDLo?.Outer,
            limitDLo?.Inner,
            limitDLt?.Outer,
            limitDLt?.Inner,
            objectType,
            limitDC_MeasurementToken_Active,
            limitDB_MeasurementToken_Active,
            limitDCg_MeasurementToken_Active,
            limitDE_MeasurementToken_Active,
            limitDW_MeasurementToken_Active,
            limitDN?.Lower.Outer, 
            limitDN?.Upper.Outer, 
            limitDN?.Lower.Inner, 
            limitDN?.Upper.Inner);

            // The order list is attached after Create, built from the delta types collected in the
            // loop.
            limit.LimitsOrderAsEnums = new ReadOnlyList<DELTA_TYPE>(limitsOrder.ToArray());

                // Exactly one limit is added per group.
                products.Add(limit);
        }

        return products;
    }

    /// <summary>
    /// Always returns an instance, even when both sides are empty. The lower and upper sides are
    /// read from the same limit entries, each entry contributing its Lower and its Upper value.
    /// </summary>
    private DualBoundCriteria? GetDualBoundCriteria(IReadOnlyCollection<IAssessmentToleranceLimit>? tolerances)
    {
        return new DualBoundCriteria(GetLowerBound(tolerances), GetUpperBound(tolerances));
    }

    /// <summary>
    /// Keeps entries whose Index is at most 2 and drops NaN, infinite, zero and subnormal lower
    /// values. It then sorts them in descending order and negates the picked ends. Lowers -1.0 and
    /// -2.0 sort to [-1.0, -2.0], giving outer -2.0 and inner -1.0, which are returned as Inner 1.0
    /// and Outer 2.0.
    /// </summary>
    private SingleBoundCriteria? GetLowerBound(IReadOnlyCollection<IAssessmentToleranceLimit>? tolerances)
    {
        var values = PassedLimits(tolerances).Select(i => (double)i.Lower).
            Where(i=>!double.IsNaN(i) && !double.IsInfinity(i) && Math.Abs(i) >= 2.2250738585072014E-308 /* double.IsNormal, not on netstandard2.0 */).
            Select(i => (double)i).
            OrderByDescending(i => i).
            ToArray();

        var outerValue = GetOuterValue(values);
        var innerValue = GetInnerValue(values);

        // Negation keeps null as null, so a missing bound does not become a value.
        return new SingleBoundCriteria(innerValue is not null ? -innerValue : null, outerValue is not null ? -outerValue : null);
    }

    /// <summary>
    /// Uses the same filtering as GetLowerBound but sorts in ascending order and does not negate.
    /// Uppers 1.5 and 3.0 give Inner 1.5 and Outer 3.0, and with three entries the middle one is
    /// ignored. If every value is filtered out, both fields are null.
    /// </summary>
    private SingleBoundCriteria? GetUpperBound(IReadOnlyCollection<IAssessmentToleranceLimit>? tolerances)
    {
        // Note: We discard the NaN values here!
        var values = PassedLimits(tolerances).
            Select(i => (double)i.Upper).
            Where(i => !double.IsNaN(i) && !double.IsInfinity(i) && Math.Abs(i) >= 2.2250738585072014E-308 /* double.IsNormal, not on netstandard2.0 */).
            Select(i => (double)i).
            OrderBy(i => i).
            ToArray();

        var outerValue = GetOuterValue(values);
        var innerValue = GetInnerValue(values);
        return new SingleBoundCriteria(innerValue, outerValue);
    }

    /// <summary>
    /// Selects entries by Index alone, keeping any at or below 2. Which value becomes inner or
    /// outer is decided by the callers' sort, not by the Index.
    /// </summary>
    private static IEnumerable<IAssessmentToleranceLimit> PassedLimits(IReadOnlyCollection<IAssessmentToleranceLimit>? tolerances)
    {
        return tolerances.Where(i => i.Index <= 2);
    }

    /// <summary>
    /// Expects values already sorted by the caller, so the last element is the largest upper or the
    /// most negative lower. Empty input yields null.
    /// </summary>
    private double? GetOuterValue(IReadOnlyCollection<double> values)
    {
        if (values.Count > 1)
        {
            return values.Last();
        }

        if (values.Count == 1)
        {
            return values.First();
        }

        return null;
    }

    /// <summary>
    /// Returns the first sorted value only when at least two exist. With a single value there is no
    /// inner limit, and that value serves only as the outer one.
    /// </summary>
    private double? GetInnerValue(IReadOnlyCollection<double> values)
    {
        if (values.Count > 1)
        {
            return values.First();
        }

        return null;
    }

    /// <summary>
    /// Inner and Outer are nullable so that a missing limit stays null through the ?. chains into
    /// Create.
    /// </summary>
    private record SingleBoundCriteria(double? Inner, double? Outer);
    private record DualBoundCriteria(SingleBoundCriteria? Lower, SingleBoundCriteria? Upper);
}
