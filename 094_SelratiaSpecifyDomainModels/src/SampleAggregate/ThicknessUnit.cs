/*
 * Describes each supported thickness unit as a fixed instance holding its enum value, default
 * minimum and maximum thickness, unit system, and long and short localized names. It also converts
 * values between those units and millimeters. The constructor registers every instance in a static
 * lookup keyed by THICKNESS_UNIT, which FromEnumOrDefault and AllThicknessUnits read. The seven
 * units millimeter through bcm have instances; later THICKNESS_UNIT members have none, fall back
 * to millimeters in the lookup, and give NaN in both conversion methods.
 */
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.Shared;

namespace Selratia.Specify.Domain.Models.SampleAggregate;

public class ThicknessUnit
{
   public THICKNESS_UNIT UnitEnum { get; }

   public string DisplayNameShort =>
      DisplayNameShortDelegate.Invoke();

   private Func<string> DisplayNameShortDelegate { get; }

   public string DisplayNameLong =>
      DisplayNameLongDelegate.Invoke();

   private Func<string> DisplayNameLongDelegate { get; }

   /// <summary>
   /// Per-unit defaults are stored as given, and nothing in this class checks a value against them.
   /// </summary>
   public double DefaultMinThickness { get; }

   public double DefaultMaxThickness { get; }

   public UnitSystem UnitSystem { get; }

   private ThicknessUnit(
      THICKNESS_UNIT thicknessUnit,
      double defaultMinThickness,
      double defaultMaxThickness,
      UnitSystem unitSystem,
      Func<string> displayNameLongDelegate,
      Func<string> displayNameShortDelegate)
   {
      UnitEnum = thicknessUnit;
      DefaultMinThickness = defaultMinThickness;
      DefaultMaxThickness = defaultMaxThickness;
      UnitSystem = unitSystem;
      DisplayNameLongDelegate = displayNameLongDelegate;
      DisplayNameShortDelegate = displayNameShortDelegate;
      // Because the constructor registers each instance, a second instance for the same enum value
      // throws during type initialization.
      Dictionary.Add(UnitEnum, this);
   }

   /// <summary>
   /// Static initializers run in textual order, so this must stay above the instance fields that
   /// follow. The constructor's position does not matter, only the order of the fields.
   /// </summary>
   private static readonly Dictionary<THICKNESS_UNIT, ThicknessUnit> Dictionary = new();

   /// <summary>
   /// Millimeter is also the fallback returned by Default.
   /// </summary>
   public static readonly ThicknessUnit Millimeter = new(
      THICKNESS_UNIT.millimeter,
      1e-5,
      250,
      UnitSystem.SiUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_millimeters,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_millimeters);

   /// <summary>
   /// Building the first SI instance reads UnitSystem.SiUnitSystem, which starts UnitSystem's own
   /// type initialization.
   /// </summary>
   public static readonly ThicknessUnit Microns = new(
      THICKNESS_UNIT.microns,
      1e-3,
      1e+5,
      UnitSystem.SiUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_microns,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_microns);

   public static readonly ThicknessUnit Inches = new(
      THICKNESS_UNIT.inches,
      0.0000005,
      10,
      UnitSystem.UsImperialUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_inches,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_inches);

   public static readonly ThicknessUnit Mils = new(
      THICKNESS_UNIT.mils,
      0.0004,
      1e+5,
      UnitSystem.UsImperialUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_mils,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_mils);

   public static readonly ThicknessUnit GramPerSquareMeter = new(
      THICKNESS_UNIT.g_m2,
      1e-3,
      1e+5,
      UnitSystem.SiUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_g_m2,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_g_m2);

   public static readonly ThicknessUnit CubicCentiMetersPerSquareMeters = new(
      THICKNESS_UNIT.cm3pm2,
      1e-2,
      1e+2,
      UnitSystem.SiUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_cm3pm2,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_cm3pm2);

   public static readonly ThicknessUnit BillionCubicMicronsPerSquareInches = new(
      THICKNESS_UNIT.bcm,
      2,
      8,
      UnitSystem.UsImperialUnitSystem,
      () => LiteralsResx.THICKNESS_UNIT_bcm,
      () => LiteralsResx.SHORT_THICKNESS_UNIT_bcm);

   public override string ToString() =>
      DisplayNameLong;

   /// <summary>
   /// Null and unregistered values both give Millimeter. For example, THICKNESS_UNIT.MIL4 has no
   /// instance.
   /// </summary>
   public static ThicknessUnit FromEnumOrDefault(THICKNESS_UNIT? thicknessUnitEnum) =>
      !thicknessUnitEnum.HasValue
         ? Default()
         : !Dictionary.TryGetValue(thicknessUnitEnum.Value, out var unit)
            ? Default()
            : unit;

   public static ThicknessUnit Default() =>
      Millimeter;

   /// <summary>
   /// Returns the dictionary's live value collection, not a copy, typed as read-only for callers.
   /// </summary>
   public static IReadOnlyCollection<ThicknessUnit> AllThicknessUnits =>
      Dictionary.Values;

   /// <summary>
   /// Multiplies by the unit's factor: 2 inches gives 2 × 25.4 = 50.8 mm, and 500 microns gives 0.5
   /// mm. Members without a case, such as MIL_x_100, give NaN.
   /// </summary>
   public static double ThicknessToMillimeter(double value, THICKNESS_UNIT unit)
   {
      return unit switch
      {
         THICKNESS_UNIT.inches => value * THICKNESS_CONVERSION_FACTORS.inches2mm,
         THICKNESS_UNIT.microns => value * THICKNESS_CONVERSION_FACTORS.microns2mm,
         THICKNESS_UNIT.mils => value * THICKNESS_CONVERSION_FACTORS.mils2mm,
         THICKNESS_UNIT.g_m2 => value * THICKNESS_CONVERSION_FACTORS.g_m2_2mm,
         THICKNESS_UNIT.cm3pm2 => value * THICKNESS_CONVERSION_FACTORS.cm3pm2ToMm,
         THICKNESS_UNIT.bcm => value * THICKNESS_CONVERSION_FACTORS.bcmToMm,
         THICKNESS_UNIT.millimeter => value,
         _ => double.NaN
      };
   }

   /// <summary>
   /// The inverse of ThicknessToMillimeter, dividing by the same factor: 2.54 mm gives 100 mils and
   /// 1 mm gives 1000 microns. The same unhandled members give NaN.
   /// </summary>
   public static double ThicknessFromMillimeter(double value, THICKNESS_UNIT unit)
   {
      return unit switch
      {
         THICKNESS_UNIT.inches => value / THICKNESS_CONVERSION_FACTORS.inches2mm,
         THICKNESS_UNIT.microns => value / THICKNESS_CONVERSION_FACTORS.microns2mm,
         THICKNESS_UNIT.mils => value / THICKNESS_CONVERSION_FACTORS.mils2mm,
         THICKNESS_UNIT.g_m2 => value / THICKNESS_CONVERSION_FACTORS.g_m2_2mm,
         THICKNESS_UNIT.cm3pm2 => value / THICKNESS_CONVERSION_FACTORS.cm3pm2ToMm,
         THICKNESS_UNIT.bcm => value / THICKNESS_CONVERSION_FACTORS.bcmToMm,
         THICKNESS_UNIT.millimeter => value,
         _ => double.NaN
      };
   }
}
