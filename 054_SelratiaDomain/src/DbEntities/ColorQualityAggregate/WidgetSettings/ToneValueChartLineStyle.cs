using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Permitted line styles of the tone value chart.
/// </summary>
public class ToneValueChartLineStyle
{
	/// <summary>
	/// Declared before the static instances because static initializers run in textual order; if it
	/// came later it would still be null when their constructors call Add.
	/// </summary>
	private static readonly IDictionary<ToneValueChartLineStyleEnum, ToneValueChartLineStyle> Dictionary = new Dictionary<ToneValueChartLineStyleEnum, ToneValueChartLineStyle>();

	/// <summary>
	/// Lines only.
	/// </summary>
	public static readonly ToneValueChartLineStyle Lines = new(ToneValueChartLineStyleEnum.Lines, () => LiteralsResx.Lines);

	/// <summary>
	/// Lines with symbols.
	/// </summary>
	public static readonly ToneValueChartLineStyle LinesWithSymbols = new(ToneValueChartLineStyleEnum.LinesWithSymbols, () => LiteralsResx.LinesWithSymbols);

	/// <summary>
	/// Symbols only.
	/// </summary>
	public static readonly ToneValueChartLineStyle Symbols = new(ToneValueChartLineStyleEnum.Symbols, () => LiteralsResx.Symbols);


	/// <summary>
	/// Each instance registers itself here, so a second instance with the same enum value makes
	/// Dictionary.Add throw during type initialization.
	/// </summary>
	private ToneValueChartLineStyle(ToneValueChartLineStyleEnum lineStyle, Func<string> displayNameDelegate)
	{
		LineStyle = lineStyle;

		// Kept as a delegate so that DisplayName is resolved on every read and follows the current
		// UI culture.
		DisplayNameDelegate = displayNameDelegate;

		Dictionary.Add(lineStyle, this);
	}


	/// <summary>
	/// The enumeration representing the line style.
	/// </summary>
	public ToneValueChartLineStyleEnum LineStyle { get; }

	/// <summary>
	/// The name of the line style to be displayed to the user.
	/// </summary>
	public string DisplayName => DisplayNameDelegate();

	private Func<string> DisplayNameDelegate { get; }


	/// <summary>
	/// Gets all possible line styles.
	/// </summary>
	/// <returns>The list of all available line styles.</returns>
	public static ICollection<ToneValueChartLineStyle> AllStyles()
	{
		// Returns the live registry collection, so callers must not modify it.
		return Dictionary.Values;
	}

	/// <summary>
	/// Retrieves the appropriate <see cref="ToneValueChartLineStyle"/> from the given <see cref="ToneValueChartLineStyleEnum"/>.
	/// </summary>
	/// <param name="lineStyle">The line style to retrieve.</param>
	/// <returns>The <see cref="ToneValueChartLineStyle"/> determined by the given enum value.</returns>
	public static ToneValueChartLineStyle FromEnum(ToneValueChartLineStyleEnum lineStyle)
	{
		// Throws KeyNotFoundException for any enum value that has no static instance above.
		return Dictionary[lineStyle];
	}
}
