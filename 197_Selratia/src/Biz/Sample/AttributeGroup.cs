/*
 * Builds a fixed, process-wide catalogue of limit attribute groups. Each group pairs a DELTA_TYPE
 * with three things: the value field names it stores, the LimitAttribute indexes it covers, and
 * any extra group parameter names. The static constructor creates every group once and appends it
 * to a list, which becomes AllAttributeGroups in creation order. It also stores each group in a
 * dictionary keyed by delta type, so GetAttributeGroup can look it up directly. Apart from that,
 * instances are plain holders whose Name comes from the enum value, and DisplayName and ToString
 * pass that name through the shared Literals lookup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Biz.Sample
{
    /// <summary>
    /// Its four fields are set only by the constructor, but the arrays are shared rather than
    /// copied. Changing an element obtained through a getter therefore changes the group that every
    /// caller sees.
    /// </summary>
    public class AttributeGroup : IAttributeGroup
    {
        private readonly DELTA_TYPE deltaType;
        /// <summary>
        /// Column names that hold this group's values. Range-style types use four names per
        /// attribute, in the order l, l_i, u_i, u; for example, Lab has three attributes, giving
        /// twelve names. Single-value types use two names per attribute, the _i name first and then
        /// the plain name.
        /// </summary>
        private readonly string[] valueFields;
        private readonly LimitAttribute.AttributeIndex[] attributes;
        /// <summary>
        /// Names of extra settings the group carries beyond its values. This is empty for most
        /// groups, has two names for CMC and three each for E94 and E2000.
        /// </summary>
        private readonly string[] groupParameters;

        /// <summary>
        /// All groups in the order the static constructor created them; exposed through
        /// AllAttributeGroups.
        /// </summary>
        static readonly AttributeGroup[] AttributeGroups;
        /// <summary>
        /// Lookup by delta type. A later assignment for the same key replaces the earlier one, so
        /// the dictionary holds the last group registered under each type.
        /// </summary>
        static readonly IDictionary<DELTA_TYPE, AttributeGroup> AttributeGroupsIndex;

        /// <summary>
        /// Shared localization source used to turn Name into display text. Static field
        /// initializers run before the static constructor body, so it is already assigned when
        /// groups are built.
        /// </summary>
        static readonly Literals Lit = Literals.Instance;

        /// <summary>
        /// Runs once, before the type is first used. Each block constructs a group, adds it to the
        /// list and indexes it by its own DeltaType, so both collections reference the same
        /// instances.
        /// </summary>
        static AttributeGroup()
        {
            var list = new List<AttributeGroup>();
            AttributeGroupsIndex = new Dictionary<DELTA_TYPE, AttributeGroup>();

            // Single-value pattern: two value fields (the _i name, then the plain name) for one
            // attribute, and no group parameters.
            var lg = new AttributeGroup(
                DELTA_TYPE.CIELab,
                new[] { "dE_CIELab_i", "dE_CIELab" },
                new[] { LimitAttribute.AttributeIndex.dE },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // Besides its value fields, CMC also carries two group parameters, dCMC_l and dCMC_c.
            lg = new AttributeGroup(
                DELTA_TYPE.CMC,
                new[] { "dCMC_i", "dCMC" },
                new[] { LimitAttribute.AttributeIndex.dCMC },
                new[] { "dCMC_l", "dCMC_c" });

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaLab
            lg = new AttributeGroup(DELTA_TYPE.Lab,
                new[]
                {
                    "lL", "lL_i", "uL_i", "uL", "la", "la_i", "ua_i", "ua", "lb", "lb_i", "ub_i", "ub"
                },
                new[]
                {
                    LimitAttribute.AttributeIndex.dL,
                    LimitAttribute.AttributeIndex.da,
                    LimitAttribute.AttributeIndex.db
                },
                new string[0]);

            // Lab lists twelve value fields, four each for L, a and b, in the same order as its
            // three attribute indexes dL, da and db.
            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaLCh
            lg = new AttributeGroup(
                DELTA_TYPE.LCH,
                new[]
                {
                    "lL", "lL_i", "uL_i", "uL", "lC", "lC_i", "uC_i", "uC", "lh", "lh_i", "uh_i", "uh"
                },
                new[]
                {
                    LimitAttribute.AttributeIndex.dL,
                    LimitAttribute.AttributeIndex.dC,
                    LimitAttribute.AttributeIndex.dh
                },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaXYZ
            lg = new AttributeGroup(DELTA_TYPE.XYZ,
                new[]
                {
                    "lX", "lX_i", "uX_i", "uX", "lY", "lY_i", "uY_i", "uY", "lZ", "lZ_i", "uZ_i", "uZ"
                },
                new[]
                {
                    LimitAttribute.AttributeIndex.dX,
                    LimitAttribute.AttributeIndex.dY,
                    LimitAttribute.AttributeIndex.dZ
                },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // FMC2
            lg = new AttributeGroup(
                DELTA_TYPE.FMC2,
                new[] { "dFMC2_i", "dFMC2" },
                new[] { LimitAttribute.AttributeIndex.dFMC2 },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // Hunter
            lg = new AttributeGroup(
                DELTA_TYPE.Hunter,
                new[] { "dE_Hunter_i", "dE_Hunter" },
                new[] { LimitAttribute.AttributeIndex.dE_Hunter },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaE_94
            lg = new AttributeGroup(
                DELTA_TYPE.E94,
                new[] { "dE_94_i", "dE_94" },
                new[] { LimitAttribute.AttributeIndex.dE94 },
                new[] { "dE_94_kl", "dE_94_kc", "dE_94_kh" });

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaE_2000
            lg = new AttributeGroup(
                DELTA_TYPE.E2000,
                new[] { "dE_2000_i", "dE_2000" },
                new[] { LimitAttribute.AttributeIndex.dE00 },
                new[] { "dE_2000_kl", "dE_2000_kc", "dE_2000_kh" });

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // dE
            lg = new AttributeGroup(
                DELTA_TYPE.CIELab,
                new[] { "dE_CIELab_i", "dE_CIELab" },
                new[] { LimitAttribute.AttributeIndex.dE },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DIN6175-2
            lg = new AttributeGroup(
                DELTA_TYPE.DIN6175_2,
                new[] { "dDIN6175_2_i", "dDIN6175_2", "dDIN6175_2_paintout_i", "dDIN6175_2_paintout" },
                new[]
                {
                    LimitAttribute.AttributeIndex.DIN6175_2, LimitAttribute.AttributeIndex.DIN6175_2_paintout
                },
                new string[0]);

            // DIN6175_2 covers two attributes with two value fields each, so its four names pair
            // up in order with the two attribute indexes.
            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaGloss
            lg = new AttributeGroup(DELTA_TYPE.Gloss,
                new[] { "lGloss", "lGloss_i", "uGloss_i", "uGloss" },
                new[] { LimitAttribute.AttributeIndex.DeltaGloss },
                new string[0]);

            // Gloss, DeltaDensityIsoE, DensityIsoE, BrillianceIndex and DeltaBrillianceIndex all
            // follow the range pattern: one attribute with four value fields.
            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // BreakdownLevelLimits
            lg = new AttributeGroup(
                DELTA_TYPE.BreakdownLevelLimits,
                new[] { "LimitBlob" },
                new[] { LimitAttribute.AttributeIndex.dotGain },
                new string[0]);

            // The groups registered with the single value field LimitBlob are exactly the four
            // types that IsBreakdownLevelLimit recognises.
            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaDensityIsoE
            lg = new AttributeGroup(DELTA_TYPE.DeltaDensityIsoE,
                new[] { "lDeltaDensityIsoE", "lDeltaDensityIsoE_i", "uDeltaDensityIsoE_i", "uDeltaDensityIsoE" },
                new[] { LimitAttribute.AttributeIndex.DeltaDensityIsoE },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // SpotColorToneValueIncrease
            lg = new AttributeGroup(DELTA_TYPE.SpotColorToneValueIncrease,
                new[] { "LimitBlob" },
                new[] { LimitAttribute.AttributeIndex.SpotColorToneValueIncrease },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // SpotColorToneValue
            lg = new AttributeGroup(DELTA_TYPE.DeltaSpotColorToneValue,
                new[] { "LimitBlob" },
                new[] { LimitAttribute.AttributeIndex.DeltaSpotColorToneValue },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // ToneSpread
            lg = new AttributeGroup(DELTA_TYPE.ToneSpread,
                new[] { "LimitBlob" },
                new[] { LimitAttribute.AttributeIndex.ToneSpread },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DensityIsoE
            lg = new AttributeGroup(
                DELTA_TYPE.DensityIsoE,
                new[] { "lDensityIsoE", "lDensityIsoE_i", "uDensityIsoE_i", "uDensityIsoE" },
                new[] { LimitAttribute.AttributeIndex.DensityIsoE },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // BrillianceIndex
            lg = new AttributeGroup(DELTA_TYPE.BrillianceIndex,
                new[] { "lBrillianceIndex", "lBrillianceIndex_i", "uBrillianceIndex_i", "uBrillianceIndex" },
                new[] { LimitAttribute.AttributeIndex.BrillianceIndex },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // DeltaBrillianceIndex
            lg = new AttributeGroup(DELTA_TYPE.DeltaBrillianceIndex,
                new[]
                {
                    "lDeltaBrillianceIndex", "lDeltaBrillianceIndex_i", "uDeltaBrillianceIndex_i",
                    "uDeltaBrillianceIndex"
                },
                new[] { LimitAttribute.AttributeIndex.DeltaBrillianceIndex },
                new string[0]);

            list.Add(lg);
            AttributeGroupsIndex[lg.DeltaType] = lg;

            // Turns the list into the array that AllAttributeGroups returns, preserving
            // registration order.
            AttributeGroups = list.ToArray();
        }

        /// <summary>
        /// Returns the shared array itself, so writing into it changes the catalogue for the whole
        /// process.
        /// </summary>
        public static AttributeGroup[] AllAttributeGroups
        {
            get { return AttributeGroups; }
        }

        /// <summary>
        /// Uses the dictionary indexer, so a delta type that was never registered throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public static AttributeGroup GetAttributeGroup(DELTA_TYPE deltaType)
        {
            return AttributeGroupsIndex[deltaType];
        }

        #region Constructors

        /// <summary>
        /// Stores the given arrays by reference, without copying or null checks. The catalogue
        /// passes empty arrays, not null, where a group has no parameters.
        /// </summary>
        public AttributeGroup(
            DELTA_TYPE deltaType,
            string[] valueFields,
            LimitAttribute.AttributeIndex[] attributes,
            string[] groupParameters)
        {
            this.deltaType = deltaType;
            this.valueFields = valueFields;
            this.attributes = attributes;
            this.groupParameters = groupParameters;
        }

        #endregion

        #region Properties

        public DELTA_TYPE DeltaType
        {
            [DebuggerStepThrough]
            get { return deltaType; }
        }

        /// <summary>
        /// The numeric value of the delta type enum, not the group's position in
        /// AllAttributeGroups.
        /// </summary>
        public int Index
        {
            get { return (int)deltaType; }
        }

        public string DeltaTypeName
        {
            get
            {
                return DeltaType.ToString();
            }
        }

        /// <summary>
        /// The key for the literal lookup, built from the enum name; for example, DELTA_TYPE.Gloss
        /// gives "Limits Gloss".
        /// </summary>
        public string Name
        {
            get { return "Limits " + deltaType.ToString(); }
        }

        /// <summary>
        /// The localized form of Name, looked up on each read; ToString returns the same text.
        /// </summary>
        public string DisplayName
        {
            get { return Lit.GetLiteral(Name); }
        }

        public string[] ValueFields
        {
            [DebuggerStepThrough]
            get { return valueFields; }
        }

        public LimitAttribute.AttributeIndex[] Attributes
        {
            [DebuggerStepThrough]
            get { return attributes; }
        }

        public string[] GroupParameters
        {
            [DebuggerStepThrough]
            get { return groupParameters; }
        }

        #endregion


        #region Overridden Methods

        /// <summary>
        /// Looks up the same literal as DisplayName, so converting a group to a string yields its
        /// localized name.
        /// </summary>
        public override string ToString()
        {
            return Literals.Instance.GetLiteral(Name);
        }

        #endregion

        /// <summary>
        /// True for the four delta types whose groups keep their limits in the single LimitBlob
        /// field rather than in per-value columns. It checks DeltaType only.
        /// </summary>
        public bool IsBreakdownLevelLimit()
        {
            return this.DeltaType == DELTA_TYPE.BreakdownLevelLimits
                   || this.DeltaType == DELTA_TYPE.SpotColorToneValueIncrease
                   || this.DeltaType == DELTA_TYPE.ToneSpread
                   || this.DeltaType == DELTA_TYPE.DeltaSpotColorToneValue;
        }
    }
}
