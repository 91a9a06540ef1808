/*
 * Wraps each BatchCorrectionMode value in one shared instance that carries a localized display
 * name and three flags describing the mode. Instances register in Dictionary from the constructor.
 * Dictionary backs the enum lookup, which falls back to NoBatchCorrection, and the full listing.
 * GetAllAdditionModes filters that listing, while the permission method assembles its own list
 * from the principal's permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

public class BatchCorrectionModeTypeSafe
{
	/// <summary>
	/// Must stay above the instances, because static fields initialize in textual order and the
	/// constructor writes to this one.
	/// </summary>
	static readonly Dictionary<BatchCorrectionMode, BatchCorrectionModeTypeSafe> Dictionary = new();

	/// <summary>
	/// The flags across the eight instances are as follows. LimitBatchAdditionAllowed is false only
	/// here and for SingleInspectionLotWithoutBinder. IsAdditionMode is false only here and for
	/// RecipeCorrection. IsWithBinder is false for the three without-binder modes.
	/// </summary>
	public static readonly BatchCorrectionModeTypeSafe NoBatchCorrection =
		new(BatchCorrectionMode.NoBatchCorrection, () => LiteralsResx.NO_BATCH_CORRECTION, limitBatchAdditionAllowed: false, isAdditionMode: false, isWithBinder: true);

	public static readonly BatchCorrectionModeTypeSafe PigmentAdditionOnly =
		new(BatchCorrectionMode.PigmentAdditionOnly, () => LiteralsResx.RELATIVE_BATCH_CORRECTION_WITHOUT_BINDER, limitBatchAdditionAllowed: true, isAdditionMode: true, isWithBinder: false);

	public static readonly BatchCorrectionModeTypeSafe PigmentAndBinderAllowed =
		new(BatchCorrectionMode.PigmentAndBinderAllowed, () => LiteralsResx.RELATIVE_BATCH_CORRECTION, limitBatchAdditionAllowed: true, isAdditionMode: true, isWithBinder: true);

	public static readonly BatchCorrectionModeTypeSafe BatchAbsoluteWithoutBinder =
		new(BatchCorrectionMode.BatchAbsoluteWithoutBinder, () => LiteralsResx.ABSOLUTE_BATCH_CORRECTION_WITHOUT_BINDER, limitBatchAdditionAllowed: true, isAdditionMode: true, isWithBinder: false);

	public static readonly BatchCorrectionModeTypeSafe BatchAbsoluteWithBinder =
		new(BatchCorrectionMode.BatchAbsoluteWithBinder, () => LiteralsResx.ABSOLUTE_BATCH_CORRECTION, limitBatchAdditionAllowed: true, isAdditionMode: true, isWithBinder: true);

	public static readonly BatchCorrectionModeTypeSafe SingleInspectionLot =
		new(BatchCorrectionMode.SingleInspectionLot, () => LiteralsResx.BatchCorrection, limitBatchAdditionAllowed: true, isAdditionMode: true, isWithBinder: true);

	public static readonly BatchCorrectionModeTypeSafe SingleInspectionLotWithoutBinder =
		new(BatchCorrectionMode.SingleInspectionLotWithoutBinder, () => LiteralsResx.BatchCorrectionWithoutBinder, limitBatchAdditionAllowed: false, isAdditionMode: true, isWithBinder: false);

	public static readonly BatchCorrectionModeTypeSafe RecipeCorrection =
		new(BatchCorrectionMode.RecipeCorrection, () => LiteralsResx.NoBatchCorrectionNew, limitBatchAdditionAllowed: true, isAdditionMode: false, isWithBinder: true);

	BatchCorrectionModeTypeSafe(BatchCorrectionMode modeEnum, Func<string> displayNameDelegate, bool limitBatchAdditionAllowed, bool isAdditionMode, bool isWithBinder)
	{
		ModeEnum = modeEnum;
		DisplayNameDelegate = displayNameDelegate;
		LimitBatchAdditionAllowed = limitBatchAdditionAllowed;
		IsAdditionMode = isAdditionMode;
		IsWithBinder = isWithBinder;
		// Add throws on a repeated mode, so each enum value has exactly one instance.
		Dictionary.Add(modeEnum, this);
	}

	public BatchCorrectionMode ModeEnum { get; }

	Func<string> DisplayNameDelegate { get; }

	/// <summary>
	/// The delegate is evaluated on every access, so the text is read from LiteralsResx at the time
	/// of the call rather than when the type initializes.
	/// </summary>
	public string DisplayName => DisplayNameDelegate.Invoke();

	public bool LimitBatchAdditionAllowed { get; }

	public bool IsAdditionMode { get; }

	public bool IsWithBinder { get; }

	public override string ToString() { return ModeEnum.ToString(); }

	/// <summary>
	/// A mode with no registered instance falls back to NoBatchCorrection.
	/// </summary>
	public static BatchCorrectionModeTypeSafe FromEnumOrDefault(BatchCorrectionMode mode)
	{
		if (Dictionary.TryGetValue(mode, out var result))
			return result;

		return Default();
	}

	public static BatchCorrectionModeTypeSafe Default() { return NoBatchCorrection; }

	public static IReadOnlyCollection<BatchCorrectionModeTypeSafe> AllModes() { return Dictionary.Values; }

	public static IReadOnlyCollection<BatchCorrectionModeTypeSafe> GetAllAdditionModes()
	{
		// Yields the six modes other than NoBatchCorrection and RecipeCorrection, copied into a
		// new list.
		return AllModes().Where(i => i.IsAdditionMode).ToList();
	}

	/// <summary>
	/// The list order follows the permission checks, not declaration order. With every permission
	/// the list holds all eight modes once each, and with none it is empty. The RecipeCorrectionOld
	/// permission grants NoBatchCorrection.
	/// </summary>
	public static IReadOnlyCollection<BatchCorrectionModeTypeSafe> GetAllBatchCorrectionModeTypesDependingOnPermission(ClaimsPrincipal principal)
	{
		var result = new List<BatchCorrectionModeTypeSafe>();

		if (principal.HasColibriPermission(Permission.RecipeCorrection))
			result.Add(RecipeCorrection);

		if (principal.HasColibriPermission(Permission.RecipeCorrectionOld))
			result.Add(NoBatchCorrection);

		// The absolute, relative and single-inspection-lot permissions each grant their modes in
		// pairs.
		if (principal.HasColibriPermission(Permission.BatchCorrectionAbsolute))
		{
			result.Add(BatchAbsoluteWithoutBinder);
			result.Add(BatchAbsoluteWithBinder);
		}

		if (principal.HasColibriPermission(Permission.BatchCorrectionRelative))
		{
			result.Add(PigmentAdditionOnly);
			result.Add(PigmentAndBinderAllowed);
		}

		if (principal.HasColibriPermission(Permission.BatchCorrection))
		{
			result.Add(SingleInspectionLotWithoutBinder);
			result.Add(SingleInspectionLot);
		}

		return result;
	}

}
