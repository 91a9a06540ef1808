/*
 * Defines four fixed limit templates, indexed 0 to 3, each pairing a CSS rgba colour string with a
 * localized display name. No registry is kept, so templates are reached only through the static
 * fields.
 */
using System;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class DefaultLimitTemplate
{
	/// <summary>
	/// HtmlColor is formatted once at type initialization, while the name delegate runs each time
	/// it is invoked.
	/// </summary>
	public static readonly DefaultLimitTemplate DynamicStrategyA = new(0, GetRgbaFromColor(SelratiaColor.Green), () => LiteralsResx.DynamicStrategyA);

	public static readonly DefaultLimitTemplate DynamicStrategyB = new(1, GetRgbaFromColor(SelratiaColor.Orange), () => LiteralsResx.DynamicStrategyB);

	public static readonly DefaultLimitTemplate DynamicStrategyC = new(2, GetRgbaFromColor(SelratiaColor.LightCoral), () => LiteralsResx.DynamicStrategyC);

	public static readonly DefaultLimitTemplate DynamicStrategyD = new(3, GetRgbaFromColor(SelratiaColor.Red), () => LiteralsResx.DynamicStrategyD);

	DefaultLimitTemplate(int index, string htmlColor, Func<string> displayNameDelegate)
	{
		Index = index;
		HtmlColor = htmlColor;
		DisplayNameDelegate = displayNameDelegate;
	}

	public Func<string> DisplayNameDelegate { get; }

	public int Index { get; }

	public string HtmlColor { get; }

	/// <summary>
	/// For example, components 0, 128, 0 and 255 give "rgba(0, 128, 0, 255)".
	/// </summary>
	public static string GetRgbaFromColor(SelratiaColor color) => $"rgba({color.R}, {color.G}, {color.B}, {color.A})";
}
