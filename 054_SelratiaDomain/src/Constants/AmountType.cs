/*
 * Maps formulation kinds to amount types: Concentration, Formulation and three ink kinds. Each
 * instance is built once in a static field and registered by its enum in a shared dictionary. The
 * ink instances carry the matching INK_DISPLAY_TYPE and the others carry none. Callers get an
 * instance from the GetAmountType overloads, which branch on formulation type, industry and ink
 * display type, or from its stored enum through FromEnum.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Constants;
public class AmountType
{
	/// <summary>
	/// Declared above the instance fields because static initializers run in textual order and each
	/// constructor adds to it. A repeated enum value would throw during type initialization.
	/// </summary>
	private static readonly Dictionary<AmountTypeEnum, AmountType> Dictionary = new Dictionary<AmountTypeEnum, AmountType>();

	public static readonly AmountType Concentration = new AmountType(AmountTypeEnum.Concentration, null);
	public static readonly AmountType Formulation = new AmountType(AmountTypeEnum.Formulation, null);

	// respect INK_DISPLAY_TYPE constants, make sure that values are matching for mapping purposes
	public static readonly AmountType HeavyInk = new AmountType(AmountTypeEnum.HeavyInk, INK_DISPLAY_TYPE.HeavyInk);
	public static readonly AmountType PasteInk = new AmountType(AmountTypeEnum.PasteInk, INK_DISPLAY_TYPE.PasteInk);
	public static readonly AmountType PrintReadyInk = new AmountType(AmountTypeEnum.PrintReadyInk, INK_DISPLAY_TYPE.PrintReadyInk);

	public AmountTypeEnum Enum { get; }

	public INK_DISPLAY_TYPE? InkDisplayType { get; }

	private AmountType(AmountTypeEnum amountTypeEnum, INK_DISPLAY_TYPE? inkDisplayType)
	{
		Enum = amountTypeEnum;
		InkDisplayType = inkDisplayType;
		Dictionary.Add(amountTypeEnum, this);
	}
	public override string ToString()
	{
		return Enum.ToString();
	}

	/// <summary>
	/// Concentrate is checked first, so it wins over any industry. A concentrate in the inks
	/// industry gives Concentration, a non-concentrate outside inks gives Formulation, and only ink
	/// non-concentrates reach the display-type switch.
	/// </summary>
	public static AmountType GetAmountType(IndustryTypeSafe industryTypeSafe, INK_DISPLAY_TYPE inkDisplayType, FORMULATION_TYPE formulationType)
	{
		if (formulationType == FORMULATION_TYPE.Concentrate)
		{
			return Concentration;
		}

		if (industryTypeSafe != IndustryTypeSafe.Inks)
		{
			return Formulation;
		}

		return GetAmountTypeFromInkDisplayType(inkDisplayType);
	}

	public static AmountType GetAmountType(INK_DISPLAY_TYPE inkDisplayType, bool isInk) => isInk ? GetAmountTypeFromInkDisplayType(inkDisplayType) : Formulation;

	/// <summary>
	/// Throws ArgumentOutOfRangeException for any display type other than the three ink kinds.
	/// </summary>
	public static AmountType GetAmountTypeFromInkDisplayType(INK_DISPLAY_TYPE inkDisplayType)
	{
		return inkDisplayType switch
		{
			INK_DISPLAY_TYPE.HeavyInk => HeavyInk,
			INK_DISPLAY_TYPE.PasteInk => PasteInk,
			INK_DISPLAY_TYPE.PrintReadyInk => PrintReadyInk,
			_ => throw new System.ArgumentOutOfRangeException("amountType", "Unknown INK_DISPLAY_TYPE:" + inkDisplayType)
		};
	}

	/// <summary>
	/// Returns null, not a default, for an enum value that has no instance.
	/// </summary>
	public static AmountType FromEnum(AmountTypeEnum amountTypeEnum)
	{
		return Dictionary.TryGetValue(amountTypeEnum, out AmountType amountType) ? amountType : null;
	}

	public static IReadOnlyCollection<AmountType> AllAmountTypes => Dictionary.Values;

	/// <summary>
	/// Reads amountType.Enum, so a null argument throws NullReferenceException.
	/// </summary>
	public static bool IsInk(AmountType amountType)
	{
		return amountType.Enum switch
		{
			AmountTypeEnum.HeavyInk or AmountTypeEnum.PasteInk or AmountTypeEnum.PrintReadyInk => true,
			_ => false
		};
	}

	/// <summary>
	/// Decides by IsInkIndustry and never returns Concentration.
	/// </summary>
	public static AmountType GetNonConcAmountType(INK_DISPLAY_TYPE inkDisplayType, IndustryTypeSafe industryTypeSafe)
	{
		return industryTypeSafe.IsInkIndustry ? GetAmountTypeFromInkDisplayType(inkDisplayType) : Formulation;
	}
}
