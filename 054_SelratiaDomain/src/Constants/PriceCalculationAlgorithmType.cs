using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>
/// The price calculation algorithms of a price list with their display names, for the algorithm
/// selector of the price list settings.
/// </summary>
public class PriceCalculationAlgorithmType
{
	/// <summary>
	/// Must stay above the instances, whose constructors register into it.
	/// </summary>
	private static readonly Dictionary<PriceCalculationAlgorithm, PriceCalculationAlgorithmType> Dictionary = new Dictionary<PriceCalculationAlgorithm, PriceCalculationAlgorithmType>();

	public static readonly PriceCalculationAlgorithmType Mathematical = new PriceCalculationAlgorithmType(PriceCalculationAlgorithm.Mathematical, () => LiteralsResx.MathematicalAlgorithmDisplayName);
	public static readonly PriceCalculationAlgorithmType PriceGroup = new PriceCalculationAlgorithmType(PriceCalculationAlgorithm.PriceGroup, () => LiteralsResx.PriceGroupAlgorithmDisplayName);
	public static readonly PriceCalculationAlgorithmType LookupPriceGroup = new PriceCalculationAlgorithmType(PriceCalculationAlgorithm.LookupPriceGroup, () => LiteralsResx.LookupPriceGroupAlgorithmDisplayName);

	public PriceCalculationAlgorithm TypeEnum { get; }

	private System.Func<string> DisplayNameDelegate { get; }

	/// <summary>
	/// Read on every call, so it follows the current culture.
	/// </summary>
	public string DisplayName => DisplayNameDelegate.Invoke();

	private PriceCalculationAlgorithmType(PriceCalculationAlgorithm typeEnum, System.Func<string> displayNameDelegate)
	{
		TypeEnum = typeEnum;
		DisplayNameDelegate = displayNameDelegate;
		Dictionary.Add(TypeEnum, this);
	}

	/// <summary>
	/// A new list in declaration order on every call.
	/// </summary>
	public static IList<PriceCalculationAlgorithmType> GetAll()
	{
		return new List<PriceCalculationAlgorithmType>(Dictionary.Values);
	}
}
