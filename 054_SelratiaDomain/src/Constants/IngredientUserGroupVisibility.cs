/*
 * Defines three IngredientUserGroupVisibility options, Undefined, Visible and Hidden, each pairing
 * an enum value with a localized name, plus a lookup from the enum back to the option. Instances
 * register themselves, from the private constructor, in the dictionary declared above them.
 * Lookups that miss fall back to Undefined.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class IngredientUserGroupVisibility
{
    private static readonly Dictionary<IngredientUserGroupVisibilityEnum, IngredientUserGroupVisibility> Dictionary =
        [];

    public static readonly IngredientUserGroupVisibility Undefined = new(
        IngredientUserGroupVisibilityEnum.Undefined,
        () => LiteralsResx.UNDEFINED);

    public static readonly IngredientUserGroupVisibility Visible = new(
        IngredientUserGroupVisibilityEnum.Visible,
        () => LiteralsResx.Visible);

    public static readonly IngredientUserGroupVisibility Hidden = new(
        IngredientUserGroupVisibilityEnum.Hidden,
        () => LiteralsResx.HIDDEN);

    private IngredientUserGroupVisibility(
        IngredientUserGroupVisibilityEnum typeEnum,
        Func<string> displayNameDelegate)
    {
        TypeEnum = typeEnum;

        DisplayNameDelegate = displayNameDelegate;

        Dictionary.Add(TypeEnum, this);
    }

    public IngredientUserGroupVisibilityEnum TypeEnum { get; }

    private Func<string> DisplayNameDelegate { get; }

    /// <summary>
    /// Resolved on each read, so it returns the resource text in effect at that time.
    /// </summary>
    public string DisplayName => DisplayNameDelegate.Invoke();

    /// <summary>
    /// ToString gives the enum name, while DisplayName gives the localized text.
    /// </summary>
    public override string ToString()
    {
        return TypeEnum.ToString();
    }

    public static IngredientUserGroupVisibility Default()
    {
        return Undefined;
    }

    public static IngredientUserGroupVisibility FromEnumOrDefault(IngredientUserGroupVisibilityEnum? visibilityEnum)
    {
        // Null or unregistered values give Undefined, the same instance Default() returns.
        if (visibilityEnum == null) return Default();

        return Dictionary.TryGetValue(visibilityEnum.Value, out var type)
            ? type
            : Default();
    }

    public static IReadOnlyCollection<IngredientUserGroupVisibility> GetAll()
    {
        return Dictionary.Values;
    }
}
