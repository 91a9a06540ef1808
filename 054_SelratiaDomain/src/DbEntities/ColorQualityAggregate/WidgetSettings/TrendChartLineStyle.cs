using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Permitted line styles of the trend chart.
/// </summary>
public class TrendChartLineStyle
{
	/// <summary>
	/// Must stay above the static instances, because their constructors register into it during
	/// type initialization.
	/// </summary>
	private static readonly IDictionary<TrendChartLineStyleEnum, TrendChartLineStyle> Styles = new Dictionary<TrendChartLineStyleEnum, TrendChartLineStyle>();

	/// <summary>
	/// Lines only.
	/// </summary>
	public static TrendChartLineStyle Lines = new(TrendChartLineStyleEnum.Lines, LiteralsResx.Lines);

	/// <summary>
	/// Symbols only.
	/// </summary>
	public static TrendChartLineStyle Symbols = new(TrendChartLineStyleEnum.Symbols, LiteralsResx.Symbols);

	/// <summary>
	/// Lines with symbols.
	/// </summary>
	public static TrendChartLineStyle LinesWithSymbols = new(TrendChartLineStyleEnum.LinesWithSymbols, LiteralsResx.LinesWithSymbols);

	/// <summary>
	/// Bars.
	/// </summary>
	public static TrendChartLineStyle Bars = new(TrendChartLineStyleEnum.Bars, LiteralsResx.Bars);


	/// <summary>
	/// The display name is read once, when the type is initialized, so it keeps the culture active
	/// at that moment.
	/// </summary>
	private TrendChartLineStyle(TrendChartLineStyleEnum style, string displayName)
	{
		Style = style;
		DisplayName = displayName;

		// A duplicate style value makes Add throw during type initialization.
		Styles.Add(style, this);
	}


	/// <summary>
	/// The enumeration representing the line style.
	/// </summary>
	public TrendChartLineStyleEnum Style { get; }

	/// <summary>
	/// The name of the line style to be displayed to the user.
	/// </summary>
	public string DisplayName { get; }


	/// <summary>
	/// Lets bound lists and combo boxes show the localized name without a display template.
	/// </summary>
	public override string ToString()
	{
		return DisplayName;
	}


	/// <summary>
	/// Retrieves the appropriate <see cref="TrendChartLineStyle"/> from a given enum value of <see cref="TrendChartLineStyle"/>.
	/// </summary>
	/// <param name="style">The line style to retrieve.</param>
	/// <returns>The <see cref="TrendChartLineStyle"/> determined by the given enum value.</returns>
	public static TrendChartLineStyle FromEnum(TrendChartLineStyleEnum style)
	{
		// Throws KeyNotFoundException for unregistered enum values.
		return Styles[style];
	}

	/// <summary>
	/// Gets all possible line styles.
	/// </summary>
	/// <returns>The list of all available line styles.</returns>
	public static ICollection<TrendChartLineStyle> AllStyles()
	{
		// Returns the shared registry collection, not a copy.
		return Styles.Values;
	}
}
