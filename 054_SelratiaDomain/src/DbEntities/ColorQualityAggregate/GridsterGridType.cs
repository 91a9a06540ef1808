/*
 * Enumeration-like class holding a fixed set of grid layout types. Each type pairs an enum value,
 * a string id and a display name that is looked up when read. Every instance registers itself in
 * two static lookup tables from its private constructor. The static helpers resolve an enum value
 * or an id back to an instance, falling back to Fit when nothing matches.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

using System;
using System.Collections.Generic;

public class GridsterGridType
{
    /// <summary>
    /// Declared before the instances so that both tables exist when the static initializers run the
    /// constructors; if moved below them, the tables would still be null at that point.
    /// </summary>
    private static readonly Dictionary<GridsterGridTypeEnumeration, GridsterGridType> Dictionary = new();

    private static readonly Dictionary<string, GridsterGridType> IdDictionary = new();

    public static readonly GridsterGridType Fit = new(
        GridsterGridTypeEnumeration.Fit, "fit", () => LiteralsResx.Gridster_Fit);

    public static readonly GridsterGridType ScrollVertical = new(
        GridsterGridTypeEnumeration.ScrollVertical, "scrollVertical", () => LiteralsResx.Gridster_ScrollVertical);

    public static readonly GridsterGridType ScrollHorizontal = new(GridsterGridTypeEnumeration.ScrollHorizontal,
        "scrollHorizontal", () => LiteralsResx.Gridster_ScrollHorizontal);

    public static readonly GridsterGridType Fixed =
        new(GridsterGridTypeEnumeration.Fixed, "fixed", () => LiteralsResx.Gridster_Fixed);

    public static readonly GridsterGridType VerticalFixed = new(
        GridsterGridTypeEnumeration.VerticalFixed, "verticalFixed", () => LiteralsResx.Gridster_VerticalFixed);

    public static readonly GridsterGridType HorizontalFixed = new(GridsterGridTypeEnumeration.HorizontalFixed,
        "horizontalFixed", () => LiteralsResx.Gridster_HorizontalFixed);

    private GridsterGridType(GridsterGridTypeEnumeration gridType, string id,
        Func<string> displayNameDelegate)
    {
        GridType = gridType;
        Id = id;
        DisplayNameDelegate = displayNameDelegate;

        // Add throws on a repeated enum value or id, which would make type initialization fail.
        Dictionary.Add(GridType, this);
        IdDictionary.Add(Id, this);
    }

    public GridsterGridTypeEnumeration GridType { get; }
    public string Id { get; }

    private Func<string> DisplayNameDelegate { get; }

    /// <summary>
    /// Calls the delegate on every read instead of caching the text.
    /// </summary>
    public string DisplayName => DisplayNameDelegate();

    public static GridsterGridType FromEnumOrDefault(GridsterGridTypeEnumeration gridType)
    {
        if (!Dictionary.TryGetValue(gridType, out GridsterGridType? result))
            return Default();

        return result;
    }

    public static GridsterGridType FromIdOrDefault(string gridTypeId)
    {
        // Null is replaced by an empty string because TryGetValue throws on a null key; no
        // instance uses that id, so null yields Fit. Matching is case-sensitive.
        if (!IdDictionary.TryGetValue(gridTypeId ?? "", out GridsterGridType? result))
            return Default();

        return result;
    }

    public static GridsterGridType Default() => Fit;

    public static IReadOnlyCollection<GridsterGridType> AllGridsterGridTypes => Dictionary.Values;

    public static IReadOnlyCollection<GridsterGridType> SupportedGridsterGridTypes => PrivateSupportedGridsterGridTypes;

    /// <summary>
    /// Builds a new three-item array on each access; Fixed, VerticalFixed and HorizontalFixed
    /// appear in AllGridsterGridTypes but not here.
    /// </summary>
    private static GridsterGridType[] PrivateSupportedGridsterGridTypes =>
    [
        Fit,
        ScrollVertical,
        ScrollHorizontal
    ];
}
