/*
 * Defines a fixed set of UI themes as static instances that register themselves in a private
 * dictionary, keyed by UiStyleEnumeration, as they are built. Lookups go through that dictionary:
 * GetUiStyleByEnum resolves a stored enum to its style, and GetAllSpecialStyles returns the styles
 * typed SpecialTheme.
 */
namespace Selratia.Domain.DbEntities.Settings;

public class UiStyle
{
    public UiStyle(
        string displayName,
        string themeCssClassName,
        string iconCssClass,
        UiStyleEnumeration uiStyleEnumeration,
        UiStyleTypeEnumeration uiStyleTypeEnumeration)
    {
        DisplayName = displayName;
        ThemeCssClassName = themeCssClassName;
        IconCssClass = iconCssClass;
        this.UiStyleEnumeration = uiStyleEnumeration;
        this.UiStyleTypeEnumeration = uiStyleTypeEnumeration;
        // Dictionary.Add throws on a repeated key, so two styles sharing one enum value would make
        // the type initializer fail.
        Dictionary.Add(uiStyleEnumeration, this);
    }
    
    /// <summary>
    /// Must stay declared above the style fields: static initializers run in text order, and a
    /// constructor calling Add before this line runs would hit a null dictionary.
    /// </summary>
    private static readonly Dictionary<UiStyleEnumeration, UiStyle> Dictionary = new();
    
    public static readonly UiStyle Light = new("Light", "", "far fa-moon",
        UiStyleEnumeration.LightMosaic, UiStyleTypeEnumeration.DefaultTheme);

    public static readonly UiStyle Halloween = new("Halloween", "halloween-style", "fas fa-spider",
        UiStyleEnumeration.Halloween, UiStyleTypeEnumeration.SpecialTheme);

    public static readonly UiStyle Christmas = new("Christmas", "christmas-style", "far fa-snowflake",
        UiStyleEnumeration.Christmas, UiStyleTypeEnumeration.SpecialTheme);
    
    public static readonly UiStyle StartWars = new("Star Wars", "star-wars-style", "fab fa-galactic-republic",
        UiStyleEnumeration.StarWars, UiStyleTypeEnumeration.SpecialTheme);
    
    public static readonly UiStyle StPatricksDay = new("St. Patrick's Day", "st-patricks-day-style", "fas fa-beer",
        UiStyleEnumeration.StPatricksDay, UiStyleTypeEnumeration.SpecialTheme);

    public string DisplayName { get; }
    public string ThemeCssClassName { get; }
    public string IconCssClass { get; }
    public UiStyleEnumeration UiStyleEnumeration { get; }
    public UiStyleTypeEnumeration UiStyleTypeEnumeration { get; }

    public static UiStyle GetUiStyleByEnum(UiStyleEnumeration uiStyleEnumeration)
    {
        if (Dictionary.TryGetValue(uiStyleEnumeration, out var uiStyle))
        {
            return uiStyle;
        }
        // Any enum value without a registered style, such as an unknown stored number, falls back
        // to Light.
        return Light;
    }
    
    /// <summary>
    /// Builds a new list on each call; with the styles shown, it holds the four SpecialTheme styles
    /// but not Light.
    /// </summary>
    public static List<UiStyle> GetAllSpecialStyles()
    {
        var result = new List<UiStyle>();
        foreach (var pair in Dictionary
                     .Where(pair => pair.Value.UiStyleTypeEnumeration == UiStyleTypeEnumeration.SpecialTheme))
        {
            result.Add(pair.Value);
        }

        return result;
    }
}
