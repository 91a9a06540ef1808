/*
 * Defines four fixed line styles, each with a numeric code, a string id and a display name read
 * from localized resources. They are exposed through ILineStyle with short model property aliases.
 */
using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Constants;

public class LineStyle:Interfaces.Services.ILineStyle
{
    private readonly string id;
    private readonly int code;
    /// <summary>
    /// Invoked on every DisplayName read, so the resource string is fetched at that moment rather
    /// than stored at construction.
    /// </summary>
    private Func<string> DisplayNameDelegate { get; }

    private LineStyle(int code, string id, Func<string> displayNameDelegate)
    {
        this.code = code;
        this.id = id;
        DisplayNameDelegate = displayNameDelegate;
    }

    [ModelProperty(PropertyAlias = "Id")]
    public string Id => id;

    [ModelProperty(PropertyAlias = "DiNa")]
    public string DisplayName => DisplayNameDelegate();

    [ModelProperty(PropertyAlias = "Co")]
    public int Code => code;

    public static readonly LineStyle LINE = new LineStyle(0, "LINE", () =>
    {
        return Selratia.Localization.Abstractions.LiteralsResx.LINE;
    });

    public static readonly LineStyle LINE_WITH_DOTS = new LineStyle(1, "LINE_WITH_DOTS", () =>
    {
        return Selratia.Localization.Abstractions.LiteralsResx.LINE_WITH_DOTS;
    });

    public static readonly LineStyle DOTS = new LineStyle(2, "DOTS", () =>
    {
        return Selratia.Localization.Abstractions.LiteralsResx.DOTS;
    });

    public static readonly LineStyle BAR = new LineStyle(3, "BAR", () =>
    {
        return Selratia.Localization.Abstractions.LiteralsResx.BAR;
    });

    /// <summary>
    /// Typed object[] and listed in code order 0 to 3. ToString returns DisplayName, so bound lists
    /// show the localized names.
    /// </summary>
    public static readonly object[] LineStyles = [LINE, LINE_WITH_DOTS, DOTS, BAR];

    public override string ToString()
    {
        return DisplayName;
    }
}
