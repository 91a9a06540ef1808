/*
 * Models the SpectroGuide settings of a standard as a tree of objects that SpectroGuideSettings
 * creates once and never replaces. Scalar settings sit in InheritanceProperty holders whose Value
 * callers change in place, scales carry tolerance groups and are switched on through Activate,
 * colour tolerances exist per geometry, and measured values collect in tolerance groups. All
 * holders are get-only, so code keeps references to them and sets Value rather than swapping
 * objects. The tolerance method chooses which of two separately kept colour settings objects
 * ToleranceSettings returns, so limits entered under one method survive a switch to the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvenex.Data.Common;

namespace Lorvenex.Data.Model.SpectroGuide
{
    /// <summary>
    /// A setting of a standard.
    /// </summary>
    public class InheritanceProperty<T>
    {
        /// <summary>
        /// The default parameter gives false, 0, or null for a reference type such as UserTypeValue
        /// when no value is passed; Value can then be set freely and no change is signalled.
        /// </summary>
        public InheritanceProperty(T value = default)
        {
            Value = value;
        }

        public T Value { get; set; }
    }

    public enum ScaleToleranceMode
    {
        Absolute,
        Relative,
        RelativeInPercent,
        Factor,
    }

    /// <summary>
    /// The tolerance of a scale; unset limits are null.
    /// </summary>
    public class InheritancePropertyScaleTolerance
    {
        /// <summary>
        /// A new tolerance starts Absolute and symmetric, with every limit, the target and the
        /// factor null.
        /// </summary>
        public ScaleToleranceMode Mode { get; set; } = ScaleToleranceMode.Absolute;

        /// <summary>
        /// A symmetric tolerance has its lower limits at the negated upper ones.
        /// </summary>
        public bool? IsSymmetric { get; set; } = true;

        public float? MaxFailed { get; set; }

        public float? MaxWarning { get; set; }

        public float? MinWarning { get; set; }

        public float? MinFailed { get; set; }

        public float? Target { get; set; }

        public float? Factor { get; set; }
    }

    /// <summary>
    /// The tolerances of a scale: one for all geometries and one per geometry.
    /// </summary>
    public class ScaleToleranceGroup
    {
        /// <summary>
        /// Tolerance applies to every geometry and the other three to one geometry each; all four
        /// are built with the group and are get-only, so none is ever null.
        /// </summary>
        public InheritancePropertyScaleTolerance Tolerance { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance Dir45To0 { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance D8Spin { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance D8Spex { get; } = new InheritancePropertyScaleTolerance();
    }

    public class ScalePropertyCollection
    {
        /// <summary>
        /// Holds only the scale's identifier, given once by the constructor.
        /// </summary>
        public ScalePropertyCollection(NumberRange.NumberRangeId identifier)
        {
            Identifier = identifier;
        }

        public NumberRange.NumberRangeId Identifier { get; }
    }

    /// <summary>
    /// The settings of one scale of a standard (shown or not, its tolerances).
    /// </summary>
    public class ToleranceScaleSettingsFascade
    {
        public ToleranceScaleSettingsFascade(NumberRange.NumberRangeId identifier)
        {
            PropertyCollection = new ScalePropertyCollection(identifier);
        }

        public ScalePropertyCollection PropertyCollection { get; }

        /// <summary>
        /// Starts false; the setter is private and Activate only ever sets true, so once active a
        /// scale stays active.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Starts with exactly one group; the list is mutable, so more groups can be added.
        /// </summary>
        public IList<ScaleToleranceGroup> ToleranceGroups { get; } = new List<ScaleToleranceGroup> { new ScaleToleranceGroup() };

        public void Activate()
        {
            IsActive = true;
        }
    }

    public class SpectroGuideScaleSettings : ToleranceScaleSettingsFascade
    {
        public SpectroGuideScaleSettings(NumberRange.NumberRangeId identifier) : base(identifier)
        {
        }

        /// <summary>
        /// Absolute and delta are shown by default, while pass/fail starts off.
        /// </summary>
        public InheritanceProperty<bool> ShowAbsolute { get; } = new InheritanceProperty<bool>(true);

        public InheritanceProperty<bool> ShowDelta { get; } = new InheritanceProperty<bool>(true);

        public InheritanceProperty<bool> PassFail { get; } = new InheritanceProperty<bool>();

        /// <summary>
        /// All three stay false until the three-argument Activate is called; the plain Activate
        /// inherited from the base marks the scale active but visible on no geometry.
        /// </summary>
        public bool IsSpinVisible { get; private set; }

        public bool IsSpexVisible { get; private set; }

        public bool Is45To0Visible { get; private set; }

        /// <summary>
        /// Activates the scale and sets on which geometries its data are shown.
        /// </summary>
        public void Activate(bool isSpinVisible, bool isSpexVisible, bool is45To0Visible)
        {
            // The base Activate runs first so that IsActive is true before the geometry flags are
            // set; calling this again overwrites all three flags.
            Activate();
            IsSpinVisible = isSpinVisible;
            IsSpexVisible = isSpexVisible;
            Is45To0Visible = is45To0Visible;
        }
    }

    /// <summary>
    /// A tinting strength scale: its adjustment (to a percentage) travels with its limits.
    /// </summary>
    public class SpectroGuideTintingStrengthScaleSettings : SpectroGuideScaleSettings
    {
        public SpectroGuideTintingStrengthScaleSettings(NumberRange.NumberRangeId identifier) : base(identifier)
        {
        }

        /// <summary>
        /// Adjustment starts off, with a target of 0 percent.
        /// </summary>
        public InheritanceProperty<bool> Adjust { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<float> AdjustToPercent { get; } = new InheritanceProperty<float>();
    }

    public class SpectroGuideScaleTSSettings : SpectroGuideTintingStrengthScaleSettings
    {
        /// <summary>
        /// Each tinting strength subclass fixes its own identifier, so the standard's list holds
        /// one instance per such scale.
        /// </summary>
        public SpectroGuideScaleTSSettings() : base(NumberRange.Id_SpectroGuideScaleTS)
        {
        }

        /// <summary>
        /// Starts at 0; nothing here checks the range.
        /// </summary>
        public InheritanceProperty<int> Wavelength { get; } = new InheritanceProperty<int>();
    }

    public class SpectroGuideScaleAPPTSSettings : SpectroGuideTintingStrengthScaleSettings
    {
        public SpectroGuideScaleAPPTSSettings() : base(NumberRange.Id_SpectroGuideScaleAPPTS)
        {
        }
    }

    public class SpectroGuideScaleTSMaxSettings : SpectroGuideTintingStrengthScaleSettings
    {
        public SpectroGuideScaleTSMaxSettings() : base(NumberRange.Id_SpectroGuideScaleTSMax)
        {
        }
    }

    /// <summary>
    /// Gloss settings derive straight from the base, so they have no geometry visibility flags and
    /// no three-argument Activate; only the Gloss60 subclass adds PassFail.
    /// </summary>
    public class SpectroGuideGlossScaleSettings : ToleranceScaleSettingsFascade
    {
        public SpectroGuideGlossScaleSettings(NumberRange.NumberRangeId identifier) : base(identifier)
        {
        }

        public InheritanceProperty<bool> ShowAbsolute { get; } = new InheritanceProperty<bool>(true);

        public InheritanceProperty<bool> ShowDelta { get; } = new InheritanceProperty<bool>(true);
    }

    public class SpectroGuideScaleGloss60Settings : SpectroGuideGlossScaleSettings
    {
        public SpectroGuideScaleGloss60Settings() : base(NumberRange.Id_SpectroGuideGloss60)
        {
        }

        public InheritanceProperty<bool> PassFail { get; } = new InheritanceProperty<bool>();
    }

    /// <summary>
    /// The colour tolerances of one geometry.
    /// </summary>
    public class SpectroGuideAngleToleranceSettings
    {
        /// <summary>
        /// Every geometry starts disabled, with a standard error of 0 and all limits unset.
        /// </summary>
        public bool IsEnabled { get; set; }

        public InheritanceProperty<float> StdError { get; } = new InheritanceProperty<float>();

        public InheritancePropertyScaleTolerance DeltaL { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance DeltaA { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance DeltaB { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance DeltaC { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance DeltaH { get; } = new InheritancePropertyScaleTolerance();

        public InheritancePropertyScaleTolerance DeltaE { get; } = new InheritancePropertyScaleTolerance();
    }

    public class SFactorsAngleSettings
    {
        /// <summary>
        /// Starts at SigmaLab, so every geometry begins with Lab weighting.
        /// </summary>
        public InheritanceProperty<float> Sigma { get; } = new InheritanceProperty<float>(NumberRange.SigmaLab);
    }

    public class SFactorsColorSettings
    {
        public SFactorsAngleSettings Dir45To0 { get; } = new SFactorsAngleSettings();

        public SFactorsAngleSettings D8Spin { get; } = new SFactorsAngleSettings();

        public SFactorsAngleSettings D8Spex { get; } = new SFactorsAngleSettings();
    }

    /// <summary>
    /// The S-factor settings. The S-factor computation is not part of this tree, so S-factors
    /// cannot be calculated here (CanCalcSFactors is false).
    /// </summary>
    public class SFactorsSettings
    {
        public InheritanceProperty<bool> AutoCalcSFactors { get; } = new InheritanceProperty<bool>();

        public SFactorsColorSettings ColorSettings { get; } = new SFactorsColorSettings();

        public bool CanCalcSFactors => false;

        /// <summary>
        /// Throws NotSupportedException whatever the argument, null included; callers should test
        /// CanCalcSFactors, which is always false, before calling.
        /// </summary>
        public void CalcSFactors(MeasureValue measureValue)
        {
            throw new NotSupportedException("The S-factor computation is not part of this build.");
        }
    }

    /// <summary>
    /// The colour tolerance settings of a dE tolerance method.
    /// </summary>
    public class SpectroGuideDeltaESettings
    {
        /// <summary>
        /// Only the Lab view is on by default; the other views and both pass/fail flags start off.
        /// </summary>
        public InheritanceProperty<bool> Lab { get; } = new InheritanceProperty<bool>(true);

        public InheritanceProperty<bool> Lch { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> XYZ { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> xyY { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> PassFaildLabCh { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> PassFaildE { get; } = new InheritanceProperty<bool>();

        /// <summary>
        /// Each settings object owns its own S-factors and per-geometry tolerances, so the dE and
        /// XYZ methods never share limits.
        /// </summary>
        public SFactorsSettings SFactorsSettings { get; } = new SFactorsSettings();

        public SpectroGuideAngleToleranceSettings Dir45To0 { get; } = new SpectroGuideAngleToleranceSettings();

        public SpectroGuideAngleToleranceSettings D8Spin { get; } = new SpectroGuideAngleToleranceSettings();

        public SpectroGuideAngleToleranceSettings D8Spex { get; } = new SpectroGuideAngleToleranceSettings();

        /// <summary>
        /// The geometries' tolerances: 45/0, D8 spin, D8 spex.
        /// </summary>
        public IEnumerable<SpectroGuideAngleToleranceSettings> AngleChildren => new[] { Dir45To0, D8Spin, D8Spex };
    }

    /// <summary>
    /// The colour tolerance settings of the XYZ tolerance method (the L/a/b/C/h limits stand for
    /// X/Y/Z/x/y).
    /// </summary>
    public class SpectroGuideDeltaEXyzSettings : SpectroGuideDeltaESettings
    {
        /// <summary>
        /// This extra pass/fail flag exists only under the XYZ method and starts off.
        /// </summary>
        public InheritanceProperty<bool> PassFaildxyXYZ { get; } = new InheritanceProperty<bool>();
    }

    public class ValueSet
    {
        /// <summary>
        /// The measure value is stored as given, with no null check.
        /// </summary>
        public ValueSet(MeasureValue measureValue)
        {
            MeasureValue = measureValue;
        }

        public MeasureValue MeasureValue { get; }
    }

    /// <summary>
    /// The measured values of a standard's tolerance group.
    /// </summary>
    public class ToleranceGroup
    {
        private readonly List<ValueSet> valueSets = new List<ValueSet>();

        /// <summary>
        /// Exposes the live list, so enumeration reflects later additions in the order they were
        /// added.
        /// </summary>
        public IEnumerable<ValueSet> ValueSets => valueSets;

        /// <summary>
        /// Adds the measure value as a new value set.
        /// </summary>
        public void AddMeasureValue(MeasureValue measureValue)
        {
            // No duplicate check is made: adding the same value twice makes two sets, which then
            // sends GetSingleOrTrafoSource to its master search.
            valueSets.Add(new ValueSet(measureValue));
        }

        /// <summary>
        /// The value the group's differences are taken against: its only value set, else its
        /// master (the trafo source); null when there is none.
        /// </summary>
        public MeasureValue GetSingleOrTrafoSource()
        {
            // A single set is returned even when it is not a master. With no sets FirstOrDefault
            // gives null; with sets A, B (master) and C (master) the result is B, the first master
            // in insertion order.
            if (valueSets.Count == 1)
            {
                return valueSets[0].MeasureValue;
            }

            return valueSets.Select(v => v.MeasureValue).FirstOrDefault(m => m.IsMaster);
        }
    }

    public class ValueSettings
    {
        /// <summary>
        /// One default group is created with the settings and is never replaced.
        /// </summary>
        public ToleranceGroup DefaultToleranceGroup { get; } = new ToleranceGroup();
    }

    /// <summary>
    /// The SpectroGuide settings of a standard.
    /// </summary>
    public class SpectroGuideSettings
    {
        private readonly SpectroGuideDeltaESettings deltaESettings = new SpectroGuideDeltaESettings();
        private readonly SpectroGuideDeltaEXyzSettings xyzSettings = new SpectroGuideDeltaEXyzSettings();
        /// <summary>
        /// Fixed at construction with no add or remove; only Activate changes which entries
        /// ScaleSettings yields, and because its Where is deferred, each enumeration reflects the
        /// current activation.
        /// </summary>
        private readonly List<ToleranceScaleSettingsFascade> availableScaleSettings;

        /// <summary>
        /// The list order is the order both AvailableScaleSettings and ScaleSettings yield; the
        /// gloss scales are separate properties and never appear in either.
        /// </summary>
        public SpectroGuideSettings()
        {
            // The index scales the SpectroGuide shows (see its index display settings).
            availableScaleSettings = new List<ToleranceScaleSettingsFascade>
            {
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleWIE313_73),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleWICIE_E313),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleWIBerger),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleYIE313_73),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleYICIEE313),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleYID1925),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleGS),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleSSR),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleMy),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleMc),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleDM),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleMIIllObs),
                new SpectroGuideScaleSettings(NumberRange.Id_SpectroGuideScaleOpacity),
                new SpectroGuideScaleAPPTSSettings(),
                new SpectroGuideScaleTSSettings(),
                new SpectroGuideScaleTSMaxSettings(),
            };
        }

        public ValueSettings ValueSettings { get; } = new ValueSettings();

        /// <summary>
        /// New standards default to the 45/0 geometry and to the SpinSpex selection.
        /// </summary>
        public InheritanceProperty<bool> Is45To0Standard { get; } = new InheritanceProperty<bool>(true);

        public InheritanceProperty<UserTypeValue> SpinSpexSelection { get; } = new InheritanceProperty<UserTypeValue>(SpinSpexEnum.SpinSpex);

        /// <summary>
        /// The default dEStar means ToleranceSettings starts on the dE settings; any method other
        /// than Xyz also selects them.
        /// </summary>
        public InheritanceProperty<UserTypeValue> ToleranceMethode { get; } =
            new InheritanceProperty<UserTypeValue>(SpectroGuideToleranceMethodeEnum.dEStar);

        /// <summary>
        /// The colour tolerances of the tolerance method (XYZ or dE).
        /// </summary>
        public SpectroGuideDeltaESettings ToleranceSettings =>
            ToleranceMethode.Value == SpectroGuideToleranceMethodeEnum.Xyz ? xyzSettings : deltaESettings;

        /// <summary>
        /// Only the first illuminant/observer slot is on by default, set to D65_10; the other two
        /// start Off, and every slot's pass/fail starts off.
        /// </summary>
        public InheritanceProperty<UserTypeValue> IllObs1 { get; } = new InheritanceProperty<UserTypeValue>(IllObsEnum.D65_10);

        public InheritanceProperty<UserTypeValue> IllObs2 { get; } = new InheritanceProperty<UserTypeValue>(IllObsEnum.Off);

        public InheritanceProperty<UserTypeValue> IllObs3 { get; } = new InheritanceProperty<UserTypeValue>(IllObsEnum.Off);

        public InheritanceProperty<bool> IllObs1PassFail { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> IllObs2PassFail { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> IllObs3PassFail { get; } = new InheritanceProperty<bool>();

        public SpectroGuideScaleGloss60Settings Gloss { get; } = new SpectroGuideScaleGloss60Settings();

        /// <summary>
        /// Built on the DGloss60 identifier with the base gloss class, so unlike Gloss it has no
        /// PassFail.
        /// </summary>
        public SpectroGuideGlossScaleSettings GlossDeltaLegacy { get; } = new SpectroGuideGlossScaleSettings(NumberRange.Id_SpectroGuideDGloss60);

        public InheritanceProperty<bool> ViewWeighted { get; } = new InheritanceProperty<bool>();

        /// <summary>
        /// All three statistic displays start Off, and the device statistics display starts on
        /// Delta.
        /// </summary>
        public InheritanceProperty<UserTypeValue> StatisticDisplay1 { get; } = new InheritanceProperty<UserTypeValue>(StatisticEnum.Off);

        public InheritanceProperty<UserTypeValue> StatisticDisplay2 { get; } = new InheritanceProperty<UserTypeValue>(StatisticEnum.Off);

        public InheritanceProperty<UserTypeValue> StatisticDisplay3 { get; } = new InheritanceProperty<UserTypeValue>(StatisticEnum.Off);

        public InheritanceProperty<UserTypeValue> DeviceStatisticsDisplay { get; } =
            new InheritanceProperty<UserTypeValue>(DeviceStatisticDisplayEnum.Delta);

        /// <summary>
        /// Both counts default to 1; no range check is made, so 0 or a negative count is stored as
        /// given.
        /// </summary>
        public InheritanceProperty<int> CountMeasure { get; } = new InheritanceProperty<int>(1);

        public InheritanceProperty<int> CountMeasureStandard { get; } = new InheritanceProperty<int>(1);

        /// <summary>
        /// This and the following flags start false.
        /// </summary>
        public InheritanceProperty<bool> SMC { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> IsOvermeasureAllowed { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> FluoroLimitControl { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> FluoroLimitPassFail { get; } = new InheritanceProperty<bool>();

        /// <summary>
        /// In percent of the dE limit.
        /// </summary>
        public InheritanceProperty<float> FluoroLimit { get; } = new InheritanceProperty<float>();

        /// <summary>
        /// Off by default, like its pass/fail flag, with the limit below starting at 0 percent.
        /// </summary>
        public InheritanceProperty<bool> DeWithoutFluoroLimitEnabled { get; } = new InheritanceProperty<bool>();

        public InheritanceProperty<bool> DeWithoutFluoroLimitPassFail { get; } = new InheritanceProperty<bool>();

        /// <summary>
        /// In percent of the dE limit.
        /// </summary>
        public InheritanceProperty<float> DeWithoutFluoroLimit { get; } = new InheritanceProperty<float>();

        /// <summary>
        /// The scale settings the standard can show.
        /// </summary>
        public IEnumerable<ToleranceScaleSettingsFascade> AvailableScaleSettings => availableScaleSettings;

        /// <summary>
        /// The scale settings the standard shows (the activated ones).
        /// </summary>
        public IEnumerable<ToleranceScaleSettingsFascade> ScaleSettings => availableScaleSettings.Where(s => s.IsActive);
    }
}
