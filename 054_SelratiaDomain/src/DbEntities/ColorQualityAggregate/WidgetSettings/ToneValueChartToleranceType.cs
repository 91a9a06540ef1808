using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Permitted tolerance types of the tone value chart.
/// </summary>
public class ToneValueChartToleranceType
{
	/// <summary>
	/// Must stay above the static instances, because their constructors add to it during type
	/// initialization.
	/// </summary>
	private static readonly IDictionary<ToneValueChartToleranceTypeEnum, ToneValueChartToleranceType> Dictionary = new Dictionary<ToneValueChartToleranceTypeEnum, ToneValueChartToleranceType>();

	/// <summary>
	/// Shows the spot color tone values.
	/// </summary>
	public static readonly ToneValueChartToleranceType Sctv = new(ToneValueChartToleranceTypeEnum.Sctv,
	                                                              () => LiteralsResx.SpotColorToneValueLabel,
	                                                              new ConcreteToneValueChartToleranceTypeStrategySctv());

	/// <summary>
	/// Shows the delta of the spot color tone values to its reference.
	/// </summary>
	public static readonly ToneValueChartToleranceType DeltaSctv = new(ToneValueChartToleranceTypeEnum.DeltaSctv,
	                                                                   () => LiteralsResx.DeltaSpotColorToneValueLabel,
	                                                                   new ConcreteToneValueChartToleranceTypeStrategyDeltaSctv());


	/// <summary>
	/// The strategy is fixed per tolerance type. Callers reach it through FromEnum instead of
	/// switching on the enum value.
	/// </summary>
	private ToneValueChartToleranceType(ToneValueChartToleranceTypeEnum toleranceType, Func<string> displayNameDelegate, IToneValueChartToleranceTypeStrategy toleranceTypeStrategy)
	{
		ToleranceType = toleranceType;

		DisplayNameDelegate = displayNameDelegate;

		ToneValueChartToleranceTypeStrategy = toleranceTypeStrategy;

		// A duplicate enum value makes Add throw, which fails type initialization for the whole
		// class.
		Dictionary.Add(toleranceType, this);
	}


	/// <summary>
	/// The enumeration representing the tolerance type.
	/// </summary>
	public ToneValueChartToleranceTypeEnum ToleranceType { get; }

	/// <summary>
	/// The name of the tolerance type to be displayed to the user.
	/// </summary>
	public string DisplayName => DisplayNameDelegate();

	private Func<string> DisplayNameDelegate { get; }

	public IToneValueChartToleranceTypeStrategy ToneValueChartToleranceTypeStrategy { get; }


	/// <summary>
	/// Gets all possible Tolerance-Types.
	/// </summary>
	/// <returns>The list of all available Tolerance-Types.</returns>
	public static ICollection<ToneValueChartToleranceType> AllToleranceTypes()
	{
		return Dictionary.Values;
	}

	/// <summary>
	/// Retrieves the appropriate <see cref="ToneValueChartToleranceType"/> from the given <see cref="ToneValueChartToleranceTypeEnum"/>.
	/// </summary>
	/// <param name="toleranceType">The tolerance type to retrieve.</param>
	/// <returns>The <see cref="ToneValueChartToleranceType"/> determined by the given enum value.</returns>
	public static ToneValueChartToleranceType FromEnum(ToneValueChartToleranceTypeEnum toleranceType)
	{
		// Throws KeyNotFoundException for enum values without a registered instance.
		return Dictionary[toleranceType];
	}
}
