/*
 * Wraps the basic ColorGroup values None through White as fixed instances, each carrying the enum
 * value, a GUID from ColorGroupOid, a localized name and a color preview string. Each instance
 * registers itself in two static lookups during type initialization, one keyed by enum and one by
 * GUID. The From methods read those lookups and fall back to None for anything unregistered, so
 * enum members after White, such as Magenta or Binder, resolve to None.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

public class ColorGroupTypeSafe
{
   /// <summary>
   /// Static fields initialize in textual order, so both lookups must stay declared above the
   /// instances below. Otherwise the constructor would call Add on a null dictionary and type
   /// initialization would fail.
   /// </summary>
   public static readonly Dictionary<Guid, ColorGroupTypeSafe> AllColorGroups = [];

   private static readonly Dictionary<ColorGroup, ColorGroupTypeSafe> AllColorGroupsByEnum = [];

   private ColorGroupTypeSafe(ColorGroup colorGroup, Guid groupOid, Func<string> literalsDelegate, string colorPreview)
   {
      Group = colorGroup;
      GroupOid = groupOid;
      LiteralsDelegate = literalsDelegate;
      ColorPreview = colorPreview;
      // A second instance with the same enum value or GUID makes Add throw, which fails the type's
      // initialization rather than replacing the entry.
      AllColorGroupsByEnum.Add(colorGroup, this);
      AllColorGroups.Add(groupOid, this);
   }

   public ColorGroup Group { get; }

   public Guid GroupOid { get; }

   /// <summary>
   /// The delegate runs on every read, so the text is looked up each time rather than fixed when
   /// the instance is built.
   /// </summary>
   public string DisplayString =>
      LiteralsDelegate.Invoke();

   public string ColorPreview { get; }

   private Func<string> LiteralsDelegate { get; }

   /// <summary>
   /// None has an empty preview string and is the fallback returned by all three lookup methods.
   /// </summary>
   public static readonly ColorGroupTypeSafe None = new(
      colorGroup: ColorGroup.None,
      groupOid: ColorGroupOid.None,
      literalsDelegate: () => LiteralsResx.COLORGROUP_NONE,
      colorPreview: string.Empty);

   public static readonly ColorGroupTypeSafe Yellow = new(
      colorGroup: ColorGroup.Yellow,
      groupOid: ColorGroupOid.Yellow,
      literalsDelegate: () => LiteralsResx.YELLOW,
      colorPreview: "-65791;");

   public static readonly ColorGroupTypeSafe Orange = new(
      colorGroup: ColorGroup.Orange,
      groupOid: ColorGroupOid.Orange,
      literalsDelegate: () => LiteralsResx.ORANGE,
      colorPreview: "-23296;");

   public static readonly ColorGroupTypeSafe Brown = new(
      colorGroup: ColorGroup.Brown,
      groupOid: ColorGroupOid.Brown,
      literalsDelegate: () => LiteralsResx.BROWN,
      colorPreview: "-5952982;");

   public static readonly ColorGroupTypeSafe Red = new(
      colorGroup: ColorGroup.Red,
      groupOid: ColorGroupOid.Red,
      literalsDelegate: () => LiteralsResx.RED,
      colorPreview: "-64768;");

   public static readonly ColorGroupTypeSafe Purple = new(
      colorGroup: ColorGroup.Purple,
      groupOid: ColorGroupOid.Purple,
      literalsDelegate: () => LiteralsResx.PURPLE,
      colorPreview: "-8388480;");

   public static readonly ColorGroupTypeSafe Blue = new(
      colorGroup: ColorGroup.Blue,
      groupOid: ColorGroupOid.Blue,
      literalsDelegate: () => LiteralsResx.BLUE,
      colorPreview: "-15728385;");

   public static readonly ColorGroupTypeSafe Green = new(
      colorGroup: ColorGroup.Green,
      groupOid: ColorGroupOid.Green,
      literalsDelegate: () => LiteralsResx.GREEN,
      colorPreview: "-16744448;");

   public static readonly ColorGroupTypeSafe Black = new(
      colorGroup: ColorGroup.Black,
      groupOid: ColorGroupOid.Black,
      literalsDelegate: () => LiteralsResx.BLACK,
      colorPreview: "-16777216;");

   public static readonly ColorGroupTypeSafe White = new(
      colorGroup: ColorGroup.White,
      groupOid: ColorGroupOid.White,
      literalsDelegate: () => LiteralsResx.WHITE,
      colorPreview: "-1;");

   /// <summary>
   /// A null argument gives None, and a value is passed on to the non-nullable overload.
   /// </summary>
   public static ColorGroupTypeSafe FromEnum(ColorGroup? colorGroup) =>
      colorGroup.HasValue
         ? FromEnum(colorGroup.Value)
         : None;

   /// <summary>
   /// Unregistered values fall back to None. For example, ColorGroup.Cyan has no instance, so
   /// TryGetValue fails and None comes back.
   /// </summary>
   public static ColorGroupTypeSafe FromEnum(ColorGroup colorGroup)
   {
      return !AllColorGroupsByEnum.TryGetValue(colorGroup, out var safeType)
         ? None
         : safeType ?? None;
   }

   /// <summary>
   /// An unknown GUID gives None instead of throwing.
   /// </summary>
   public static ColorGroupTypeSafe FromGuid(Guid colorGroupOid) =>
      AllColorGroups.GetValueOrDefault(colorGroupOid, None);
}
