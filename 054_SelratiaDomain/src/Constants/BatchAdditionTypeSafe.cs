/*
 * Maps each BATCH_ADDITION_TYPE value to one shared instance that carries a localized display
 * name. The four static instances register themselves in Dictionary from the constructor, so
 * lookups and AllBatchAdditionTypes see exactly those four.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class BatchAdditionTypeSafe
{
	/// <summary>
	/// Declared above the instances so it is initialized first, because static fields initialize in
	/// textual order. Moved below them, it would still be null when the constructors call Add.
	/// </summary>
	static readonly Dictionary<BATCH_ADDITION_TYPE, BatchAdditionTypeSafe> Dictionary = new();

	public static readonly BatchAdditionTypeSafe NoLimit = new(BATCH_ADDITION_TYPE.NO_LIMIT, () => LiteralsResx.NoLimit);

	public static readonly BatchAdditionTypeSafe LimitPercent = new(BATCH_ADDITION_TYPE.LIMIT_PERCENT, () => LiteralsResx.LessThan);

	public static readonly BatchAdditionTypeSafe ToFormulation = new(BATCH_ADDITION_TYPE.TO_FORMULATION, () => LiteralsResx.UseFormulationAmount);

	public static readonly BatchAdditionTypeSafe LimitDeltaE = new(BATCH_ADDITION_TYPE.LIMIT_DELTA_E, () => LiteralsResx.Delta_dE);

	BatchAdditionTypeSafe(BATCH_ADDITION_TYPE typeEnum, Func<string> displayNameDelegate)
	{
		TypeEnum = typeEnum;
		DisplayNameDelegate = displayNameDelegate;

		// Add throws on a repeated enum value, so each value can back only one instance.
		Dictionary.Add(TypeEnum, this);
	}

	public BATCH_ADDITION_TYPE TypeEnum { get; }

	Func<string> DisplayNameDelegate { get; }

	public string DisplayName => DisplayNameDelegate.Invoke();

	public override string ToString() { return TypeEnum.ToString(); }

	public static BatchAdditionTypeSafe Default() { return NoLimit; }

	public static BatchAdditionTypeSafe FromEnumOrDefault(BATCH_ADDITION_TYPE typeEnum)
	{
		// A value with no registered instance, such as an out-of-range cast, yields NoLimit.
		if (Dictionary.TryGetValue(typeEnum, out var result))
			return result;

		return Default();
	}

	public static IReadOnlyCollection<BatchAdditionTypeSafe> AllBatchAdditionTypes() { return Dictionary.Values; }
}
