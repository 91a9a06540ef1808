/*
 * Wraps the first nine IngredientType values, Binder through InkmatchLeftover, as fixed instances
 * that carry a localized display name. Each constructor call registers the instance in a static
 * lookup, and FromEnumOrDefault reads that lookup. Any value without an instance, such as None or
 * Solid, gets Binder.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

public class IngredientTypeSafe
{
   /// <summary>
   /// This must stay above the instances: static initializers run top to bottom and each
   /// constructor adds to this dictionary, so declaring it later would leave it null when the first
   /// instance is built. A repeated enum value would make Add throw.
   /// </summary>
   private static readonly Dictionary<IngredientType, IngredientTypeSafe> Dictionary = [];

   public static readonly IngredientTypeSafe Binder = new(IngredientType.Binder, () => LiteralsResx.BINDER);
   public static readonly IngredientTypeSafe Colorant = new(IngredientType.Colorant, () => LiteralsResx.COLORANT);
   public static readonly IngredientTypeSafe Additive = new(IngredientType.Additive, () => LiteralsResx.ADDITIVE);
   /// <summary>
   /// Effectpigment shows the EFFECT text.
   /// </summary>
   public static readonly IngredientTypeSafe Effectpigment = new(IngredientType.Effectpigment, () => LiteralsResx.EFFECT);
   public static readonly IngredientTypeSafe Leftover = new(IngredientType.Leftover, () => LiteralsResx.LEFTOVER);
   public static readonly IngredientTypeSafe Solvent = new(IngredientType.Solvent, () => LiteralsResx.SOLVENT);
   public static readonly IngredientTypeSafe Hardener = new(IngredientType.Hardener, () => LiteralsResx.HARDENER);
   public static readonly IngredientTypeSafe TechBinder = new(IngredientType.TechBinder, () => LiteralsResx.TECHNICAL_BINDER);
   public static readonly IngredientTypeSafe InkMatchLeftover = new(IngredientType.InkmatchLeftover, () => LiteralsResx.INKMATCH_LEFTOVER);

   private IngredientTypeSafe(IngredientType enumType, Func<string> literalsDelegate)
   {
      EnumType = enumType;
      LiteralsDelegate = literalsDelegate;
      Dictionary.Add(EnumType, this);
   }

   /// <summary>
   /// The delegate is invoked on each read, so the name is not fixed at construction.
   /// </summary>
   public string DisplayName =>
      LiteralsDelegate.Invoke();

   private Func<string> LiteralsDelegate { get; }

   public IngredientType EnumType { get; }

   public override string ToString() =>
      DisplayName;

   /// <summary>
   /// For example, IngredientType.Tint has no instance, so TryGetValue fails and Default gives
   /// Binder.
   /// </summary>
   public static IngredientTypeSafe FromEnumOrDefault(IngredientType enumType) =>
      !Dictionary.TryGetValue(enumType, out var mode)
         ? Default()
         : mode;

   public static IngredientTypeSafe Default() =>
      Binder;
}
