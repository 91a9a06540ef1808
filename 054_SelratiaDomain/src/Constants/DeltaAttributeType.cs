/*
 * Defines a closed set of delta types. Each one pairs a DELTA_TYPE value with a display name,
 * resolved on demand, and the attribute types it covers. Every instance registers itself in a
 * static dictionary from its constructor during type initialization, so FromEnum and GetAllValues
 * only see the instances declared here. A separate four-entry list marks which delta types support
 * breakdown-level limits, and it can be queried statically or per instance. DeltaE is the default
 * and, together with DeltaE2000, forms the set offered for correction.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.Constants
{
    public class DeltaAttributeType
    {
        /// <summary>
        /// This must stay declared before the instances below, because static initializers run in
        /// textual order and each constructor adds to this dictionary, which would otherwise still
        /// be null.
        /// </summary>
        private static readonly Dictionary<DELTA_TYPE, DeltaAttributeType> Dictionary = new();
        /// <summary>
        /// IsBreakdownLevelLimitDeltaType checks membership here; DotGain is the enum value behind
        /// ToneValueIncrease.
        /// </summary>
        public static readonly DELTA_TYPE[] LimitDeltaTypeForBreakdownLevels =
            [
                DELTA_TYPE.DotGain, 
                DELTA_TYPE.SpotColorToneValueIncrease, 
                DELTA_TYPE.ToneSpread,
                DELTA_TYPE.DeltaSpotColorToneValue
            ];
        /// <summary>
        /// None and Unknown pass no attribute types, so GetAttributeTypes returns an empty array
        /// for them.
        /// </summary>
        public static readonly DeltaAttributeType None = new(DELTA_TYPE.NONE, () => LiteralsResx.NONE);
        public static readonly DeltaAttributeType Unknown = new(DELTA_TYPE.UNKNOWN, () => LiteralsResx.UNKNOWN);
        public static readonly DeltaAttributeType DeltaE = new(DELTA_TYPE.CIELab, () => LiteralsResx.Delta_dE, AttributeType.DeltaE);
        public static readonly DeltaAttributeType DeltaE2000 = new(DELTA_TYPE.E2000, () => LiteralsResx.Delta_E00, AttributeType.DeltaE2000DeltaE);
        public static readonly DeltaAttributeType DeltaECmc = new(DELTA_TYPE.CMC, () => LiteralsResx.Delta_CMC, AttributeType.DeltaECmc);
        public static readonly DeltaAttributeType DeltaE94 = new(DELTA_TYPE.E94, () => LiteralsResx.Delta_E94, AttributeType.DeltaE94DeltaE);
        public static readonly DeltaAttributeType DeltaLab = new(DELTA_TYPE.Lab, () => LiteralsResx.DeltaLab, AttributeType.DeltaL, AttributeType.DeltaA, AttributeType.DeltaB);
        public static readonly DeltaAttributeType DeltaLch = new(DELTA_TYPE.LCH, () => LiteralsResx.DeltaLch, AttributeType.DeltaL, AttributeType.DeltaC, AttributeType.DeltaH);
        public static readonly DeltaAttributeType DeltaEHunter = new(DELTA_TYPE.Hunter, () => LiteralsResx.Delta_dE_Hunter, AttributeType.DeltaEHunterDeltaE);
        public static readonly DeltaAttributeType DeltaEFmc2 = new(DELTA_TYPE.FMC2, () => LiteralsResx.Delta_FMC2, AttributeType.DeltaEFmc2);
        public static readonly DeltaAttributeType DeltaXyz = new(DELTA_TYPE.XYZ, () => LiteralsResx.Limits_XYZ, AttributeType.DeltaX, AttributeType.DeltaY, AttributeType.DeltaZ);
        public static readonly DeltaAttributeType DeltaDin6175Part1 = new(DELTA_TYPE.dE_Limit_DIN6175_1, () => LiteralsResx.Limits_dE_Limit_DIN6175_1, AttributeType.DeltaDin6175Part1);
        public static readonly DeltaAttributeType DeltaDin6175Part2 = new(DELTA_TYPE.DIN6175_2, () => LiteralsResx.Delta_DIN6175_2, AttributeType.DeltaDin6175Part2);
        public static readonly DeltaAttributeType DeltaGloss = new(DELTA_TYPE.Gloss, () => LiteralsResx.Delta_DeltaGloss, AttributeType.DeltaGloss);
        public static readonly DeltaAttributeType ToneValueIncrease = new(DELTA_TYPE.DotGain, () => LiteralsResx.Delta_TVI, AttributeType.ToneValueIncrease);
        public static readonly DeltaAttributeType DensityIsoE = new (DELTA_TYPE.DensityIsoE, () => LiteralsResx.Delta_DensityIsoE, AttributeType.DensityStatusEValue);
        public static readonly DeltaAttributeType DeltaDensityIsoE = new(DELTA_TYPE.DeltaDensityIsoE, () => LiteralsResx.Delta_DeltaDensityIsoE, AttributeType.DeltaDensityIsoE);
        public static readonly DeltaAttributeType SpotColorToneValueIncrease = new(DELTA_TYPE.SpotColorToneValueIncrease, () => LiteralsResx.Delta_SpotColorToneValue, AttributeType.SpotColorToneValueIncrease);
        public static readonly DeltaAttributeType DeltaSpotColorToneValue = new (DELTA_TYPE.DeltaSpotColorToneValue, () => LiteralsResx.Limit_DeltaSpotColorToneValue, AttributeType.DeltaSpotColorToneValue);
        public static readonly DeltaAttributeType MidToneSpread = new(DELTA_TYPE.MidToneSpread, () => LiteralsResx.Delta_MidToneSpread, AttributeType.MidToneSpread);
        public static readonly DeltaAttributeType ToneSpread = new(DELTA_TYPE.ToneSpread, () => LiteralsResx.Delta_ToneSpread, AttributeType.ToneSpread);
        public static readonly DeltaAttributeType BrillianceIndex = new(DELTA_TYPE.BrillianceIndex, () => LiteralsResx.Delta_BrillianceIndex, AttributeType.BrillianceIndex);
        public static readonly DeltaAttributeType DeltaBrillianceIndex = new(DELTA_TYPE.DeltaBrillianceIndex, () => LiteralsResx.Delta_DeltaBrillianceIndex, AttributeType.DeltaBrillianceIndex);
        public static readonly DeltaAttributeType SurfaceTemperature = new(DELTA_TYPE.SurfaceTemperature, () => LiteralsResx.SurfaceTemperature, AttributeType.SurfaceTemperature);
        
        /// <summary>
        /// Registration uses Add, so two instances with the same DELTA_TYPE would throw during type
        /// initialization and every later access to the class would fail. The params array becomes
        /// the instance's attribute list.
        /// </summary>
        private DeltaAttributeType(DELTA_TYPE deltaType, Func<string> displayNameDelegate, params AttributeType[] attributeTypes)
        {
            DeltaType = deltaType;
            DisplayNameDelegate = displayNameDelegate;
            AttributeTypes = attributeTypes;
            Dictionary.Add(DeltaType, this);
        }
        
        public DELTA_TYPE DeltaType { get; }

        private AttributeType[] AttributeTypes { get; }
        
        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public AttributeType[] GetAttributeTypes() => AttributeTypes;

        /// <summary>
        /// True for DotGain (ToneValueIncrease), SpotColorToneValueIncrease, ToneSpread and
        /// DeltaSpotColorToneValue; every other instance returns false.
        /// </summary>
        public bool ClassicLimitWithBreakdownSupport() => IsBreakdownLevelLimitDeltaType(DeltaType);

        private Func<string> DisplayNameDelegate { get; }
        
        /// <summary>
        /// The delegate runs on every read, so the name is resolved when asked for rather than
        /// fixed at type initialization.
        /// </summary>
        public string DisplayName => DisplayNameDelegate.Invoke();

        /// <summary>
        /// Does a linear scan over the four entries; for example, DotGain returns true and CIELab
        /// returns false.
        /// </summary>
        public static bool IsBreakdownLevelLimitDeltaType(DELTA_TYPE deltaType)
        {
            foreach (var value in LimitDeltaTypeForBreakdownLevels)
            {
                if (value == deltaType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for any DELTA_TYPE without a declared instance.
        /// </summary>
        public static DeltaAttributeType? FromEnum(DELTA_TYPE deltaType)
        {
            return Dictionary.TryGetValue(deltaType, out var attributeType) ? attributeType : null;
        }

        /// <summary>
        /// Builds a new array on each call, with DeltaE2000 ahead of DeltaE.
        /// </summary>
        public static DeltaAttributeType[] GetAllValuesForCorrection() => [DeltaE2000, DeltaE];

        /// <summary>
        /// Exposes the dictionary's value collection directly, so it holds every declared instance,
        /// including None and Unknown.
        /// </summary>
        public static IReadOnlyCollection<DeltaAttributeType> GetAllValues() => Dictionary.Values;

        public static DeltaAttributeType Default() => DeltaE;

        /// <summary>
        /// Yields the enum name, not the localized DisplayName.
        /// </summary>
        public override string ToString() => DeltaType.ToString();
    }
}
