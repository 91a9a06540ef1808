/*
 * Models recipe types as registered instances with localized display names, resolvable from a
 * nullable enum with Unknown as the fallback for null or unregistered values.
 */
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class RecipeType
{
  public RECIPE_TYPE TypeEnum { get; }
  
  public static RecipeType Default()
  {
    return Unknown;
  }

  public static RecipeType FromEnumOrDefault(RECIPE_TYPE? recipeType)
  {
    // Null goes straight to Default(); otherwise the cast picks the private non-nullable overload.
    return recipeType is null ? Default() : FromEnumOrDefault((RECIPE_TYPE)recipeType);
  }
  
  public static IReadOnlyCollection<RecipeType> AllRecipeTypes => Dictionary.Values;
    
  private static RecipeType FromEnumOrDefault(RECIPE_TYPE recipeType)
  {
    // Any enum value without a registered instance yields Unknown.
    return !Dictionary.TryGetValue(recipeType, out var recipeTypeFound) ? Default() : recipeTypeFound;
  }

  private RecipeType(RECIPE_TYPE recipeType, Func<string> displayNameDelegate)
  {
    TypeEnum = recipeType;
    Check.ArgumentNullCheck(displayNameDelegate, nameof(displayNameDelegate), ".ctor");
    DisplayNameDelegate = displayNameDelegate;
    Dictionary.Add(TypeEnum, this);
  }

  /// <summary>
  /// Declared after the methods but before the instances: static initializers run in textual order,
  /// so the instances must stay below this line or registration would hit a null dictionary.
  /// </summary>
  private static readonly Dictionary<RECIPE_TYPE, RecipeType> Dictionary = [];

  Func<string> DisplayNameDelegate { get; }
  public string DisplayName => DisplayNameDelegate();
  /// <summary>
  /// Returns the localized display name, evaluated again on each call.
  /// </summary>
  public override string ToString()
  {
    return DisplayName;
  }

  public static readonly RecipeType Unknown = new(RECIPE_TYPE.UNKNOWN, () => LiteralsResx.RECIPE_TYPE_UNKNOWN);
  public static readonly RecipeType Development = new(RECIPE_TYPE.DEVELOPMENT, () => LiteralsResx.RECIPE_TYPE_DEVELOPMENT);
  public static readonly RecipeType Master = new(RECIPE_TYPE.MASTER, () => LiteralsResx.RECIPE_TYPE_MASTER);
  public static readonly RecipeType Produced = new(RECIPE_TYPE.PRODUCED, () => LiteralsResx.RECIPE_TYPE_PRODUCED);
  public static readonly RecipeType Qc = new(RECIPE_TYPE.QC, () => LiteralsResx.RECIPE_TYPE_QC);
  public static readonly RecipeType InProduction = new(RECIPE_TYPE.INPRODUCTION, () => LiteralsResx.RECIPE_TYPE_INPRODUCTION);
}
