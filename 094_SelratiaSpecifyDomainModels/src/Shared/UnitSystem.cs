/*
 * Wraps the SI and US imperial unit systems as two fixed instances with display names, registered
 * in a static lookup that FromEnumOrDefault reads. The nested enum's Undefined member has no
 * instance, so it and null both resolve to SI.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Specify.Domain.Models.Shared;

public class UnitSystem
{
   public enum UnitSystemEnum
   {
      Undefined,
      Si,
      UsImperial
   }

   /// <summary>
   /// This must stay above the two instances, which add themselves to it as they are built.
   /// </summary>
   private static readonly Dictionary<UnitSystemEnum, UnitSystem> Dictionary = new();

   /// <summary>
   /// The display text is read once, when the type initializes, and kept as a plain string.
   /// </summary>
   public static readonly UnitSystem SiUnitSystem = new(UnitSystemEnum.Si, LiteralsResx.SIUnitSystem);

   public static readonly UnitSystem UsImperialUnitSystem = new(UnitSystemEnum.UsImperial, LiteralsResx.USImperialUnitSystem);

   private UnitSystem(UnitSystemEnum unistSystemEnum, string displayName)
   {
      EnumValue = unistSystemEnum;
      DisplayName = displayName;
      Dictionary.Add(unistSystemEnum, this);
   }

   public UnitSystemEnum EnumValue { get; }

   public string DisplayName { get; }

   public override string ToString() =>
      DisplayName;

   public static UnitSystem Default() =>
      SiUnitSystem;

   public static UnitSystem FromEnumOrDefault(UnitSystemEnum? modeEnum) =>
      modeEnum.HasValue
         ? FromEnumOrDefault(modeEnum.Value)
         : Default();

   public static UnitSystem FromEnumOrDefault(UnitSystemEnum modeEnum) =>
      !Dictionary.TryGetValue(modeEnum, out var mode)
         ? Default()
         : mode;
}
